// Stand-in for NGUI's RealTime (written from its callers here): time that ignores Time.timeScale.
using UnityEngine;

public static class RealTime
{
    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}
