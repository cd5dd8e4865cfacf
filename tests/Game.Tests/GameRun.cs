using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game started as player/ starts it, against the server stand-in on a free loopback port, with its
/// PlayerPrefs in a fresh folder. Frames run in real time.
/// </summary>
public sealed class GameRun : IDisposable
{
    public readonly GameServerHost Server;
    public GameManager Game { get { return GameManager.Instance; } }

    public GameRun(string tutorialState = "#8")
    {
        StaticsAtLaunch();
        EngineHost.Reset();
        Input.Reset();
        EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Server = GameServerHost.Start(0);
        PlayerPrefs.SetString("URL_MASTER", Server.BaseUrl);
        if (tutorialState != null) PlayerPrefs.SetString("newTutorialState", tutorialState);
        EngineHost.SceneLoadRequested = i => FirstScene.Build();
        FirstScene.Build();
    }

    /// <summary>Runs frames until the condition holds; fails after the timeout.</summary>
    public void RunUntil(Func<bool> condition, double seconds = 20)
    {
        var clock = Stopwatch.StartNew();
        double last = 0;
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out");
            Thread.Sleep(5);
            double now = clock.Elapsed.TotalSeconds;
            EngineHost.RunFrame((float)(now - last));
            last = now;
        }
    }

    /// <summary>Registers this device with the server before the game logs in, set up by the given action.</summary>
    public PlayerState Registered(Action<ServerState, PlayerState> setup = null)
    {
        lock (Server.State)
        {
            PlayerState p = Server.State.CreatePlayer("testuser2", "EN");
            setup?.Invoke(Server.State, p);
            return p;
        }
    }

    /// <summary>Runs the start until the game is in city mode with the server's profile.</summary>
    public void ReachCity()
    {
        RunUntil(() => Game != null && Game.cityMode && Game.playerId > 0 && Game.townHallObj != null, 30);
    }

    /// <summary>Runs frames for the given time.</summary>
    public void Run(double seconds)
    {
        var clock = Stopwatch.StartNew();
        RunUntil(() => clock.Elapsed.TotalSeconds >= seconds, seconds + 5);
    }

    /// <summary>Lets the given time pass at once for the game and the server, a second a frame.</summary>
    public void Advance(int seconds)
    {
        ServerState.ClockOffset += seconds * 1000L;
        for (int i = 0; i < seconds; i++) EngineHost.RunFrame(1f);
    }

    /// <summary>The player the server holds for this device, read under the server's lock.</summary>
    public T OnServer<T>(Func<PlayerState, T> read)
    {
        lock (Server.State) return read(Server.State.PlayersByDevice["testuser2"]);
    }

    /// <summary>
    /// A GameRun is a new launch of the game, but the static fields of the game and its plug-ins (the X.Instance
    /// singletons that WebSocketManager and the like cache, WebServiceUtil's address, the store's event handlers, ...)
    /// outlive the last run in this process.
    /// Their values at launch are recorded once and put back for each run, as a new process would have them.
    /// </summary>
    static readonly Dictionary<FieldInfo, object> atLaunch = new Dictionary<FieldInfo, object>();

    static GameRun()
    {
        foreach (Type t in typeof(GameManager).Assembly.GetTypes().Concat(typeof(Soomla.Store.StoreEvents).Assembly.GetTypes()))
            if (!t.ContainsGenericParameters)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) atLaunch[f] = f.GetValue(null);
    }

    static void StaticsAtLaunch()
    {
        foreach (var field in atLaunch) field.Key.SetValue(null, field.Value);
    }

    public void Dispose()
    {
        EngineHost.Quit();
        EngineHost.Reset();
        StaticsAtLaunch();
        Server.Stop();
        ServerState.ClockOffset = 0;
    }
}
