/*
 * The close button only calls OnClose if it is set, and the effects button flips the particles
 * setting and saves at once.
 */
using UnityEngine;

public class OptionsMenu : MonoBehaviour
{
    public System.Action OnClose;

    public void OnCloseBtnClick()
    {
        if (OnClose != null)
        {
            OnClose();
        }
    }

    public void OnEffectsBtnClick()
    {
        GameData.instance.disabledParticles = !GameData.instance.disabledParticles;
        GameData.Save();
    }
}
