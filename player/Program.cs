// The start: `dotnet run --project player -- <server base url>` loads the game's first scene as Unity would and
// runs frames in real time until the game quits or is stopped (Ctrl-C, or the end of standard input). Between two
// frames it runs the next line of standard input (PlayerConsole).
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            // What a player typing the address into urlSetter saves.
            PlayerPrefs.SetString("URL_MASTER", args[0]);
            PlayerPrefs.Save();
        }
        bool stop = false;
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop = true; };
        EngineHost.SceneLoadRequested = i => FirstScene.Build();
        FirstScene.Build();
        PlayerConsole.Start();
        var clock = Stopwatch.StartNew();
        double last = 0;
        while (!stop && !EngineHost.QuitRequested)
        {
            Thread.Sleep(16);
            double now = clock.Elapsed.TotalSeconds;
            EngineHost.RunFrame((float)(now - last));
            last = now;
            if (!PlayerConsole.Step(now)) stop = true;
        }
        EngineHost.Quit();
    }
}
