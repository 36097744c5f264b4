// Stand-in for NGUI's NGUITools (written from its callers here): sound and music volume, PlaySound, AddMissingComponent.
using System.Globalization;
using UnityEngine;

public static class NGUITools
{
    public static float soundVolume = 1f;
    public static float musicVolume = 1f;

    public static void PlaySound(AudioClip clip)
    {
        if (clip != null && soundVolume > 0.01f)
            Debug.Print("sound: " + clip.name);
    }

    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
            comp = go.AddComponent<T>();
        return comp;
    }

    // Short invariant number text for Describe().
    internal static string Num(float value)
    {
        return value.ToString("0.###", CultureInfo.InvariantCulture);
    }
}
