using UnityEngine;

/// <summary>
/// One child a star slot: child i shows while i < star.
/// </summary>
public class StarGroup : MonoBehaviour
{
    private int _star;

    public int star
    {
        get
        {
            return _star;
        }

        set
        {
            _star = value;
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(i < value);
            }
        }
    }
}
