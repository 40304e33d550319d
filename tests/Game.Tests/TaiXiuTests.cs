/*
 * Plays the mini-game menu and the Tài Xỉu popup against the harness's GameServer by changing the
 * server's phase lengths and waiting on the popup's model and labels. The constructor holds every
 * phase at 1000 so nothing advances by itself, and Dispose puts back 60, 10 and 10 and clears the
 * bots and dice on the shared server. FreshRound, EndBetting, ShowResult and NextRound each drop
 * some lengths to zero or near it, wait for MatchStatus or a label to change, then raise them
 * again. The tests read MatchStatus 2 as betting open and 1 as closed, and Bet composes the
 * player's button calls.
 */
using System;
using System.Linq;
using System.Threading;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The mini-game menu and the Tài Xỉu popup against the server's room. The room's phases are held
/// long and the tests end each one by setting its length to 0; the bots stake 2,000 on Tài and
/// 5,000 on Xỉu, and the dice are fixed.
/// </summary>
public class TaiXiuTests : IDisposable
{
    static GameServer Server { get { return Harness.Server; } }
    /// <summary>
    /// The popup controller is reached through the Tài Xỉu CanvasManager's Dialog, and the model is
    /// read live from it.
    /// </summary>
    static TaiXiuPopupController Popup { get { return BaseGameController.PopupTaiXiu.GetComponent<CanvasManager>().Dialog.GetComponent<TaiXiuPopupController>(); } }
    static TaiXiuModel Model { get { return Popup._TaiXiuModel; } }
    static long Start { get { return Harness.Settings.StartMoney; } }

    public TaiXiuTests()
    {
        // xUnit builds a new instance for each test, so every test starts with held phases, two
        // bots and the dice 3, 5 and 6.
        Server.TaiXiuBetSeconds = Server.TaiXiuCloseSeconds = Server.TaiXiuResultSeconds = 1000;
        Server.TaiXiuBots = new long[] { 2000, 5000 };
        Server.TaiXiuDice = new[] { 3, 5, 6 };
    }

    public void Dispose()
    {
        Server.TaiXiuBetSeconds = 60;
        Server.TaiXiuCloseSeconds = 10;
        Server.TaiXiuResultSeconds = 10;
        Server.TaiXiuBots = null;
        Server.TaiXiuDice = null;
    }

    /// <summary>
    /// Throws if the named object isn't active, since FindActive then returns null.
    /// </summary>
    static string Text(string name) { return Host.FindActive(name).GetComponent<Text>().text; }
    static void Call(string method) { Commands.Run("call TaiXiuPopupController." + method); }
    /// <summary>
    /// Allows 3000, far longer than the table tests' 30.
    /// </summary>
    static void Wait(Func<bool> condition, string what) { Harness.RunUntil(condition, 3000f, what); }

    /// <summary>Logs in and opens the popup from the menu, once its join reply is shown.</summary>
    static void Open()
    {
        Harness.LogIn();
        Commands.Run("call MinigameComponent.MiniGameAction 1");
        // The join counts as shown once MatchID holds more than one character.
        Wait(() => BaseGameController.PopupTaiXiu != null && Host.FindActive("MatchID") != null && Text("MatchID").Length > 1, "the join");
    }

    /// <summary>Runs the room's phases through at once until a new round's betting opens, then holds it.</summary>
    static void FreshRound()
    {
        // With all lengths at zero the server runs through the phases. After 500 ms betting is
        // held first, then after 100 ms close and result, so the new round stops in betting.
        Server.TaiXiuBetSeconds = Server.TaiXiuCloseSeconds = Server.TaiXiuResultSeconds = 0;
        Thread.Sleep(500);
        Server.TaiXiuBetSeconds = 1000;
        Thread.Sleep(100);
        Server.TaiXiuCloseSeconds = Server.TaiXiuResultSeconds = 1000;
    }

    static void EndBetting()
    {
        Server.TaiXiuBetSeconds = 0;
        // Only betting is shortened, so the round stops at MatchStatus 1, closed, before the
        // result.
        Wait(() => Model.MatchStatus == 1, "betting closed");
        Server.TaiXiuBetSeconds = 1000;
    }

    static void ShowResult()
    {
        Server.TaiXiuCloseSeconds = 0;
        // KetQua appearing marks the result phase; close is then held again.
        Wait(() => Host.FindActive("KetQua") != null, "the result");
        Server.TaiXiuCloseSeconds = 1000;
    }

    /// <summary>Ends the round in play, if betting, and waits for the next one and for its notices and the last highlight to go.</summary>
    static void NextRound()
    {
        // Ends betting first if it is open, so zeroing close and result alone can carry the round
        // on.
        if (Model.MatchStatus == 2) EndBetting();
        // The result's own worker thread must be done before the next round starts.
        Server.TaiXiuCloseSeconds = 0;
        Server.TaiXiuResultSeconds = 0.2;
        Wait(() => Model.MatchStatus == 2, "a new round");
        Server.TaiXiuCloseSeconds = Server.TaiXiuResultSeconds = 1000;
        Wait(() => Harness.Shows("Trận đấu bắt đầu, mời đặt cược."), "the new round notice");
        Harness.RunFor(3.5f);
    }

    static void Bet(int side, int tens)
    {
        // Side 1 fills BetTai and -1 fills BetXiu. The amount is ten times tens: 100 stakes 1,000
        // and 400 stakes 4,000. FooterBetAction 2 sends it.
        Call("SelectBetView " + side);
        Call("selectBetAction " + tens);
        Call("FooterBetAction 2");
    }

    /// <summary>
    /// Counts the results in the model's history as received at join; empty pieces between stray
    /// '#' are skipped.
    /// </summary>
    static int JoinDots { get { return Model.History.Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries).Length; } }

    static string[] Dots()
    {
        // Returns each dot's sprite name, which the join test ties to the history: "1" gives
        // Dot_Black, anything else Dot_White.
        return Host.FindActive("HistoryList").GetComponentsInChildren<TaiXiuHistoryItem>().Select(d => d.GetComponent<ImageAdvanced>().sprite.name).ToArray();
    }

    static bool DieShows(int die, int face)
    {
        // Sets a probe die to face with the popup's own ShowXiNgau and compares offsets, so the
        // test needn't know each face's rotation.
        XiNgau shown = Host.FindActive("XiNgau" + die).GetComponent<XiNgau>();
        XiNgau probe = new GameObject("probe").AddComponent<XiNgau>();
        Popup.ShowXiNgau(probe.gameObject, face);
        return shown.deltaX == probe.deltaX && shown.deltaY == probe.deltaY && shown.deltaZ == probe.deltaZ;
    }

    [Fact]
    public void MiniGameMenuDimsInactiveGamesAndOpensEachGame()
    {
        Harness.LogIn();
        foreach (string button in new[] { "BtnGameTaiXiu", "BtnGameMiniPoker", "BtnGameBanCa", "BtnGameCaoThap", "BtnVongQuay" })
            Assert.Equal(button == "BtnGameMiniPoker" || button == "BtnGameCaoThap" ? 0.5f : 1f, Host.FindActive(button).GetComponent<CanvasGroup>().alpha);
        Commands.Run("call MinigameComponent.MiniGameAction 2");
        Harness.RunUntil(() => Harness.Shows("Game đang được phát triển"));
        Commands.Run("call MinigameComponent.MiniGameAction 3");
        // Game 3 opens the fish URL rather than a scene.
        Assert.Contains(Harness.Settings.FishUrl, Host.OpenedUrls);
        BaseGameController.appConfig.InGame = true;
        // While InGame is set, the lucky spin is refused with a notice; once it is cleared, the
        // spin scene loads.
        Commands.Run("call MinigameComponent.MiniGameAction 5");
        Harness.RunUntil(() => Harness.Shows("Bạn đang chơi game, vui lòng ra màn hình home để sử dụng tính năng này."));
        BaseGameController.appConfig.InGame = false;
        Commands.Run("call MinigameComponent.MiniGameAction 5");
        Harness.RunUntilScene("LuckySpinScene");
        Commands.Run("call MinigameComponent.MiniGameAction 1");
        Assert.True(BaseGameController.PopupTaiXiu.activeSelf);
    }

    [Fact]
    public void JoinShowsTheRoundTheSidesTheCountdownAndTheHistory()
    {
        // The dice are left to the server, so this test checks nothing about the result.
        Server.TaiXiuDice = null;
        FreshRound();
        Open();
        Assert.Equal("#" + Model.MatchNumb, Text("MatchID"));
        // Each bot shows as one player, 2,000 on Tài and 5,000 on Xỉu, and this player has no
        // stake yet.
        Assert.Equal(new[] { "1", "1", "2,000", "5,000", "0", "0" }, new[] { "NumbTaiPlayer", "NumbXiuPlayer", "TotalBetTai", "TotalBetXiu", "BetTai", "BetXiu" }.Select(Text));
        Wait(() => Harness.Shows("Trận đấu đang diễn ra, mời đặt cược."), "the status");
        Assert.Null(Host.FindActive("CounterTimeWaiting"));
        string countdown = Host.FindActive("CounterGameTime").GetComponent<CounterLabel>().CounterTime.text;
        // A 1000-second betting phase is 16:40, so shortly after the round opens the countdown
        // reads between 16:30 and 16:49.
        Assert.Matches("^16:[34][0-9]$", countdown);
        string[] history = Model.History.Split('#');
        Assert.NotEqual("", Model.History);
        Wait(() => Dots().Length == history.Length, "the history dots");
        Assert.Equal(history.Select(r => r == "1" ? "Dot_Black" : "Dot_White"), Dots());
        Harness.RunFor(2);
        // After two seconds the countdown has moved and the in-progress notice has gone.
        Assert.NotEqual(countdown, Host.FindActive("CounterGameTime").GetComponent<CounterLabel>().CounterTime.text);
        Assert.False(Harness.Shows("Trận đấu đang diễn ra, mời đặt cược."));
        EndBetting();
        Wait(() => Harness.Shows("Kết thúc đặt cược, nhà cái cân cửa."), "betting closed without a stake");
        Assert.Equal(new[] { "0", "0" }, new[] { "BetTai", "BetXiu" }.Select(Text));
    }

    [Fact]
    public void BetNeedsASideThenBuildsTheAmountAndSendsIt()
    {
        Open();
        NextRound();
        // Counts 88 messages so far, so the test can show exactly one bet goes out.
        int sent = Server.Received(88);
        Call("selectBetAction 100");
        Wait(() => Harness.Shows("Bạn cần chọn cửa trước khi đặt tiền"), "the side notice");
        Call("SelectBetView 1");
        // The builder's steps are traced: 100 gives 1,000 and -1000 then 2,000. SelectNumber 5
        // appends a digit for 20,005, -1 takes it back off to 2,000, and FooterBetAction 3 clears
        // to 0.
        Call("selectBetAction 100");
        Call("selectBetAction -1000");
        Assert.Equal("2,000", Text("BetTaiClient"));
        Call("SelectNumber 5");
        Assert.Equal("20,005", Text("BetTaiClient"));
        Call("SelectNumber -1");
        Assert.Equal("2,000", Text("BetTaiClient"));
        Call("FooterBetAction 3");
        Assert.Equal("0", Text("BetTaiClient"));
        // Sending with nothing built adds no 88 message; the 1,000 built next goes through.
        Call("FooterBetAction 2");
        Call("selectBetAction 100");
        Call("FooterBetAction 2");
        Wait(() => Text("BetTai") == "1,000", "the bet");
        // Tài now has two players and 3,000, and the balance is down by the 1,000 stake.
        Assert.Equal(new[] { "2", "3,000", "5,000" }, new[] { "NumbTaiPlayer", "TotalBetTai", "TotalBetXiu" }.Select(Text));
        Assert.Equal(Start - 1000, BaseGameController.myPlayer.Money);
        Assert.Equal(sent + 1, Server.Received(88));
        EndBetting();
        // Once betting has closed, a bet sends nothing.
        Bet(1, 100);
        Harness.RunFor(1);
        Assert.Equal(sent + 1, Server.Received(88));
    }

    [Fact]
    public void RoundBalancesPaysTheWinnerAndStartsTheNext()
    {
        FreshRound();
        Open();
        int round = Model.MatchNumb;
        Bet(1, 100);
        Wait(() => Text("BetTai") == "1,000", "the bet");
        EndBetting();
        Wait(() => Harness.Shows("Kết thúc đặt cược, nhà cái cân cửa."), "the balanced sides");
        // Tài's 3,000 is short of Xỉu's 5,000, and both totals read 3,000, so Xỉu is cut to Tài's
        // amount while this player's 1,000 stands.
        Assert.Equal(new[] { "3,000", "3,000", "1,000" }, new[] { "TotalBetTai", "TotalBetXiu", "BetTai" }.Select(Text));
        ShowResult();
        // The dice 3, 5 and 6 sum to 14, which the history shows as Tài.
        Assert.True(DieShows(1, 3) && DieShows(2, 5) && DieShows(3, 6));
        Wait(() => Harness.Shows("+ 1,000"), "the win");
        Assert.True(Host.FindActive("WinTai").GetComponent<Animator>().enabled);
        Assert.False(Host.FindActive("WinXiu").GetComponent<Animator>().enabled);
        Wait(() => Dots().Length == JoinDots + 1, "the new dot");
        Assert.Equal("Dot_Black", Dots().Last());
        // The balance is Start - 1000 after staking, plus 2,000 for the stake back and an equal
        // win, giving Start + 1000.
        Assert.Equal(Start + 1000, BaseGameController.myPlayer.Money);
        NextRound();
        Assert.Equal("#" + (round + 1), Text("MatchID"));
        // Each new round asks for the latest result (48) and highlights its win again, though the popup still names the round joined.
        Wait(() => Host.FindActive("WinTai").GetComponent<Animator>().enabled, "the last win again");
        Assert.False(Host.FindActive("WinXiu").GetComponent<Animator>().enabled);
        // The dice 1, 2 and 3 make a Xỉu round, so the next highlight moves to WinXiu.
        Server.TaiXiuDice = new[] { 1, 2, 3 };
        NextRound();
        Wait(() => Host.FindActive("WinXiu").GetComponent<Animator>().enabled, "the latest win");
        Assert.False(Host.FindActive("WinTai").GetComponent<Animator>().enabled);
    }

    [Fact]
    public void TheBiggerSideGetsItsLatestStakeBackAndALoserIsShownTheLoss()
    {
        Server.TaiXiuDice = new[] { 1, 2, 3 };
        Open();
        NextRound();
        Bet(1, 400);
        Wait(() => Text("BetTai") == "4,000", "the bet");
        EndBetting();
        // Tài holds 2,000 + 4,000 = 6,000 against Xỉu's 5,000. The 1,000 excess comes back out of
        // this player's stake, leaving 3,000 in play.
        Wait(() => Harness.Shows("Kết thúc đặt cược, nhà cái trả lại 1,000 " + Harness.Settings.Currency), "the refund");
        Assert.Equal(new[] { "5,000", "5,000", "3,000" }, new[] { "TotalBetTai", "TotalBetXiu", "BetTai" }.Select(Text));
        Assert.Equal(Start - 3000, BaseGameController.myPlayer.Money);
        ShowResult();
        // The loss shows as - 3,000. The balance stays at Start - 3000, since the stake was
        // already taken.
        Wait(() => Harness.Shows("- 3,000"), "the loss");
        Assert.True(Host.FindActive("WinXiu").GetComponent<Animator>().enabled);
        Wait(() => Dots().Length == JoinDots + 1, "the new dot");
        Assert.Equal("Dot_White", Dots().Last());
        Assert.Equal(Start - 3000, BaseGameController.myPlayer.Money);
    }

    [Fact]
    public void HistoryListsOwnRoundsNewestFirstAndTopRanksTheWinners()
    {
        Open();
        string name = BaseGameController.myPlayer.UserName;
        int[] rounds = new int[2];
        for (int i = 0; i < 2; i++)
        {
            NextRound();
            rounds[i] = Model.MatchNumb;
            // Stakes 1,000 on Tài in one round, then 2,000 in the next.
            Bet(1, 100 * (i + 1));
            Wait(() => Text("BetTai") == MPHelper.FormatGameMoney(1000 * (i + 1)), "the bet");
        }
        // Only the second round is closed here; the first was resolved through NextRound.
        EndBetting();
        ShowResult();
        Call("PopupAction 2");
        Wait(() => Host.FindActive("PopupHistory").GetComponentsInChildren<HistoryTxComponent>().Length == 2, "the history");
        Text[] first = Host.FindActive("PopupHistory").GetComponentsInChildren<HistoryTxComponent>()[0].GetComponentsInChildren<Text>();
        // The newest round is listed first. txtTime is left out because it varies.
        Assert.Equal(new[] { "#" + rounds[1], "Tài", "3-5-6 (14)", "2,000", "0", "2,000" }, first.Where(t => t.gameObject.name != "txtTime").Select(t => t.text));
        Assert.Equal("#" + rounds[0], Host.FindActive("PopupHistory").GetComponentsInChildren<HistoryTxComponent>()[1].GetComponentInChildren<Text>().text);
        Call("PopupAction 1");
        Wait(() => Host.FindActive("PopupTop").GetComponentsInChildren<TopTXItemComponent>().Length > 0, "the top list");
        string[][] rows = Host.FindActive("PopupTop").GetComponentsInChildren<TopTXItemComponent>().Select(c => c.GetComponentsInChildren<Text>().Select(t => t.text).ToArray()).ToArray();
        // Ranks run 1 to n. This player's 3,000 is the 1,000 won in the first round plus the 2,000
        // in the second, and the amounts never rise down the list.
        Assert.Equal(Enumerable.Range(1, rows.Length).Select(r => r.ToString()), rows.Select(r => r[0]));
        Assert.Equal("3,000", rows.First(r => r[1] == name)[2]);
        Assert.True(rows.Select(r => long.Parse(r[2].Replace(",", ""))).SequenceEqual(rows.Select(r => long.Parse(r[2].Replace(",", ""))).OrderByDescending(m => m)));
    }

    [Fact]
    public void CloseSendsTheQuitAndAnEndMessageReturnsHomeWithTheBalance()
    {
        Open();
        NextRound();
        Bet(-1, 200);
        Wait(() => Text("BetXiu") == "2,000", "the bet");
        int quits = Server.Received(6);
        // The popup hides at once, while the quit reaches the server afterward as one more 6
        // message.
        Call("CloseAction");
        Assert.False(BaseGameController.PopupTaiXiu.activeSelf);
        Harness.RunUntil(() => Server.Received(6) == quits + 1, 30f, "the quit");
        Harness.RunFor(1);
        Assert.Equal("HomeScene", Host.ActiveScene);
        // Home shows the balance less the 2,000 staked on Xỉu.
        Assert.True(Harness.Shows(MPHelper.FormatMoney(Start - 2000)));
        // Out of the room, the round's end still comes to who bet: Xỉu, the bigger side, hands the stake back.
        Server.TaiXiuBetSeconds = Server.TaiXiuCloseSeconds = 0;
        // Xỉu's 7,000 against Tài's 2,000 leaves 5,000 over, which covers all of this player's
        // latest 2,000, so the balance returns to Start.
        Harness.RunUntil(() => BaseGameController.myPlayer.Money == Start && Harness.Shows(MPHelper.FormatMoney(Start)), 30f, "the round's end");
        Server.TaiXiuBetSeconds = Server.TaiXiuCloseSeconds = 1000;
        Commands.Run("call MinigameComponent.MiniGameAction 5");
        Harness.RunUntilScene("LuckySpinScene");
        Commands.Run("call MinigameComponent.MiniGameAction 1");
        Wait(() => Text("MatchID").Length > 1, "the join");
        // Money is forced to 1 before the quit. Coming back as Start shows that the end message
        // sets the balance, not the client's own value.
        BaseGameController.myPlayer.Money = 1;
        Commands.Run("send TaiXiuQuitMatch TX");
        Harness.RunUntilScene("HomeScene");
        Assert.Equal(Start, BaseGameController.myPlayer.Money);
        Assert.True(Harness.Shows(MPHelper.FormatMoney(Start)));
    }
}
