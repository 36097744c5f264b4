using UnityEngine;

public class ErasableObject : MonoBehaviour
{
    public System.Action OnEraseBeforeDestroyed;

    public void Erase()
    {
        // Disabled first, so an overlap made by the callback (a bomb's explosion) skips this one.
        enabled = false;
        if (OnEraseBeforeDestroyed != null)
        {
            OnEraseBeforeDestroyed();
        }
        Destroy(gameObject);
    }
}
