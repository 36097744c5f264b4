// Stand-in for Unity's Time, Input, Screen and Debug; the host sets touches and keys for a frame.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime = 0.02f;
        public static float unscaledDeltaTime = 0.02f;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        public static float time;
        public static float realtimeSinceStartup;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None, Escape, Space, Return, Backspace }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static List<Touch> touches = new List<Touch>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>The touches of the next frame (the host's finger).</summary>
        public static void SetTouches(params Touch[] list) { touches = new List<Touch>(list); }
        /// <summary>The key is down for the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        internal static void EndFrame()
        {
            touches.Clear();
            keysDown.Clear();
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Debug
    {
        /// <summary>Where log lines, sounds and analytics events go; the console by default.</summary>
        public static TextWriter output = System.Console.Out;

        internal static void Print(string line) { output.WriteLine(line); }
        public static void Log(object message) { Print("log: " + message); }
        public static void LogWarning(object message) { Print("warning: " + message); }
        public static void LogError(object message) { Print("error: " + message); }
    }
}
