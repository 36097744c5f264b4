using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Chapter tabs on top, the selected chapter's stages below.
/// </summary>
public class ScreenLevel : ScreenBase
{
    public UILabel starText;
    public UIGrid chapterGrid;
    public UIGrid levelGrid;

    private int chapter;

    public override void Show(bool show)
    {
        base.Show(show);
        if (!show)
        {
            return;
        }

        ClearGrid(chapterGrid);
        GameObject prefab = Resources.Load("Prefabs/ChapterItem") as GameObject;
        for (int i = 0; i < GameData.instance.maps.Count; i++)
        {
            ChapterItem item = AddItem(prefab, chapterGrid, i).GetComponent<ChapterItem>();
            item.screenLevel = this;
            item.SetData(i, GameData.instance.maps[i]);
        }
        chapterGrid.Reposition();

        OnChapterSelect(GameData.instance.playingChapter);
    }

    public void OnChapterSelect(int i)
    {
        chapter = i;
        MapData map = GameData.instance.maps[i];
        // Set before the items, so an item animating new stars can take them off the counter.
        SetStarVisual(0, null);

        ClearGrid(levelGrid);
        GameObject prefab = Resources.Load("Prefabs/LevelItem") as GameObject;
        for (int s = 0; s < GameDataConst.STAGES_COUNT[i]; s++)
        {
            LevelItem item = AddItem(prefab, levelGrid, s).GetComponent<LevelItem>();
            item.screenLevel = this;
            string stage = i + "-" + s;
            item.SetData(s, map.stars[s], GameManager.newestStageAddStar == stage ? GameManager.deltaStarAdded : 0);

            // A stage opens once the one before it has a star.
            bool newestUnlock = GameManager.newestStageUnlocked == stage;
            item.SetLockState(s > 0 && map.stars[s - 1] == 0, newestUnlock);
            if (newestUnlock)
            {
                StartCoroutine(item.PlayAnimOpen());
            }
        }
        levelGrid.Reposition();

        GuiManager.instance.PlaySound(SoundId.BUTTON);
    }

    public void OnLevelItemClick(int s)
    {
        GuiManager.lastScreen = ScreenId.SCREEN_LEVEL;
        SceneManager.LoadScene("Level_" + (chapter + 1) + "-" + (s + 1));
    }

    public void SetStarVisual(int delta, LevelItem item)
    {
        int star = 0;
        foreach (int s in GameData.instance.maps[chapter].stars)
        {
            star += s;
        }
        // delta counts the new stars still in flight: LevelItem passes -delta at first, then
        // delta - landed as each lands, so the counter climbs back to the chapter's stars.
        starText.text = string.Empty + (star - Mathf.Abs(delta));
    }

    /// <summary>
    /// Destroy waits for the end of the frame, so the old items are hidden to keep them out of
    /// Reposition.
    /// </summary>
    private void ClearGrid(UIGrid grid)
    {
        for (int i = grid.transform.childCount - 1; i >= 0; i--)
        {
            GameObject child = grid.transform.GetChild(i).gameObject;
            child.SetActive(false);
            Destroy(child);
        }
    }

    private GameObject AddItem(GameObject prefab, UIGrid grid, int index)
    {
        GameObject obj = Instantiate(prefab);
        // Numbered as shown (ChapterItem1, LevelItem2) so each item can be found by name.
        obj.name = prefab.name + (index + 1);
        obj.transform.parent = grid.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        return obj;
    }
}
