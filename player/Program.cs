using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game as Unity would: registers the scene table, loads SplashScene and runs frames in
/// real time, with console commands between frames. --local-server starts the server stand-in on
/// loopback and points the settings GAME_SERVER and HTTP_PROXY at it. PlayerPrefs are kept in the
/// file the setting PLAYER_PREFS names, by default playerprefs.json in the working folder.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        GameServer server = null;
        if (Array.IndexOf(args, "--local-server") >= 0)
        {
            ServerSettings settings = new ServerSettings();
            settings.CashOut = Array.IndexOf(args, "--cashout") >= 0;
            int update = Array.IndexOf(args, "--update");
            if (update >= 0) settings.UpdateMode = Array.IndexOf(new[] { "none", "optional", "forced" }, args[update + 1]);
            server = new GameServer(settings);
            server.Start();
            Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + server.UdpPort);
            Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + server.HttpPort);
        }
        string prefs = Environment.GetEnvironmentVariable("PLAYER_PREFS");
        Host.PlayerPrefsFile = string.IsNullOrEmpty(prefs) ? "playerprefs.json" : prefs;
        Scenes.Register();
        SceneManager.LoadScene("SplashScene");
        Console.WriteLine("commands: " + Commands.Help);

        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.Add("quit");
        });
        reader.IsBackground = true;
        reader.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double waitUntil = 0;
        long frames = 0;
        while (!Host.QuitRequested)
        {
            string line;
            if (Time.time >= waitUntil && lines.TryTake(out line))
            {
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length > 0 && words[0] == "quit") break;
                if (words.Length > 1 && words[0] == "wait")
                {
                    waitUntil = Time.time + double.Parse(words[1], CultureInfo.InvariantCulture);
                    continue;
                }
                try
                {
                    string output = Commands.Run(line);
                    if (output.Length > 0) Console.WriteLine(output);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + (e.InnerException ?? e).Message);
                }
                // A frame follows each command, as one follows each tap: what it opened has started.
            }
            Host.Frame();
            frames++;
            int ahead = (int)(frames * 1000 / 60 - clock.ElapsedMilliseconds);
            if (ahead > 0) Thread.Sleep(ahead);
        }
        Host.Quit();
        if (server != null) server.Dispose();
        return 0;
    }
}
