// Stand-in for NGUI's UIEventListener (written from its callers here): hands the OnPress message to a delegate.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);

    [System.NonSerialized] public BoolDelegate onPress;

    void OnPress(bool pressed)
    {
        if (onPress != null)
            onPress(gameObject, pressed);
    }
}
