/*
 * Destroys its object once it rises above world y 20, and runs OnDestroyAction whenever the object
 * is destroyed, whether by that check or by anything else.
 */
using UnityEngine;
using Network.Share.Protocol;

public class BongBayPref : MonoBehaviour
{
    public System.Action OnDestroyAction;
    public AudioSource flySound;

    void Start()
    {
    }

    void Update()
    {
        if (transform.position.y > 20)
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        if (OnDestroyAction != null)
        {
            OnDestroyAction();
        }
    }

}
