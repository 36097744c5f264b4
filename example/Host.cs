// The host's part of Unity's player, and no more: loads a scene, plays frames, feeds a finger and keys,
// and prints the scene. The console program and the tests both drive the game through it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    /// <summary>A scene name loads example/Scenes/NAME.txt; Level_C-S loads the one Level.txt.</summary>
    public static string SceneFile(string name)
    {
        return Path.Combine(AppContext.BaseDirectory, "Scenes", (name.StartsWith("Level_") ? "Level" : name) + ".txt");
    }

    public static void Start(string scene)
    {
        SceneManager.sceneFile = SceneFile;
        // As the level editor did before the scene was saved.
        SceneManager.sceneBuilt = () =>
        {
            foreach (var builder in Engine.AllObjects().SelectMany(g => g.GetComponents<GameObjectBase>()).ToList()) builder.Create();
        };
        SceneManager.LoadNow(scene);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    /// <summary>One finger from world point a to b: Began, several Moved frames, Ended.</summary>
    public static void Swipe(Vector2 a, Vector2 b, int moves = 5)
    {
        Touch(a, TouchPhase.Began);
        for (int i = 1; i <= moves; i++) Touch(Vector2.Lerp(a, b, (float)i / moves), TouchPhase.Moved);
        Touch(b, TouchPhase.Ended);
    }

    static void Touch(Vector2 world, TouchPhase phase)
    {
        Input.SetTouches(new Touch { fingerId = 0, phase = phase, position = Camera.main.WorldToScreenPoint(world) });
        Engine.Frame();
    }

    public static void Key(KeyCode key)
    {
        Input.PressKey(key);
        Engine.Frame();
    }

    /// <summary>A UI button: nothing if its UIButton is disabled.</summary>
    public static void Click(string path, string method)
    {
        var go = Find(path);
        var button = go.GetComponent<UIButton>();
        if (button != null && !button.isEnabled) return;
        go.SendMessage(method);
    }

    public static void Press(string path, bool pressed) { Find(path).SendMessage("OnPress", pressed); }

    public static void Pause()
    {
        foreach (var go in Engine.roots.ToArray()) Broadcast(go, "OnApplicationPause", true);
    }

    static void Broadcast(GameObject go, string message, object value)
    {
        if (!go.activeInHierarchy) return;
        go.SendMessage(message, value);
        foreach (Transform child in go.transform) Broadcast(child.gameObject, message, value);
    }

    /// <summary>An object by its path of names from a root, active or not.</summary>
    public static GameObject Find(string path)
    {
        var found = Engine.roots.Select(r => Transform.FindPath(r.transform, path, true)).FirstOrDefault(t => t != null);
        if (found == null) throw new ArgumentException("no object " + path);
        return found.gameObject;
    }

    public static void Show(string path, TextWriter output)
    {
        foreach (var root in path == null ? Engine.roots.ToArray() : new[] { Find(path) }) Show(root, 0, output);
    }

    static void Show(GameObject go, int depth, TextWriter output)
    {
        var parts = go.components.Where(c => !(c is Transform)).Select(c => c.GetType().Name + (c is Behaviour && !((Behaviour)c).enabled ? "[off]" : "")
            + (c.Describe() is string d && d.Length > 0 ? "(" + d + ")" : ""));
        var rb = go.GetComponent<Rigidbody2D>();
        var angle = go.transform.eulerAngles.z;
        output.WriteLine(new string(' ', depth * 2) + go.name + (go.activeSelf ? "" : " [inactive]") + " " + go.transform.position
            + (angle != 0 ? " rot=" + angle.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) : "")
            + (rb != null ? " v=" + rb.velocity : "") + " " + string.Join(" ", parts));
        foreach (Transform child in go.transform) Show(child.gameObject, depth + 1, output);
    }
}
