/*
 * Drives the Menu scene: which screen opens on entry, chapter tabs with their totals and lock
 * messages, stage locks, and the animations played on return from a won stage. Tests plant state
 * in GuiManager.lastScreen, GameData.instance or GameManager statics after Play.Start but before
 * the first frame, so the menu builds itself from that state. Count matches whole trimmed log
 * lines, so a sound played twice is told apart from once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Prefixes for grid items; appending a number addresses that item, "1" being the first.
    /// </summary>
    const string Stages = "Menu/ScreenLevel/levelGrid/LevelItem", Chapters = "Menu/ScreenLevel/chapterGrid/ChapterItem";

    /// <summary>
    /// Exact equality after trimming, so a line that only contains the text does not count.
    /// </summary>
    static int Count(string line) { return Play.output.ToString().Split('\n').Count(l => l.Trim() == line); }

    // Menu: a fresh start shows the lobby; play opens the stage screen with the button sound.
    [Fact]
    public void LobbyThenPlayOpensStages()
    {
        Play.Start("Menu");
        Play.Frames(1);
        Assert.True(Play.Find("Menu/ScreenLobby").activeSelf);
        Assert.False(Play.Find("Menu/ScreenLevel").activeSelf);
        Host.Click("Menu/ScreenLobby", "OnPlayBtnClick");
        Assert.False(Play.Find("Menu/ScreenLobby").activeSelf);
        Assert.True(Play.Find("Menu/ScreenLevel").activeSelf);
        Assert.Equal(1, Count("sound: button"));
    }

    /// <summary>
    /// NONE and SCREEN_LOBBY both open the lobby; only SCREEN_LEVEL opens the stage screen.
    /// </summary>
    [Theory]
    [InlineData(ScreenId.NONE, true)]
    [InlineData(ScreenId.SCREEN_LOBBY, true)]
    [InlineData(ScreenId.SCREEN_LEVEL, false)]
    public void LastScreenChoosesScreen(ScreenId last, bool lobby)
    {
        Play.Start("Menu");
        GuiManager.lastScreen = last;
        Play.Frames(1);
        Assert.Equal(lobby, Play.Find("Menu/ScreenLobby").activeSelf);
        Assert.Equal(!lobby, Play.Find("Menu/ScreenLevel").activeSelf);
    }

    // Chapter tabs: names and stars; a locked chapter tells the stars it needs and its click opens the popup.
    [Fact]
    public void ChapterTabsAndUnlockPopup()
    {
        Play.Start("Menu");
        GuiManager.lastScreen = ScreenId.SCREEN_LEVEL;
        Play.Frames(1);
        Assert.Equal("Chapter 1", Play.Get<UILabel>(Chapters + "1/nameText").text);
        // "0/33" is earned over possible: 11 stages times 3 stars.
        Assert.Equal("0/33", Play.Get<UILabel>(Chapters + "1/starText").text);
        Assert.Equal("Need 20 stars", Play.Get<UILabel>(Chapters + "2/starText").text);
        Assert.Equal("Need 45 stars", Play.Get<UILabel>(Chapters + "3/starText").text);
        Host.Click(Chapters + "2", "OnChapterClick");
        Assert.Equal("Need 20 stars", Play.Get<UILabel>("LoadingBoard/UnlockChapterPopup(Clone)/text").text);
        Host.Click("LoadingBoard/UnlockChapterPopup(Clone)", "OnCloseBtnClick");
        Play.Frames(1);
        // Closing destroys the popup, leaving LoadingBoard with its one other child.
        Assert.Equal(1, Play.Find("LoadingBoard").transform.childCount);
    }

    // A chapter opened by enough stars plays its unlock animation on the first showing only.
    [Fact]
    public void UnlockAnimationPlaysOnce()
    {
        Play.Start("Menu");
        // Eleven stages at 2 stars make 22, past chapter 2's 20, and CheckUnlockChapter(1) opens
        // chapter index 1.
        GameData.instance.maps[0].stars = Enumerable.Repeat(2, 11).ToList();
        GameData.instance.CheckUnlockChapter(1);
        GuiManager.lastScreen = ScreenId.SCREEN_LEVEL;
        Play.Frames(1);
        Assert.True(Play.Get<ParticleSystem>(Chapters + "2/unlockParticle").isPlaying);
        Assert.True(Play.Get<TweenRotation>(Chapters + "2/lockSprite/lockRing").enabled);
        Play.Frames(40);
        Assert.Equal(0, Play.Get<UISprite>(Chapters + "2/lockSprite").alpha);
        Assert.Equal("0/33", Play.Get<UILabel>(Chapters + "2/starText").text);
        // Showing the stages again must not replay the unlock, so the particle is inactive and the
        // sound is logged once.
        Play.Get<GuiManager>("Menu").OnSelectLevel();
        Play.Frames(1);
        Assert.False(Play.Find(Chapters + "2/unlockParticle").activeSelf);
        Assert.Equal(1, Count("sound: unlock_chapter"));
    }

    // Stage list: stage 1 open, stage 2 locked; a locked click does nothing, an open one loads its level.
    [Fact]
    public void StageClickLoadsLevel()
    {
        Play.Start("Menu");
        GuiManager.lastScreen = ScreenId.SCREEN_LEVEL;
        Play.Frames(1);
        Assert.Equal("1", Play.Get<UILabel>(Stages + "1/levelNameText").text);
        Host.Click(Stages + "2", "OnItemClick");
        Play.Frames(1);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Host.Click(Stages + "1", "OnItemClick");
        Play.Frames(1);
        Assert.Equal("Level_1-1", SceneManager.GetActiveScene().name);
        Assert.Equal(ScreenId.SCREEN_LEVEL, GuiManager.lastScreen);
    }

    // A stage is locked while the one before it has no star.
    [Fact]
    public void StageLockedWhileThePreviousHasNoStar()
    {
        Play.Start("Menu");
        // Stage 4 is open because stage 3 has a star even though stage 2 has none: only the stage
        // just before counts.
        GameData.instance.maps[0].stars = new List<int> { 3, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0 };
        GuiManager.lastScreen = ScreenId.SCREEN_LEVEL;
        Play.Frames(1);
        var open = Enumerable.Range(1, 11).Select(s => Play.Get<UIButton>(Stages + s).isEnabled).ToArray();
        Assert.Equal(new[] { true, true, false, true, false, false, false, false, false, false, false }, open);
        Assert.True(Play.Find(Stages + "3/lockSprite").activeSelf);
        Assert.False(Play.Find(Stages + "3/starGroup").activeSelf);
        // The total is 3 + 1 = 4.
        Assert.Equal("4", Play.Get<UILabel>("Menu/ScreenLevel/starText").text);
    }

    // Back from winning stage 1 with 2 stars: they land one by one as the counter climbs back,
    // and stage 2 plays its opening animation once.
    [Fact]
    public void NewStarsLandAndNextStageOpens()
    {
        Play.Start("Menu");
        // Plays a return from a win: 2 stars saved, stage "0-0" gained 2, and "0-1" newly opened.
        GameData.instance.maps[0].stars[0] = 2;
        GameManager.newestStageAddStar = "0-0";
        GameManager.deltaStarAdded = 2;
        GameManager.newestStageUnlocked = "0-1";
        GuiManager.lastScreen = ScreenId.SCREEN_LEVEL;
        var counter = new List<string>();
        for (int i = 0; i < 100; i++)
        {
            Play.Frames(1);
            var text = Play.Get<UILabel>("Menu/ScreenLevel/starText").text;
            if (counter.LastOrDefault() != text) counter.Add(text);
        }
        // The counter starts at the total minus the gain and rises with each landing star.
        Assert.Equal(new[] { "0", "1", "2" }, counter);
        Assert.Equal(2, Play.Get<StarGroup>(Stages + "1/starGroup").star);
        Assert.Equal(2, Count("sound: star"));
        Assert.True(Play.Get<UIButton>(Stages + "2").isEnabled);
        Assert.Equal(1, Play.Get<UISprite>(Stages + "2/openSprite").alpha);
        Assert.Equal(0, Play.Get<UISprite>(Stages + "2/lockSprite").alpha);
        Assert.Equal(1, Count("sound: unlock_level"));
        // Both statics are cleared once shown, so the animations do not run again.
        Assert.Null(GameManager.newestStageAddStar);
        Assert.Null(GameManager.newestStageUnlocked);
    }
}
