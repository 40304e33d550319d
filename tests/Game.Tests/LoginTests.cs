/*
 * Covers the ways into the lobby (password, guest quick play, open ID), a wrong password, and the
 * timing of the keep-alive ping, all against the loopback server from Harness.
 */
using Xunit;

public class LoginTests
{
    [Fact]
    public void PasswordLoginShowsNameAndBalanceInTheLobby()
    {
        string name = Harness.LogIn();
        Assert.True(Harness.Shows(name));
        // A new account shows the server's starting money, formatted the way the lobby formats it.
        Assert.True(Harness.Shows(MPHelper.FormatMoney(Harness.Settings.StartMoney)));
    }

    [Theory]
    [InlineData("send QuickPlayLogin x y true", "Guest")]
    [InlineData("send loginWithOpenID 4242 Alice", "Alice")]
    public void OtherLoginFormsReachTheLobby(string command, string namePrefix)
    {
        Harness.Start();
        Harness.RunUntilScene("LoginScene");
        Commands.Run(command);
        Harness.RunUntilScene("HomeScene");
        // Guest names begin with Guest, and open-ID names begin with the name sent.
        Assert.StartsWith(namePrefix, BaseGameController.myPlayer.UserName);
        Assert.True(Harness.Shows(BaseGameController.myPlayer.UserName));
    }

    [Fact]
    public void WrongPasswordShowsTheServerTextAndStays()
    {
        Harness.Start();
        Harness.RunUntilScene("LoginScene");
        string name = Harness.NewName();
        Commands.Run("send RegisterAccount " + name + " secret");
        Harness.RunUntil(() => Harness.Shows("Đăng ký thành công, mời bạn đăng nhập."));
        Commands.Run("send loginData " + name + " wrong");
        Harness.RunUntil(() => Harness.Shows("Sai mật khẩu."));
        Harness.RunFor(1);
        // One more second in LoginScene with no player set shows that the refusal did not log in.
        Assert.Equal("LoginScene", UnityEngine.Host.ActiveScene);
        Assert.Null(BaseGameController.myPlayer);
    }

    [Fact]
    public void PingGoesOutAfterAQuietIntervalAndAnyReplyRestartsIt()
    {
        Harness.LogIn();
        // Received(0) counts pings at the server.
        int pings = Harness.Server.Received(0);
        Harness.RunFor(10);
        lock (GlobalData.ListRespone.SyncRoot)
        {
            // A type-71 reply pushed halfway through restarts the quiet interval, so 20 s pass
            // with no ping and one follows within 6 s after that.
            GlobalData.ListRespone.Enqueue(MiniJSON.Json.Deserialize("{\"0\":71,\"9\":1}"));
        }
        Harness.RunFor(10);
        Assert.Equal(pings, Harness.Server.Received(0));
        Harness.RunUntil(() => Harness.Server.Received(0) == pings + 1, 6f, "the ping");
    }
}
