// Stand-in for NGUI's Localization (written from its callers here): English text by key from Resources/Localization.txt.
using System.Collections.Generic;
using System.IO;

public static class Localization
{
    static Dictionary<string, string> mDictionary;

    public static string Get(string key)
    {
        if (mDictionary == null)
            Load();
        string value;
        return key != null && mDictionary.TryGetValue(key, out value) ? value : key;
    }

    // CSV: a "KEY,English" header, then "key,value" where value is the rest of the line.
    static void Load()
    {
        mDictionary = new Dictionary<string, string>();
        string path = Path.Combine(UnityEngine.Resources.root, "Localization.txt");
        if (!File.Exists(path))
            return;
        string[] lines = File.ReadAllLines(path);
        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            int comma = line.IndexOf(',');
            if (comma <= 0)
                continue;
            string value = line.Substring(comma + 1);
            if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
                value = value.Substring(1, value.Length - 2).Replace("\"\"", "\"");
            mDictionary[line.Substring(0, comma).Trim()] = value;
        }
    }
}
