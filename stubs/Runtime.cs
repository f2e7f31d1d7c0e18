// Stand-in for the Unity engine (not the engine itself): time, log, PlayerPrefs kept in a file, scene
// loading and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The frame's time times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    /// <summary>Kept in memory; Save writes key=value lines to PlayerPrefs.txt in the working directory,
    /// which the next start reads back.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static readonly Dictionary<string, int> prefs = File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => prefs.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
        public static void Save() => File.WriteAllLines(FileName, prefs.Select(p => p.Key + "=" + p.Value));
    }

    public static class Application
    {
        public static void LoadLevel(string name) => Host.Load(Host.SceneIndex(name));
        public static void LoadLevel(int index) => Host.Load(index);
        public static void OpenURL(string url) => Debug.Log("Open URL " + url);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute
    {
    }
}
