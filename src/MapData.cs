using System.Collections.Generic;

/// <summary>
/// Stars of one chapter, one entry a stage.
/// </summary>
[System.Serializable]
public class MapData
{
    public List<int> stars = new List<int>();
}
