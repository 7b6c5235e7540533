// Runs the game the way the player does: the scenes of example/, frames at the fixed step, input by screen point.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Harness
{
    static bool registered;
    /// <summary>The game's log since the last Start (the test host does not drain standard output).</summary>
    public static System.IO.StringWriter Log = new System.IO.StringWriter();
    public static readonly string Root = Example.Repo.Root();

    /// <summary>Starts a scene on a data folder (a new empty one unless given), as a fresh launch of the app; assets: the folder holding Resources/ (src/ unless given).</summary>
    public static string Start(string scene = "Main", string data = null, int seed = 1, string assets = null)
    {
        typeof(GameData).GetField("self", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        if (data == null)
        {
            data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
        }
        Log = new System.IO.StringWriter();
        Console.SetOut(Log);
        UnityEngine.Random.InitState(seed);
        Engine.Init(assets ?? Path.Combine(Root, "src"), data, 750, 1334);
        Engine.Online = true;
        Engine.QuitRequested = false;
        if (!registered)
        {
            Example.Scenes.Register();
            registered = true;
        }
        Engine.LoadScene(scene);
        return data;
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Mathf.RoundToInt(seconds / Engine.FrameStep); i++) Engine.Step();
    }

    public static GameObject Find(string path) { return Engine.FindAny(path); }
    public static T Script<T>() where T : Component { return GameObject.Find("Script").GetComponent<T>(); }

    /// <summary>A click at the object's screen point, then the swap's time.</summary>
    public static void Tap(GameObject go, float wait = 0.5f)
    {
        Engine.Click(Camera.main.WorldToScreenPoint(go.transform.position));
        Wait(wait);
    }

    public static object Field(object o, string name)
    {
        return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
    }
}
