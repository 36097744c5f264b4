/*
 * Drives the Level scene frame by frame through Play, feeds touches, keys and clicks through Host,
 * and checks GameManager, GameData and the JSON saved in PlayerPrefs. Begin waits out the
 * countdown so a test starts with the character walking. Win forces a star count and shows the win
 * board without playing the stage. Saved reads back what was written under "GameData". Tests that
 * call Begin twice, or reload through the menu, rely on the static GameManager fields
 * (replayTimes, newestStageUnlocked and the rest) outliving the scene. Log lines in Play.output
 * stand in for sound and analytics calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Playing the Level scene, then the rules it rests on.
public class LevelPlayTests
{
    /// <summary>
    /// Path of the in-game menu, used both to find it and as the target of Host.Click.
    /// </summary>
    const string Menu = "GameManager/UI Root/IngameMenu";
    /// <summary>
    /// Both points share x = -13.8 and span y 1 to -1, so a swipe between them cuts vertically
    /// through the stage-one wall, just right of where the character stops (x between -15 and -14).
    /// </summary>
    static readonly Vector2 WallTop = new Vector2(-13.8f, 1), WallBottom = new Vector2(-13.8f, -1);

    // Loads the stage and plays out its countdown.
    static GameManager Begin(string scene = "Level_1-1")
    {
        Play.Start(scene);
        // The 200-frame cap keeps a stuck countdown from looping forever; the assert below then
        // fails instead.
        for (int i = 0; i < 200 && !GameManager.started; i++) Play.Frames(1);
        Assert.True(GameManager.started);
        return GameManager.instance;
    }

    // An erasable with one sprite, out of the level's way (beyond the finish).
    static GameObject Erasable(float x)
    {
        var go = new GameObject("erasable");
        go.transform.position = new Vector3(x, 0, 0);
        // The 0.4 by 0.4 collider is what a swipe line must cross to erase the object.
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
        go.AddComponent<ErasableObject>();
        go.AddComponent<SpriteRenderer>().sprite = new Sprite();
        return go;
    }

    /// <summary>
    /// Sets the earned stars directly, then shows the result board as a win, so the save and unlock
    /// logic runs without walking to the finish.
    /// </summary>
    static void Win(int star)
    {
        GameManager.instance.star = star;
        GameManager.instance.ShowResultBoard(true);
    }

    /// <summary>
    /// Reads PlayerPrefs rather than GameData.instance, so an assert proves the data was written
    /// and not only held in memory.
    /// </summary>
    static GameData Saved() { return JsonUtility.FromJson<GameData>(PlayerPrefs.GetString("GameData")); }

    // Start: the level name, 3, 2, 1 on real time (timeScale does not slow it), "start", off it goes.
    [Fact]
    public void LevelStartCountsDownOnRealTimeThenWalks()
    {
        // Uses Play.Start rather than Begin so the countdown itself can be watched; one frame lets
        // the level name appear.
        Play.Start("Level_1-1");
        Play.Frames(1);
        var gm = GameManager.instance;
        Assert.Equal("1-1", gm.levelText.text);
        // Halving timeScale first makes the timing check meaningful: a countdown on scaled time
        // would take about 6 s and miss the 2.98 to 3.04 s range.
        Time.timeScale = 0.5f;
        var shown = new List<string> { gm.startTimeText.text };
        float from = Time.realtimeSinceStartup;
        for (int i = 0; i < 200 && !GameManager.started; i++)
        {
            Play.Frames(1);
            // Records the label only when it changes, so the list holds each distinct text once.
            if (shown.Last() != gm.startTimeText.text) shown.Add(gm.startTimeText.text);
        }
        Assert.Equal(new[] { "3", "2", "1", "Start!" }, shown);
        Assert.InRange(Time.realtimeSinceStartup - from, 2.98f, 3.04f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("start", Play.Get<Animator>("Character/visual").trigger);
        float x = gm.character.transform.position.x;
        // 25 frames of walking must move the character 0.9 to 1.1 units.
        Play.Frames(25);
        Assert.InRange(gm.character.transform.position.x - x, 0.9f, 1.1f);
    }

    // Swipe: the wall stops the character and the hint pauses; a swipe in that pause erases the wall
    // with line, effect and sound, takes the hint and resumes.
    [Fact]
    public void SwipeErasesAndClearsTheStageOneHint()
    {
        var gm = Begin();
        var wall = Play.Find("TutWall");
        var hint = gm.tutSprite;
        // 100 frames bring the character to the wall; timeScale 0 with the hint shown is the pause
        // the swipe must land in.
        Play.Frames(100);
        Assert.InRange(gm.character.transform.position.x, -15f, -14f);
        Assert.True(hint.activeSelf);
        Assert.Equal(0, Time.timeScale);

        Host.Swipe(WallTop, WallBottom);
        // Compares with == because Unity's overloaded equality reports a destroyed object as null.
        Assert.True(wall == null);
        Assert.True(hint == null);
        Assert.Equal(1, Time.timeScale);
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<LineRenderer>());
        // The first child of the container is the effect spawned by this erase.
        var effect = gm.eraserEffectContainer.GetChild(0).GetComponent<EraserEffect>();
        Assert.True(effect.GetComponent<ParticleSystem>().isPlaying);
        Assert.Contains("sound: erase_", Play.output.ToString());
        // eraseCount belongs to this run of the stage, eraseTimes to the saved game data.
        Assert.Equal(1, gm.eraseCount);
        Assert.Equal(1, GameData.instance.eraseTimes);
    }

    // Star: the star counts, rises 2 and bursts.
    [Fact]
    public void WalkingIntoAStarCountsItAndBurstsIt()
    {
        var gm = Begin();
        var star = Play.Find("Star");
        float y = star.transform.position.y;
        Host.Swipe(WallTop, WallBottom);
        // Waits up to 300 frames for the star counter to leave 0.
        for (int i = 0; i < 300 && gm.star == 0; i++) Play.Frames(1);
        Assert.Equal("1", gm.eraseCountText.text);
        Assert.Contains("sound: pick_star", Play.output.ToString());
        // After 45 frames the star has risen 1.7 to 2 units; 10 frames later it is gone and a
        // StarExplode clone exists.
        Play.Frames(45);
        Assert.InRange(star.transform.position.y - y, 1.7f, 2f);
        Play.Frames(10);
        Assert.True(star == null);
        Assert.NotNull(GameObject.Find("StarExplode(Clone)"));
    }

    // Result: the finish wins with at least one star, saved, stage 2 opened; a death shows 0 stars.
    [Fact]
    public void FinishWinsAndSavesDeathLoses()
    {
        var gm = Begin();
        // Moves the character onto the finish instead of walking there.
        gm.character.transform.position = gm.finishPosition.position;
        Play.Frames(30);
        var board = gm.resultWinBoard;
        Assert.True(board.gameObject.activeSelf);
        Assert.Equal(1, board.starGroup.star);
        Assert.Equal("1-1", board.levelText.text);
        // maps[0].stars[0] is chapter 1, stage 1; "0-1" names chapter index 0, stage index 1, so
        // stage 2 is now open.
        Assert.Equal(1, Saved().maps[0].stars[0]);
        Assert.Equal("0-1", GameManager.newestStageUnlocked);
        Assert.Contains("analytics: gameResult star=1", Play.output.ToString());

        // A second Begin reloads the scene; gm is taken again because the earlier instance belongs
        // to the unloaded scene.
        gm = Begin();
        gm.character.SetDie();
        Play.Frames(30);
        board = gm.resultLoseBoard;
        Assert.True(board.gameObject.activeSelf);
        Assert.False(gm.resultWinBoard.gameObject.activeSelf);
        // A loss leaves every child of the star group inactive.
        Assert.Equal(0, board.starGroup.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        Assert.Contains("analytics: gameResult star=0", Play.output.ToString());
    }

    // In-game menu: Escape, pause and the menu button pause with the banner; resume, settings, effects,
    // sound, music, background press, cheat and quit.
    [Fact]
    public void IngameMenuPausesAndServesItsButtons()
    {
        var gm = Begin();
        var menu = Play.Find(Menu);
        var ads = GoogleMobileAdsDemoScript.instance;
        // Escape, an application pause and the menu button must each pause with the banner, and
        // resume must undo all three.
        foreach (Action open in new Action[] { () => Host.Key(KeyCode.Escape), Host.Pause, () => Host.Click("GameManager", "OnMenuBtnClick") })
        {
            open();
            Play.Frames(1);
            Assert.True(menu.activeSelf);
            Assert.Equal(0, Time.timeScale);
            Assert.True(ads.bannerShown);
            Host.Click(Menu, "OnResumeBtnClick");
            Assert.False(menu.activeSelf);
            Assert.Equal(1, Time.timeScale);
            Assert.False(ads.bannerShown);
        }

        Host.Key(KeyCode.Escape);
        Host.Click(Menu, "OnSettingsBtnClick");
        const string options = "GameManager/UI Root/OptionsMenu(Clone)";
        var optionsMenu = Play.Find(options);
        Host.Click(options, "OnEffectsBtnClick");
        // The effects button flips disabledParticles and saves at once.
        Assert.True(Saved().disabledParticles);
        Host.Click(options, "OnCloseBtnClick");
        Play.Frames(1);
        // Closing the options destroys them and also closes the in-game menu, so time resumes.
        Assert.True(optionsMenu == null);
        Assert.False(menu.activeSelf);
        Assert.Equal(1, Time.timeScale);

        Host.Key(KeyCode.Escape);
        // Each press toggles: the first mutes both sound and music (0), the second restores them
        // (1).
        foreach (float volume in new float[] { 0, 1 })
        {
            Host.Click(Menu, "OnSoundBtnClick");
            Host.Click(Menu, "OnMusicBtnClick");
            Assert.Equal(volume, NGUITools.soundVolume);
            Assert.Equal(volume, NGUITools.musicVolume);
        }
        var panel = menu.GetComponent<UIPanel>();
        // Holding the background fades the menu panel to alpha 0 within 11 frames so the level
        // shows through; releasing brings it back.
        Host.Press(Menu + "/background", true);
        Play.Frames(11);
        Assert.Equal(0, panel.alpha);
        Host.Press(Menu + "/background", false);
        Play.Frames(11);
        Assert.Equal(1, panel.alpha);

        // The cheat wins the stage with 2 or 3 stars.
        Host.Click(Menu, "OnCheatBtnClick");
        Play.Frames(30);
        Assert.InRange(gm.resultWinBoard.starGroup.star, 2, 3);

        // A fresh stage for quit, which must load Menu and restore timeScale that the open menu
        // had set to 0.
        gm = Begin();
        Host.Key(KeyCode.Escape);
        Host.Click(Menu, "OnQuitBtnClick");
        Play.Frames(1);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }

    // Two erases of one finger within 0.2 s count once, even across swipes; effects stop at 6.
    [Fact]
    public void ErasesCombineWithinTheWindowAndEffectsCapAtSix()
    {
        var gm = Begin();
        // Eight erasables 0.5 apart, from x = 21 to 24.5.
        for (int i = 0; i < 8; i++) Erasable(21 + i * 0.5f);
        // One swipe across all eight: eraseTimes counts every object, the container stops at 6
        // effects, and eraseCount is 1 because all fall within the 0.2 s window.
        Host.Swipe(new Vector2(20.5f, 0), new Vector2(25, 0));
        Assert.Equal(8, GameData.instance.eraseTimes);
        Assert.Equal(6, gm.eraserEffectContainer.childCount);
        Assert.Equal(1, gm.eraseCount);

        // A second swipe with no frames in between is still inside the window, so eraseCount stays
        // 1.
        Erasable(27);
        Host.Swipe(new Vector2(26.8f, 0), new Vector2(27.2f, 0));
        Assert.Equal(1, gm.eraseCount);

        // Ten frames let the window lapse, so the next erase counts again; eraseTimes is now 8 + 1
        // + 1 = 10.
        Play.Frames(10);
        Erasable(29);
        Host.Swipe(new Vector2(28.8f, 0), new Vector2(29.2f, 0));
        Assert.Equal(2, gm.eraseCount);
        Assert.Equal(10, GameData.instance.eraseTimes);
    }

    // Only a win beating the stored stars saves them; only a first clear opens the next stage, or
    // on the chapter's last stage marks it passed.
    [Theory]
    [InlineData("Level_1-1", 0, 1, "0-1", false)]
    [InlineData("Level_1-11", 0, 2, null, true)]
    [InlineData("Level_1-1", 1, 3, null, false)]
    [InlineData("Level_1-1", 3, 2, null, false)]
    public void WinStoresBetterStarsAndFirstClearOpensNext(string scene, int stored, int won, string opened, bool passed)
    {
        // Rows: a first clear of 1-1 opens "0-1"; a first clear of 1-11, the chapter's last stage,
        // sets passLastLevel instead; 3 over a stored 1 saves but opens nothing; 2 under a stored
        // 3 changes nothing.
        Begin(scene);
        int stage = GameManager.level;
        GameData.instance.maps[0].stars[stage] = stored;
        // The stored stars are saved and the raw JSON kept, so a win that does not beat them can
        // be shown to leave the save unchanged.
        GameData.Save();
        string before = PlayerPrefs.GetString("GameData");
        Win(won);
        Assert.Equal(Math.Max(stored, won), Saved().maps[0].stars[stage]);
        Assert.Equal(opened, GameManager.newestStageUnlocked);
        Assert.Equal(passed, GameManager.passLastLevel);
        // newestStageAddStar names the stage only when its stars improve.
        Assert.Equal(won > stored ? "0-" + stage : null, GameManager.newestStageAddStar);
        if (won <= stored) Assert.Equal(before, PlayerPrefs.GetString("GameData"));
    }

    // Chapter 2 opens once the total reaches its 20 stars.
    [Theory]
    [InlineData(1, false)]
    [InlineData(2, true)]
    public void ChapterOpensAtItsTotalStars(int won, bool opens)
    {
        Begin("Level_1-8");
        // Six stages at 3 give 18 stars; with this win 1 brings the total to 19, short of 20, and
        // 2 reaches it.
        for (int s = 0; s < 6; s++) GameData.instance.maps[0].stars[s] = 3;
        Win(won);
        // A chapter's map exists only once it is open; chapter 3 at 45 stars stays closed.
        Assert.Equal(opens, Saved().maps[1] != null);
        // unlockedChapters holds zero-based indexes, so "1" is chapter 2.
        Assert.Equal(opens ? new[] { "1" } : new string[0], GameManager.unlockedChapters);
        Assert.Null(Saved().maps[2]);
    }

    // The menu's retry reloads the stage and counts a replay; another stage starts the count anew.
    [Fact]
    public void RetryOfTheSameStageCountsReplays()
    {
        Begin("Level_1-2");
        Assert.Equal(0, GameManager.replayTimes);
        for (int times = 1; times <= 2; times++)
        {
            // The old instance is kept to prove the retry replaced the scene.
            var old = GameManager.instance;
            Host.Key(KeyCode.Escape);
            Host.Click(Menu, "OnRetryBtnClick");
            Play.Frames(2);
            Assert.True(old == null);
            Assert.Equal("Level_1-2", SceneManager.GetActiveScene().name);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(times, GameManager.replayTimes);
        }
        // Loading a different stage directly resets the replay count to 0.
        SceneManager.LoadScene("Level_1-3");
        Play.Frames(2);
        Assert.Equal(0, GameManager.replayTimes);
    }
}
