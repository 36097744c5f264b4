// Stand-in for NGUI's UIPanel (written from its callers here): a group of widgets with one alpha.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;

    public override string Describe()
    {
        return "alpha=" + NGUITools.Num(alpha);
    }
}
