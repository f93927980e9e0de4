using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Scripts.Manager;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh world for one test: its own save folder, the game's statics cleared, and the game booted through
/// the example's host with frames stepped at once. What the stand-ins print is kept in Out.
/// </summary>
public sealed class World : IDisposable
{
    public readonly GameHost Host;
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public readonly StringWriter Out = new StringWriter();
    readonly TextWriter console = Console.Out;

    /// <param name="setup">changes the player right after it is loaded, before the Main scene starts</param>
    public World(Action<PlayerDataLogic> setup = null, string dir = null)
    {
        if (dir != null) Dir = dir;
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Dir);
        foreach (var f in typeof(RefManager).GetFields(BindingFlags.Public | BindingFlags.Static)) f.SetValue(null, null);
        BattleManager.globalEventRandom = 1;
        BattleManager.globalItemRandom = 1f;
        AnimCommon.StartAnim();
        UnityEngine.Random.InitState(7);
        Console.SetOut(Out);
        Host = new GameHost(false);
        while (RefManager.player == null) Engine.Frame();
        setup?.Invoke(RefManager.player);
        Wait(0.5);
    }

    /// <summary>A booted world past the tutorial.</summary>
    public static World AfterTutorial(Action<PlayerDataLogic> setup = null)
    {
        return new World(p => { p.tutorialStep = TSType.over; setup?.Invoke(p); });
    }

    public static PlayerDataLogic Player { get { return RefManager.player; } }

    public void Wait(double seconds)
    {
        Host.Wait(seconds);
        Assert.Empty(Engine.Errors);
    }

    public void Tap(string name)
    {
        Assert.Equal(string.Empty, Host.Tap(name));
        Wait(0.1);
    }

    public string Screen() { return Host.Screen(); }

    /// <summary>The components of that type on what the screen shows, in hierarchy order.</summary>
    public static List<T> All<T>()
    {
        return GameHost.Shown().Select(t => t.GetComponent<T>()).Where(c => c != null).ToList();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.Empty(Engine.Errors);
        if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
    }
}
