// Stand-in for NGUI's UIButton (written from its callers here): only whether it can be clicked.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;

    public override string Describe()
    {
        return "isEnabled=" + (isEnabled ? "true" : "false");
    }
}
