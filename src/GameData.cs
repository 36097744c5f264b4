/*
 * Progress lives in one lazily built object. The first read of instance parses the saved text, or
 * it builds fresh data with only chapter 0 open and a zero-star entry for each of its stages.
 * Callers change fields in place and then call Save, which writes the whole object back.
 * CheckUnlockChapter opens a locked chapter once the stars across all open chapters reach that
 * chapter's threshold.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's progress, kept as JSON in PlayerPrefs. A null entry in maps is a locked chapter.
/// </summary>
[System.Serializable]
public class GameData
{
    private const string KEY = "GameData";
    private static GameData _instance;

    public List<MapData> maps = new List<MapData>();
    public int playingChapter;
    public int eraseTimes;
    public bool disabledParticles;
    public List<int> purchasedPacks = new List<int>();

    public static GameData instance
    {
        get
        {
            if (_instance == null)
            {
                string json = PlayerPrefs.GetString(KEY, string.Empty);
                if (!string.IsNullOrEmpty(json))
                {
                    _instance = JsonUtility.FromJson<GameData>(json);
                }
                // Reached on an empty save and also when parsing gives null.
                if (_instance == null)
                {
                    _instance = new GameData();
                    for (int i = 0; i < GameDataConst.STAGES_COUNT.Length; i++)
                    {
                        // There is one slot for each chapter; with three chapters, maps becomes
                        // [chapter 0's zero stars, null, null].
                        _instance.maps.Add(i == 0 ? NewMap(0) : null);
                    }
                }
            }
            return _instance;
        }
    }

    private static MapData NewMap(int chapter)
    {
        MapData map = new MapData();
        for (int i = 0; i < GameDataConst.STAGES_COUNT[chapter]; i++)
        {
            map.stars.Add(0);
        }
        return map;
    }

    public bool IsPurchasedPack(int id)
    {
        return purchasedPacks.Contains(id);
    }

    public void SetPurchasedPack(int id)
    {
        // A repeated id is ignored, so buying or restoring the same pack twice keeps one entry.
        if (!purchasedPacks.Contains(id))
        {
            purchasedPacks.Add(id);
        }
    }

    public void CheckUnlockChapter(int i)
    {
        // An open chapter is left as it is, so its stars are kept.
        if (maps[i] != null)
        {
            return;
        }
        int current;
        int max;
        GetStar(out current, out max);
        // The total counts stars from every open chapter, not just the one before chapter i.
        if (current >= GameDataConst.STAR_UNLOCK_CHAPTER[i])
        {
            maps[i] = NewMap(i);
            // The chapter number as text goes into GameManager.unlockedChapters; nothing is saved
            // here, so the caller must call Save to keep the unlock.
            GameManager.unlockedChapters.Add(i + string.Empty);
        }
    }

    /// <summary>
    /// current counts the stars of the open chapters; max is 3 for every stage of every chapter.
    /// </summary>
    public void GetStar(out int current, out int max)
    {
        current = 0;
        max = 0;
        foreach (MapData map in maps)
        {
            if (map == null)
            {
                continue;
            }
            foreach (int star in map.stars)
            {
                current += star;
            }
        }
        // With STAGES_COUNT {10, 12}, max is 10*3 + 12*3 = 66.
        foreach (int count in GameDataConst.STAGES_COUNT)
        {
            max += count * 3;
        }
    }

    public static void Save()
    {
        // This goes through the instance getter, so saving before any read first loads or builds
        // the data.
        PlayerPrefs.SetString(KEY, JsonUtility.ToJson(instance));
        PlayerPrefs.Save();
    }
}
