using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test from a clean engine, empty player prefs, a fixed seed and the example's scenes.</summary>
public abstract class TestGame : IDisposable
{
    protected TestGame()
    {
        Host.Reset();
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "bomb-tests-prefs-" + Environment.ProcessId + ".json");
        PlayerPrefs.Reload();
        PlayerPrefs.DeleteAll();
        AndroidJavaObject.Calls.Clear();
        // No test reaches the game list's own address: a closed loopback port unless a test starts a server.
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + GameServer.FreePort());
        UnityEngine.Random.InitState(7);
        Scenes.Register();
    }

    /// <summary>Loads a scene the way the example starts.</summary>
    protected static void Load(string scene)
    {
        Host.LoadScene(scene);
        Host.Step();
        Host.Step();
    }

    /// <summary>Runs one command of the example (click, key, wait, send).</summary>
    protected static void Do(string command) => Program.Run(command.Split(' '));

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public void Dispose() => Time.timeScale = 1;
}
