/*
 * Pause menu shown during a level. Show freezes time by setting Time.timeScale to 0 and shows a
 * banner ad, and Hide restores the time scale and hides the banner. Retry and quit also set
 * timeScale back to 1 before loading a scene, because the global time scale would otherwise stay
 * at 0. The settings button spawns an options menu whose close callback resumes the game.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IngameMenu : MonoBehaviour
{

    public TweenAlpha hintTween;

    public GameObject cheatBtn;
    public GameObject optionsMenu;
    private GameObject menuOptionsObj;

    /// <summary>
    /// Resets the panel alpha and removes any TweenAlpha left over from a background press before
    /// showing the menu. hintTween is restarted from its beginning.
    /// </summary>
    public void Show()
    {
        GetComponent<UIPanel>().alpha = 1;
        Destroy(GetComponent<TweenAlpha>());
        hintTween.ResetToBeginning();
        gameObject.SetActive(true);
        Time.timeScale = 0;
        hintTween.PlayForward();

        GoogleMobileAdsDemoScript.instance.ShowBanner();
        cheatBtn.SetActive(false);
    }

    void Start()
    {
        UIEventListener bgSprite = GetComponentInChildren<UIEventListener>();
        if(bgSprite!=null)
        {
            bgSprite.onPress += OnBgPress;
        }
    }

    /// <summary>
    /// Pressing the background fades the menu to 0 over 0.2 s, and releasing it fades the menu back
    /// to 1.
    /// </summary>
    private void OnBgPress(GameObject obj, bool pressed)
    {
        TweenAlpha.Begin(gameObject, 0.2f, pressed ? 0 : 1);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        Time.timeScale = 1;
        GoogleMobileAdsDemoScript.instance.HideBanner();
    }

    public void OnResumeBtnClick()
    {
        Hide();
        if (menuOptionsObj != null)
        {
            Destroy(menuOptionsObj);
        }
    }

    public void OnRetryBtnClick()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// The options menu is parented beside this menu rather than under it. Its OnClose is wired to
    /// OnResumeBtnClick, so closing it hides this menu, restores time and destroys the options
    /// object.
    /// </summary>
    public void OnSettingsBtnClick()
    {
        menuOptionsObj = Instantiate(optionsMenu);
        menuOptionsObj.transform.parent = transform.parent;
        menuOptionsObj.transform.localScale = Vector3.one;
        menuOptionsObj.transform.localPosition = Vector3.zero;
        menuOptionsObj.GetComponent<OptionsMenu>().OnClose = OnResumeBtnClick;
    }

    /// <summary>
    /// The volume toggles between 0 and 1 by subtracting it from 1. A value in between, such as
    /// 0.3, becomes 0.7.
    /// </summary>
    public void OnSoundBtnClick()
    {
        NGUITools.soundVolume = 1 - NGUITools.soundVolume;
    }

    public void OnMusicBtnClick()
    {
        NGUITools.musicVolume = 1 - NGUITools.musicVolume;
    }

    public void OnQuitBtnClick()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Resumes first, then sets a random star count of 2 or 3, because the upper bound of
    /// Random.Range is excluded, and then shows the result board.
    /// </summary>
    public void OnCheatBtnClick()
    {
        OnResumeBtnClick();
        GameManager.instance.star = UnityEngine.Random.Range(2, 4);
        GameManager.instance.ShowResultBoard(true);
    }

    /// <summary>
    /// When the options menu is open, this also destroys it. Otherwise it only hides the menu.
    /// </summary>
    public void OnMenuBtnClick()
    {
        if (menuOptionsObj != null)
        {
            OnResumeBtnClick();
        } else
        {
            Hide();
        }
    }
}
