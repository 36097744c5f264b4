/*
 * Puts the game back in a first-run state before each test, then hands frame stepping and lookups
 * to Host. Fresh clears the engine's objects, seeds Random with 1, points PlayerPrefs at a
 * temporary file and empties it, restores the GameManager and GuiManager statics, drops GameData's
 * _instance and sends Debug output to a new StringWriter. Start runs Fresh before Host loads the
 * scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test as a new process would: no objects, fresh statics, empty saved game.</summary>
public static class Play
{
    /// <summary>
    /// Holds the current test's log, sound and analytics lines; Fresh replaces it, so lines from an
    /// earlier test never show up.
    /// </summary>
    public static StringWriter output;

    public static void Start(string scene)
    {
        Fresh();
        Host.Start(scene);
    }

    public static void Fresh()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(1);
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-prefs.json");
        PlayerPrefs.DeleteAll();
        ResetStatics(typeof(GameManager));
        ResetStatics(typeof(GuiManager));
        typeof(GameData).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        NGUITools.soundVolume = NGUITools.musicVolume = 1;
        output = new StringWriter();
        UnityEngine.Debug.output = output;
    }

    // Static fields back to the values a new process starts with: those seen at the first reset
    // (.NET does not run a type initializer again), lists and dictionaries copied fresh.
    static readonly Dictionary<FieldInfo, object> firstValues = new Dictionary<FieldInfo, object>();

    static void ResetStatics(Type type)
    {
        foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        {
            // Const fields cannot be set by reflection, and readonly ones keep whatever their
            // initializer made.
            if (f.IsLiteral || f.IsInitOnly) continue;
            object first;
            // The first value is stored as a copy and handed out as another copy, so a test that
            // fills a restored list never changes the stored one.
            if (!firstValues.TryGetValue(f, out first)) firstValues[f] = first = Copy(f.GetValue(null));
            f.SetValue(null, Copy(first));
        }
    }

    static object Copy(object value)
    {
        if (value is Array) return ((Array)value).Clone();
        if (value is IList)
        {
            var list = (IList)Activator.CreateInstance(value.GetType());
            foreach (var item in (IList)value) list.Add(item);
            return list;
        }
        if (value is IDictionary)
        {
            var dictionary = (IDictionary)Activator.CreateInstance(value.GetType());
            foreach (DictionaryEntry entry in (IDictionary)value) dictionary.Add(entry.Key, entry.Value);
            return dictionary;
        }
        return value;
    }

    public static void Frames(int count) { Host.Frames(count); }
    public static GameObject Find(string path) { return Host.Find(path); }
    public static T Get<T>(string path) { return Host.Find(path).GetComponent<T>(); }
}
