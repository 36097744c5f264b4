/*
 * Switches the menu scene between the lobby and level screens and plays shared sound effects.
 * Awake stores the instance in a static field, and then Start restores the screen named by the
 * static lastScreen. Because lastScreen is static, it keeps its value when a scene is reloaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiManager : MonoBehaviour
{
    private const string BEST_SCORE = "bestscore";
    public static GuiManager instance;
    public ScreenLobby screenLobby;
    public ScreenLevel screenLevel;
    private List<ScreenBase> screenList = new List<ScreenBase>();

    public List<AudioClip> soundList;
    public static ScreenId lastScreen = ScreenId.NONE;
    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        OnLoadScreen();
    }

    /// <summary>
    /// NONE and SCREEN_LOBBY both show the lobby. SCREEN_RESULT only hides the lobby and leaves the
    /// level screen as it was, and any other value changes nothing.
    /// </summary>
    public void OnLoadScreen()
    {
        if (lastScreen == ScreenId.NONE)
        {
            OnStartGame();
            return;
        }
        switch (lastScreen)
        {
            case ScreenId.SCREEN_LOBBY:
                OnStartGame();
                break;
            case ScreenId.SCREEN_LEVEL:
                OnSelectLevel();
                break;
            case ScreenId.SCREEN_RESULT:
                OnEndGame();
                break;
        }
    }

    public void OnStartGame()
    {
        screenLobby.Show(true);
        screenLevel.Show(false);
    }

    public void OnSelectLevel()
    {
        screenLobby.Show(false);
        screenLevel.Show(true);
    }

    public void OnEndGame()
    {
        screenLobby.Show(false);
    }

    /// <summary>
    /// Each SoundId maps to a fixed slot in soundList, so the inspector list must hold BUTTON,
    /// DIED, ERASER, THEME and WOOD_IMPACT at indexes 0 to 4. An id not listed here plays nothing.
    /// </summary>
    public void PlaySound(SoundId _sound)
    {
        switch (_sound)
        {
            case SoundId.BUTTON:
                NGUITools.PlaySound(soundList[0]);
                break;
            case SoundId.DIED:
                NGUITools.PlaySound(soundList[1]);
                break;
            case SoundId.ERASER:
                NGUITools.PlaySound(soundList[2]);
                break;
            case SoundId.THEME:
                NGUITools.PlaySound(soundList[3]);
                break;
            case SoundId.WOOD_IMPACT:
                NGUITools.PlaySound(soundList[4]);
                break;
        }
    }
}
