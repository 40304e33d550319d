using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game in-process as the player does: one server stand-in on loopback for the whole run,
/// the settings pointing at it, the player's scene table; each test starts from a clean engine and
/// clean game statics.
/// </summary>
public static class Harness
{
    public static readonly ServerSettings Settings = new ServerSettings();
    public static readonly GameServer Server = StartServer();
    static int userCount;

    static GameServer StartServer()
    {
        // Tests run frames on a pool thread that sleeps between them; give the pool room for the
        // server's and the client's own work beside it.
        ThreadPool.SetMinThreads(16, 16);
        GameServer server = new GameServer(Settings);
        server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + server.UdpPort);
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + server.HttpPort);
        Scenes.Register();
        return server;
    }

    /// <summary>Clean engine and game state, then SplashScene, as the player starts.</summary>
    public static void Start()
    {
        Reset();
        SceneManager.LoadScene("SplashScene");
        Host.Frame();
    }

    public static void Reset()
    {
        GC.KeepAlive(Server);
        Settings.UpdateMode = 0;
        Settings.CashOut = false;
        UDPConnection.getInstance().disconnectServer();
        Host.Reset();
        // The tests do not depend on the machine's network.
        Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        lock (GlobalData.ListRespone.SyncRoot) GlobalData.ListRespone.Clear();
        GlobalData.newGame = null;
        GlobalData.matchManager = null;
        BaseGameController.appConfig = null;
        BaseGameController.myPlayer = null;
        BaseGameController.topController = null;
        BaseGameController.MusicBg = null;
        BaseGameController.popupLoading = null;
        BaseGameController.PopupTaiXiu = null;
        BaseGameController.MiniGame = null;
        BaseGameController.onChangeScene = false;
        BaseGameController.ListShop.Clear();
    }

    /// <summary>Runs frames until the condition holds; fails after maxSeconds of game time or 10 s of real time.</summary>
    public static void RunUntil(Func<bool> condition, float maxSeconds = 30f, string what = "condition")
    {
        float end = Time.time + maxSeconds;
        DateTime realEnd = DateTime.UtcNow.AddSeconds(10);
        while (!condition())
        {
            if (Time.time > end || DateTime.UtcNow > realEnd) Assert.Fail("timed out waiting for " + what + "\n" + Commands.Screen());
            Host.Frame();
            Thread.Sleep(1);
        }
        Assert.Empty(Host.Errors);
    }

    public static void RunFor(float seconds)
    {
        float end = Time.time + seconds;
        RunUntil(() => Time.time >= end, seconds + 1f, seconds + " s");
    }

    public static void RunUntilScene(string scene)
    {
        RunUntil(() => Host.ActiveScene == scene, 30f, "scene " + scene);
        Host.Frame();
    }

    public static bool Shows(string text)
    {
        return Host.ScreenTexts().Contains(text);
    }

    public static string NewName()
    {
        return "user" + Interlocked.Increment(ref userCount) + "_" + Environment.ProcessId;
    }

    /// <summary>Start-up to LoginScene, register a new name, then log in to HomeScene.</summary>
    public static string LogIn()
    {
        Start();
        RunUntilScene("LoginScene");
        string name = NewName();
        Commands.Run("send RegisterAccount " + name + " secret");
        RunUntil(() => Shows("Đăng ký thành công, mời bạn đăng nhập."), 30f, "register notice");
        Commands.Run("send loginData " + name + " secret");
        RunUntilScene("HomeScene");
        return name;
    }
}
