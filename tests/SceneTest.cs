using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads a scene through the example's builders, from cleared PlayerPrefs, and plays it with
/// frames and clicks as the example does.
/// </summary>
public abstract class SceneTest
{
    static SceneTest() => Scenes.Register();

    protected static void Load(string scene, params (string key, int value)[] prefs)
    {
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        Time.timeScale = 1;
        Application.LoadLevel(scene);
    }

    /// <summary>The game as the menu leaves it, health and energy max saved at 100, for a player saved at full health and energy.</summary>
    protected static void LoadGame(params (string key, int value)[] prefs) =>
        Load("game", new[] { ("healthMax", 100), ("energyMax", 100), ("PHEALTH", 100), ("PENERGY", 100) }.Concat(prefs).ToArray());

    protected static void Run(float seconds) => Host.Run(seconds);
    protected static void Click(string method, string arg = null) => Program.Click(method.StartsWith("ShopManager") ? "ShopManager" : "GameManager", method, arg);
    protected static void Joy(float x, float y) => gm.SetJoy(new Vector2(x, y));

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static GameManager gm => Find<GameManager>("GameManager");
    protected static PlayerController pc => gm.PLC;
    protected static CarWaypointsDrawLines cw => Find<CarWaypointsDrawLines>("CarWaypoints");
    protected static ShopManager shop => ShopManager.Instance;
    protected static Transform player => pc.player.transform;
    protected static int Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    protected static GameObject Spawn(GameObject prefab, float x, float y, float z, float yaw = 0) =>
        UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, z), Quaternion.Euler(0, yaw, 0));

    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
