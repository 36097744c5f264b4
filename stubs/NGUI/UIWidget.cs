// Stand-in for NGUI's UIWidget (written from its callers here): a visible UI element with an alpha.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1f;

    public override string Describe()
    {
        return "alpha=" + NGUITools.Num(alpha);
    }
}
