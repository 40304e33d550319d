/*
 * Checks notices and warnings that the server starts in the lobby: a second log-in elsewhere, the
 * headline from the ping reply, pushed messages and balance updates, table refusals, the kick flag
 * and the offline dialog. Most messages are injected with LobbyTests.Push, while the duplicate
 * log-in and headline cases go through the real loopback server.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

public class NoticeTests
{
    const string Offline = "Không có kết nối internet, vui lòng kiểm tra lại kết nối mạng.";

    /// <summary>
    /// This counts coin animation clones anywhere in the loaded objects.
    /// </summary>
    static int Coins()
    {
        return Host.AllObjects().Count(g => g.name == "CoinGroup(Clone)");
    }

    [Fact]
    public void SecondLogInOfTheNameSendsTheFirstClientBackToLogIn()
    {
        string name = Harness.LogIn();
        using (UdpClient other = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
        {
            // A second client on its own socket sends a login with the same name and password
            // straight to the server's UDP port.
            byte[] login = Encoding.UTF8.GetBytes(RequestDataModel.loginData(name, "secret").ToString());
            other.Send(login, login.Length, new IPEndPoint(IPAddress.Loopback, Harness.Server.UdpPort));
            Harness.RunUntilScene("LoginScene");
        }
        Assert.True(Harness.Shows("Tài khoản của bạn đã đăng nhập ở nơi khác."));
    }

    [Fact]
    public void PingReplySetsTheHeadline()
    {
        Harness.LogIn();
        string headline = Harness.Settings.HeadLine;
        // The headline comes from the server settings, and the old value is restored in finally so
        // later tests still find it.
        Harness.Settings.HeadLine = "Tin mới";
        try { Harness.RunUntil(() => Harness.Shows("Tin mới"), 30f, "headline"); }
        finally { Harness.Settings.HeadLine = headline; }
        Assert.False(Harness.Shows(headline));
    }

    [Fact]
    public void PushedNoticesShowTheirTextAndBalances()
    {
        Harness.LogIn();
        int hot = BaseGameController.appConfig.gameConFig.hotMSG;
        LobbyTests.Push("{\"0\":84,\"9\":1,\"2\":\"Tin nóng\"}");
        LobbyTests.Push("{\"0\":72,\"9\":1,\"2\":\"Thông báo\"}");
        // Type 84 raises hotMSG by one, and type 66 also carries a balance under "5".
        LobbyTests.Push("{\"0\":66,\"9\":1,\"2\":\"Đã cộng\",\"5\":222000}");
        Harness.RunUntil(() => Harness.Shows("Tin nóng") && Harness.Shows("Thông báo") && Harness.Shows("Đã cộng"), 5f, "notices");
        Assert.Equal(hot + 1, BaseGameController.appConfig.gameConFig.hotMSG);
        Assert.True(Harness.Shows(MPHelper.FormatMoney(222000)));
        LobbyTests.Push("{\"0\":91,\"9\":1,\"5\":333000}");
        Harness.RunUntil(() => Harness.Shows(MPHelper.FormatMoney(333000)), 5f, "91 balance");
        // Type 97 carries a new balance and a received amount under "6", and it plays a coin
        // animation whose clones are gone within 3 s.
        LobbyTests.Push("{\"0\":97,\"9\":1,\"5\":444000,\"6\":111000}");
        Harness.RunUntil(() => Harness.Shows(MPHelper.FormatMoney(444000)) && Coins() > 0, 5f, "97 coins");
        Assert.Contains(Host.ScreenTexts(), t => t.StartsWith("Bạn đã nhận được " + MPHelper.FormatGameMoney(111000)));
        Harness.RunUntil(() => Coins() == 0, 3f, "coins removed");
    }

    [Theory]
    [InlineData(0)]
    [InlineData(2)]
    public void RefusalOrNoticeShowsTheTextAndHidesTheLoading(int status)
    {
        Harness.LogIn();
        BaseGameController.topController.showProgressLoading("Vào bàn...");
        Assert.True(Harness.Shows("Vào bàn..."));
        // Status 0 and status 2 alike must show the text and hide the loading notice.
        LobbyTests.Push("{\"0\":59,\"9\":" + status + ",\"2\":\"Bàn đã đầy\"}");
        Harness.RunUntil(() => Harness.Shows("Bàn đã đầy") && !Harness.Shows("Vào bàn..."), 5f, "text");
    }

    [Fact]
    public void KickIsToldOnTheNextScene()
    {
        Harness.LogIn();
        // Setting only the flag, with no server kick, makes the next scene tell the player and
        // clear it.
        BaseGameController.appConfig.kickOut = true;
        Commands.Run("click XITO");
        Harness.RunUntilScene("RoomScene");
        Assert.True(Harness.Shows("Bạn đã bị kick ra khỏi bàn."));
        Assert.False(BaseGameController.appConfig.kickOut);
    }

    [Fact]
    public void OfflineKeepsExactlyOneDialogUp()
    {
        Harness.LogIn();
        // Seven seconds without a network must raise the dialog once; closing it and waiting four
        // more seconds brings exactly one back.
        Host.Reachability = NetworkReachability.NotReachable;
        Harness.RunFor(7f);
        Assert.Equal(1, Host.ScreenTexts().Count(t => t == Offline));
        Commands.Run("click btnClose");
        Harness.RunFor(0.1f);
        Assert.False(Harness.Shows(Offline));
        Harness.RunFor(4f);
        Assert.Equal(1, Host.ScreenTexts().Count(t => t == Offline));
    }
}
