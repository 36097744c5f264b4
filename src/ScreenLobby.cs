/*
 * Lobby buttons: Play starts level selection, and Shop opens the purchase popup.
 */
using UnityEngine;

public class ScreenLobby : ScreenBase
{
    public void OnPlayBtnClick()
    {
        GuiManager.instance.OnSelectLevel();
    }

    public void OnShopBtnClick()
    {
        IAPPopup.Create();
    }
}
