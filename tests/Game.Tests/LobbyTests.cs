/*
 * Exercises the lobby after log-in: its texts and mini-game canvas, game selection, rejoining an
 * interrupted table, log-out, the scroll arrows, and the menu popups with cash-out off and on.
 * Push simulates server messages by parsing JSON and enqueuing it on the client's response queue
 * as if it had been received. Sent captures outgoing traffic by pointing the client's server
 * address at a local spy socket for the length of an action and restoring it afterwards. Home
 * reads the lobby controller from BaseGameController.topController, so it is valid only while
 * HomeScene is up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    internal static void Push(string json)
    {
        // This takes the queue's SyncRoot lock, the same one Harness.Reset takes when clearing it.
        lock (GlobalData.ListRespone.SyncRoot) GlobalData.ListRespone.Enqueue(MiniJSON.Json.Deserialize(json));
    }

    internal static string TextOf(string name)
    {
        // This fails with a NullReferenceException when no active object has that name.
        return Host.FindActive(name).GetComponent<Text>().text;
    }

    /// <summary>
    /// The cast throws if the top controller is not the lobby's.
    /// </summary>
    static HomeController Home { get { return (HomeController)BaseGameController.topController; } }

    /// <summary>What the client sends while the action runs, caught on a loopback socket in the server's place.</summary>
    static List<IDictionary<string, object>> Sent(Action action)
    {
        // The real address is kept so it can be put back afterwards.
        string server = Environment.GetEnvironmentVariable("GAME_SERVER");
        // Port 0 lets the system pick a free loopback port for the spy.
        using (UdpClient spy = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
        {
            // The open connection is dropped first so that the next connection is made to the
            // spy's address now in GAME_SERVER.
            UDPConnection.getInstance().disconnectServer();
            Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + ((IPEndPoint)spy.Client.LocalEndPoint).Port);
            try { action(); }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_SERVER", server);
                UDPConnection.getInstance().disconnectServer();
            }
            List<IDictionary<string, object>> sent = new List<IDictionary<string, object>>();
            IPEndPoint from = null;
            // Only datagrams already waiting are drained, one JSON message each; anything sent to
            // the spy never reaches the server.
            while (spy.Available > 0)
                sent.Add((IDictionary<string, object>)MiniJSON.Json.Deserialize(Encoding.UTF8.GetString(spy.Receive(ref from))));
            return sent;
        }
    }

    [Fact]
    public void LobbyShowsCountsHeadlineAndEventAndKeepsOneMiniGameCanvas()
    {
        string name = Harness.LogIn();
        // The event text and its rate come from the server settings.
        Harness.RunUntil(() => Harness.Shows(Harness.Settings.EventMsg) && Harness.Shows("+" + Harness.Settings.EventRate + "%"), 30f, "event");
        Assert.True(Harness.Shows(Harness.Settings.HeadLine));
        // Harness.Reset turns cash-out off, so the cash-out button stays hidden.
        Assert.Null(Host.FindActive("BtnCashOut"));
        GameObject mini = BaseGameController.MiniGame;
        Assert.NotNull(mini);
        // Logging in again on the same client must keep the first mini-game canvas in place and
        // active rather than making another; the unread count of 3 shows that the second login was
        // handled.
        Commands.Run("send loginData " + name + " secret");
        Harness.RunUntil(() => TextOf("TxtUnReadMsg") == "3", 30f, "unread count");
        Assert.Same(mini, BaseGameController.MiniGame);
        Assert.True(mini.activeSelf);
    }

    [Fact]
    public void SelectGameIdLoadsTheGameOrSaysItIsNotReady()
    {
        Harness.LogIn();
        Commands.Run("click ArrowRight");
        // Game 5 only shows the not-ready notice and stays in the lobby, while 7 opens the room
        // list with gameID 7 and 18 opens its own Tai Xiu scene.
        Commands.Run("call HomeController.SelectGameID 5");
        Assert.True(Harness.Shows("Game đang được phát triển, bạn vui lòng đợi bản cập nhật sau."));
        Commands.Run("call HomeController.SelectGameID 7");
        Harness.RunUntilScene("RoomScene");
        Assert.Equal(7, BaseGameController.appConfig.gameID);
        Commands.Run("call BaseGameController.BackAction");
        Harness.RunUntilScene("HomeScene");
        Commands.Run("click ArrowRight");
        Commands.Run("call HomeController.SelectGameID 18");
        Harness.RunUntilScene("Tai Xiu");
    }

    [Fact]
    public void SecondTapWhileLoadingIsIgnoredAndButtonNamesMapToGames()
    {
        Harness.LogIn();
        Commands.Run("click ArrowRight");
        // These are two selections in a row before any frame runs: the first, 18, takes effect and
        // the second is dropped, as gameID shows once Tai Xiu loads.
        Home.SelectGameWin52(18);
        Home.SelectGameWin52(7);
        Harness.RunUntilScene("Tai Xiu");
        Assert.Equal(18, BaseGameController.appConfig.gameID);
        Commands.Run("call BaseGameController.BackAction");
        Harness.RunUntilScene("HomeScene");
        // The XITO button maps to game id 2.
        Commands.Run("click XITO");
        Harness.RunUntilScene("RoomScene");
        Assert.Equal(2, BaseGameController.appConfig.gameID);
    }

    [Theory]
    [InlineData(4, "d")]
    [InlineData(8, "a")]
    [InlineData(18, null)]
    public void InterruptedTableIsRejoinedOnce(int channel, string gameKey)
    {
        string name = Harness.LogIn();
        int game = 0;
        var sent = Sent(() =>
        {
            // This is a type-1 message for this user with 42 under key "8" and the channel under
            // "v". The client answers it by rejoining and sets MatchReJoined to -1.
            Push("{\"0\":1,\"9\":1,\"3\":" + BaseGameController.myPlayer.Uid + ",\"4\":\"" + name + "\",\"5\":1000,\"a\":\"1\",\"b\":1,\"c\":0,\"8\":42,\"v\":" + channel + "}");
            Harness.RunUntil(() => BaseGameController.myPlayer.MatchReJoined == -1, 30f, "rejoin");
            Harness.RunFor(0.5f);
            game = BaseGameController.appConfig.gameID;
            // The later trip to a room and back runs inside the capture, so the single-message
            // check also shows that no second rejoin is sent.
            Commands.Run("click XITO");
            Harness.RunUntilScene("RoomScene");
            Commands.Run("call BaseGameController.BackAction");
            Harness.RunUntilScene("HomeScene");
        }).Where(m => m["0"].ToString() == "59" && m["8"].ToString() == "42").ToList();
        // Channel 18 sends no such message and opens the Tai Xiu popup instead.
        if (gameKey == null)
        {
            Assert.Empty(sent);
            Assert.NotNull(BaseGameController.PopupTaiXiu);
            return;
        }
        Assert.Single(sent);
        // The channel is sent under a key that depends on the game, "d" for 4 and "a" for 8, and
        // it becomes the current gameID.
        Assert.Equal(channel.ToString(), sent[0][gameKey]);
        Assert.Equal(channel, game);
    }

    [Fact]
    public void LogOutAsksThenSends71AndForgetsTheChannel()
    {
        Harness.LogIn();
        // A non-zero channel is set so that the reset to 0 below is visible.
        BaseGameController.appConfig.LastChanelLogin = 2;
        // Received(71) counts messages of that type at the server so far, and the log-out must add
        // exactly one.
        int logouts = Harness.Server.Received(71);
        Commands.Run("call HomeController.BackAction");
        Assert.True(Harness.Shows("Bạn có muốn đăng xuất  game không?"));
        Commands.Run("click btn1");
        Harness.RunUntilScene("LoginScene");
        Harness.RunUntil(() => Harness.Server.Received(71) == logouts + 1, 5f, "71");
        // PlayerPrefs is read with -1 as the default, so 0 proves the value was written and not
        // merely absent.
        Assert.Equal(0, PlayerPrefs.GetInt("LastChanelLogin", -1));
    }

    [Fact]
    public void ArrowsScrollInStepsAndHideNearTheEnds()
    {
        Harness.LogIn();
        Scrollbar bar = Host.FindActive("ScrollGame").GetComponent<ScrollRect>().horizontalScrollbar;
        // The left arrow starts hidden.
        Assert.Null(Host.FindActive("ArrowLeft"));
        bar.value = 0.5f;
        // Each arrow press moves the bar 0.2 at once and then, within half a second, runs on to
        // the end in that direction: 0.5 becomes 0.7 then 1, and 1 becomes 0.8 then 0.
        Commands.Run("call HomeController.RightBtnScrollAction");
        Assert.Equal(0.7f, bar.value, 3);
        Harness.RunFor(0.5f);
        Assert.Equal(1f, bar.value, 3);
        Commands.Run("call HomeController.LeftBtnScrollAction");
        Assert.Equal(0.8f, bar.value, 3);
        Harness.RunFor(0.5f);
        Assert.Equal(0f, bar.value, 3);
        // At 0.95, CheckScroll hides the right arrow and shows the left, so the right one is gone
        // before the exact end.
        bar.value = 0.95f;
        Commands.Run("call HomeController.CheckScroll");
        Assert.Null(Host.FindActive("ArrowRight"));
        Assert.NotNull(Host.FindActive("ArrowLeft"));
    }

    [Fact]
    public void MenuOpensEachPopupAndRefusesCashFeaturesWhileCashOutIsOff()
    {
        Harness.LogIn();
        // Each of these six tags must replace the current popup with a new, visible one.
        foreach (GameTagAction tag in new[] { GameTagAction.TagTop, GameTagAction.TagMessages, GameTagAction.TagFriends, GameTagAction.TagEvent, GameTagAction.TagCashOut, GameTagAction.TagMyProfile })
        {
            GameObject before = Home.currentPopup;
            Home.OutGameAction((int)tag);
            Assert.NotSame(before, Home.currentPopup);
            Assert.True(Home.currentPopup.activeInHierarchy, tag.ToString());
        }
        // MsgTab stays false after all of them.
        Assert.False(BaseGameController.appConfig.MsgTab);
        // With cash-out off, money transfer and the fan page each show the in-development notice
        // instead, which puts two copies on screen.
        Home.OutGameAction((int)GameTagAction.TagMoveMoney);
        Home.OutGameAction((int)GameTagAction.TagFacebookFanpage);
        Assert.Equal(2, Host.ScreenTexts().Count(t => t == "Tính năng đang phát triển."));
        Home.OutGameAction((int)GameTagAction.TagHelp);
        // Help opens the help URL from the settings, as recorded in Host.OpenedUrls.
        Assert.Contains(Harness.Settings.HelpUrl, Host.OpenedUrls);
        Home.OutGameAction((int)GameTagAction.TagFreeChip);
        // Free chip leaves the lobby for the lucky-spin scene.
        Harness.RunUntilScene("LuckySpinScene");
    }

    [Fact]
    public void WithCashOutOnTheMenusOpenAndPopupsTakeTheirReplies()
    {
        Harness.Start();
        // This is set after Start, because Start's Reset turns it off, and before log-in while the
        // login scene is still loading.
        Harness.Settings.CashOut = true;
        Harness.RunUntilScene("LoginScene");
        string name = Harness.NewName();
        Commands.Run("send RegisterAccount " + name + " secret");
        // Log-in is sent straight after registration without waiting for its notice.
        Commands.Run("send loginData " + name + " secret");
        Harness.RunUntilScene("HomeScene");
        Assert.NotNull(Host.FindActive("BtnCashOut"));
        Home.OutGameAction((int)GameTagAction.TagFacebookFanpage);
        // After 1.5 s both the app link and then the web page have been opened, in that order.
        Harness.RunFor(1.5f);
        Assert.Equal(new[] { "fb://page/000000000000000", "https://www.facebook.com/examplegame/" }, Host.OpenedUrls);
        // Each menu tag is paired with the message type of its reply.
        var popups = new[] { (GameTagAction.TagMoveMoney, 21), (GameTagAction.TagCashOut, 64), (GameTagAction.TagEvent, 74), (GameTagAction.TagMyProfile, 67) };
        int top = Harness.Server.Received(52);
        foreach (var (tag, reply) in popups)
        {
            Home.OutGameAction((int)tag);
            // Each reply sets the balance to its type × 1,000, for example 21,000 for type 21,
            // which both the player model and the screen must show.
            Push("{\"0\":" + reply + ",\"9\":1,\"2\":\"ok " + reply + "\",\"5\":" + (reply * 1000) + "}");
            Harness.RunUntil(() => Harness.Shows("ok " + reply), 5f, "reply " + reply);
            Assert.Equal(reply * 1000, BaseGameController.myPlayer.Money);
            Assert.True(Harness.Shows(MPHelper.FormatMoney(reply * 1000)));
        }
        // The profile reply stays with the profile popup: no leaderboard starts in it and asks for its list.
        Harness.RunFor(1);
        Assert.Equal(top, Harness.Server.Received(52));
        // Another player's profile carries that player's balance, not this one's.
        Push("{\"0\":67,\"9\":1,\"2\":\"other\",\"3\":" + (BaseGameController.myPlayer.Uid + 1) + ",\"5\":50000000}");
        Harness.RunUntil(() => Harness.Shows("other"), 5f, "the other profile");
        // The balance stays at 67,000 from the last profile reply instead of taking the
        // 50,000,000.
        Assert.Equal(67000, BaseGameController.myPlayer.Money);
    }
}
