/*
 * A base screen whose Show just turns its own object on or off.
 */
using UnityEngine;

public class ScreenBase : MonoBehaviour
{
    public virtual void Show(bool show)
    {
        gameObject.SetActive(show);
    }
}
