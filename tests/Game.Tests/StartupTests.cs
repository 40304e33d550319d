/*
 * Follows the splash scene to the login scene: its progress text, the type-50 config request,
 * skipping that request when a config is already in memory, and the optional and forced update
 * prompts chosen by Harness.Settings.UpdateMode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartupTests
{
    [Fact]
    public void SplashFillsItsBarAsksForTheConfigAndMovesToLogin()
    {
        int asked = Harness.Server.Received(50);
        Harness.Start();
        Harness.RunFor(0.5f);
        // After half a second some screen text must end in % and not read 0%.
        Assert.Contains(Host.ScreenTexts(), t => t.EndsWith("%") && t != "0%");
        Harness.RunUntilScene("LoginScene");
        Assert.Equal(asked + 1, Harness.Server.Received(50));
        Assert.True(BaseGameController.appConfig.checkGameID(8));
    }

    [Fact]
    public void SplashAgainGoesStraightOnAndALaunchAfterSavingAsksAgain()
    {
        Harness.Start();
        Harness.RunUntilScene("LoginScene");
        BaseGameController.appConfig.SaveAppConfig();
        int asked = Harness.Server.Received(50);
        float start = Time.time;
        SceneManager.LoadScene("SplashScene");
        Harness.RunUntilScene("LoginScene");
        // With appConfig still loaded, the splash must reach login in under 1.5 s without a new
        // config request.
        Assert.Equal(asked, Harness.Server.Received(50));
        Assert.True(Time.time - start < 1.5f);
        // A new launch reads the saved settings, not a config.
        BaseGameController.appConfig = null;
        SceneManager.LoadScene("SplashScene");
        Harness.RunUntilScene("LoginScene");
        // Clearing appConfig makes the splash send one more config request even though the config
        // was saved.
        Assert.Equal(asked + 1, Harness.Server.Received(50));
    }

    [Fact]
    public void OptionalUpdateOffersSkip()
    {
        Harness.Start();
        Harness.Settings.UpdateMode = 1;
        Harness.RunUntil(() => Harness.Shows("Đã có phiên bản mới bạn có muốn update không ?"));
        Assert.True(Harness.Shows("Cập nhật"));
        // An optional update waits on its prompt: three seconds later the splash is still showing,
        // and closing the prompt goes on to login without quitting.
        Harness.RunFor(3);
        Assert.Equal("SplashScene", Host.ActiveScene);
        Commands.Run("click btnClose");
        Harness.RunUntilScene("LoginScene");
        Assert.False(Host.QuitRequested);
    }

    [Fact]
    public void ForcedUpdateOnlyOpensTheDownloadAndQuits()
    {
        Harness.Start();
        Harness.Settings.UpdateMode = 2;
        Harness.RunUntil(() => Harness.Shows("Đã có phiên bản mới bạn cần update để tiếp tục chơi game."));
        Assert.True(Harness.Shows("Cập nhật"));
        Assert.False(Harness.Shows("Bỏ qua"));
        Commands.Run("click btnClose");
        // A forced update has no skip button; closing the prompt opens DownUrl and asks to quit.
        Assert.Contains(Harness.Settings.DownUrl, Host.OpenedUrls);
        Assert.True(Host.QuitRequested);
    }
}
