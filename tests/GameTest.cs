using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is global: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset host, reset SDK stand-ins and empty PlayerPrefs, with the log captured. A test
/// fails when a script threw (the engine logs it as an exception), unless it expects that.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected bool exceptionsExpected;

    protected GameTest()
    {
        Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests");
        Host.Reset();
        StubsHost.Reset();
        // The game's static events outlive its objects, as in one long run; each test starts as a new run.
        foreach (var e in new[] { "onRewardWatched", "onRewardWatchFailed" })
            typeof(AdsManager).GetField(e, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Host.Reset();
        StubsHost.Reset();
        if (!exceptionsExpected)
            Assert.DoesNotContain("Exception: ", log.ToString());
    }

    protected string Log => log.ToString();

    /// <summary>Registers the example's scenes and prefabs and loads one of them, as Unity does at start.</summary>
    protected static void Load(string scene)
    {
        Scenes.Register();
        Host.LoadScene(scene);
        Host.Step();
    }

    protected static void Frames(int count, float deltaTime = 1f / 60f) => Host.Run(count, deltaTime);

    protected static void Click(string name) => Assert.True(Program.Click(name), "no active button " + name);

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static GameObject Named(string name) => GameObject.Find(name);

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    protected static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        if (parent) go.transform.SetParent(parent, false);
        return go;
    }
}
