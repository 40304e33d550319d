/*
 * Drives Ba Cây hands from start to finish through the running client and its loopback server, and
 * also checks a few controllers on bare objects. Each full-hand test logs in, opens a three-seat
 * table at its own stake and works through static helpers. These helpers re-read the live table,
 * match and seats on every access to wait for phases and to read cards, stakes and seat texts.
 * Private fields are reached by reflection. The theories at the end call the bet popup and the
 * seat's end display directly after Harness.Reset, with no server hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Ba Cây at a table of the player's own (quick play at a stake no other test uses) with the
/// server's two bots. At stakes above 2,500 the player's 100,000 cannot cover the bank (20 stakes
/// for each other player), so the first hand's dealer choice gives it to a bot.
/// </summary>
public class BaCayTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so every test runs
    /// with the server's Ba Cây pause at 300 and leaves it at 2500 for whatever runs next.
    /// </summary>
    public BaCayTests() { Harness.Server.BaCayPause = 300; }
    public void Dispose() { Harness.Server.BaCayPause = 2500; }

    /// <summary>
    /// This is looked up again on each use, so it follows the table of the current scene, and it
    /// fails when no active object named Ba Cay exists.
    /// </summary>
    static BacayViewController Table { get { return Host.FindActive("Ba Cay").GetComponent<BacayViewController>(); } }
    static MatchManager Match { get { return Table._MatchManager; } }
    /// <summary>
    /// This is the seat model of the logged-in player, matched by Uid.
    /// </summary>
    static UserModel Me { get { return Match.GetPlayerByUid(BaseGameController.myPlayer.Uid); } }
    static BacayPlayControler Seat(UserModel p) { return p.PlayerUI.GetComponent<BacayPlayControler>(); }
    static List<GameObject> Hand(UserModel p) { return Seat(p).OnHandCardView.GetComponent<PokerOnhandCardController>().ListCard; }
    /// <summary>
    /// Each card value is folded into 1..13 by (v - 1) % 13 + 1, and the sum for the hand is kept
    /// modulo 10: values 1, 14 and 26 give 1 + 1 + 13 = 15, so 5 points.
    /// </summary>
    static int Points(UserModel p) { return Hand(p).Sum(c => (c.GetComponent<CardController>()._cardValue - 1) % 13 + 1) % 10; }
    /// <summary>
    /// This allows 600 s of game time, but RunUntil also fails after 10 s of real time.
    /// </summary>
    static void Wait(Func<bool> condition, string what) { Harness.RunUntil(condition, 600f, what); }

    static object Field(Type type, object script, string name)
    {
        // GetField returns null for a missing or public name, so a wrong name ends in a
        // NullReferenceException rather than an assertion.
        return type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);
    }

    /// <summary>Logs in, sits at a new table of that stake with the two bots and starts the hand.</summary>
    static void StartHand(long stake)
    {
        // Each call registers a new user through Harness.LogIn, so no balance or table carries
        // over from another test.
        Harness.LogIn();
        Commands.Run("send QuickPlayGame true x 1 " + stake);
        Harness.RunUntilScene("Ba Cay");
        // Three players means the player and both bots are seated before the start button is
        // pressed.
        Wait(() => Match.ListPlayer.Count == 3, "the bots");
        Commands.Run("click BtnStart");
    }

    static void Betting()
    {
        // This waits for both the betting notice and an active raise button, since callers click
        // BtnTo right after.
        Wait(() => Harness.Shows("Bắt đầu đặt cược.") && Host.FindActive("BtnTo") != null, "the betting");
    }

    [Fact]
    public void BettingRaisesWithinTheTableRangeAndShowsTheStake()
    {
        StartHand(3000);
        Betting();
        // 3,000 is the stake already placed, and 97,000 is what remains of the balance.
        Assert.True(Harness.Shows("3,000") && Harness.Shows("97,000"));
        Commands.Run("click BtnTo");
        BetCallController bet = Host.FindActive("ToPopUp").GetComponent<BetCallController>();
        // Up to 20 stakes: the range above the stake is 57,000.
        Assert.Equal(new[] { "11,400", "28,500", "45,600" }, ((Text[])Field(typeof(BetCallController), bet, "ListMajorTick")).Select(t => t.text));
        // The ticks sit at a fifth, a half and four fifths of 57,000. Two raises and one lower
        // leave a net one step up, and 14,400 is 3,000 + 11,400.
        Commands.Run("click BtnPlus");
        Commands.Run("click BtnPlus");
        Commands.Run("click BtnMinus");
        Assert.Equal(14400, bet.Curbet);
        Assert.True(Harness.Shows("14,400"));
        ((Slider)Field(typeof(BetCallController), bet, "SliderBet")).value = 0.5f;
        // After the slider is set through reflection, SliderChange is called explicitly so Curbet
        // follows it: halfway is 3,000 + 28,500 = 31,500, which leaves 100,000 - 31,500 = 68,500.
        bet.SliderChange();
        Commands.Run("click BtnCall");
        Wait(() => Harness.Shows("31,500") && Harness.Shows("68,500"), "the stake and balance");
        // After the call, both the popup and the raise button are gone and the model holds the
        // full 31,500.
        Assert.Null(Host.FindActive("ToPopUp"));
        Assert.Null(Host.FindActive("BtnTo"));
        Assert.Equal(31500, Me.MoneyBet);
    }

    [Fact]
    public void RevealDealsTheHandsAndTheEndShowsPointsResultsAndClears()
    {
        // At 4,000 the dealer is a bot, so me and dealer below are different seats.
        StartHand(4000);
        Betting();
        // All in bets the 20-stake maximum, which is 80,000 at this stake.
        Commands.Run("call BacayViewController.ALlInAction");
        UserModel me = Me, dealer = Match.GetPlayerByUid(Match.OwnerID);
        Wait(() => Match.ListPlayer.All(p => Hand(p).Count == 3), "the deal");
        // The player's own cards arrive with real values, while the dealer's stay as blind cards
        // until the end.
        Assert.All(Hand(me), c => Assert.True(c.GetComponent<CardController>()._cardValue > 0));
        Assert.All(Hand(dealer), c => Assert.Equal("CardBlind", c.name));
        Wait(() => Harness.Shows("Chờ bắt đầu ván mới."), "the end");
        foreach (UserModel p in Match.ListPlayer)
        {
            Assert.DoesNotContain(Hand(p), c => c.name == "CardBlind");
            // Each seat's shown point must match the Points sum over the revealed cards.
            Assert.Equal(Points(p).ToString(), Seat(p).Point.GetComponentInChildren<Text>().text);
        }
        // All in at 20 stakes; won from the dealer with more points, else lost to him.
        bool won = Points(me) > Points(dealer);
        Assert.Equal(won ? "+80,000" : "-80,000", Seat(me).MoneyWin.text);
        Assert.Equal(won ? "thang" : "thua", Seat(me).EndGame.GetComponent<Image>().sprite.name);
        // A win adds 80,000 to the 20,000 left after betting, giving 180,000; a loss leaves the
        // 20,000.
        Assert.True(Harness.Shows(MPHelper.FormatMoney(won ? 180000 : 20000)));
        // The winning banner appears only when the player won.
        Assert.Equal(won, Harness.Shows("THẮNG 80,000 Chip"));
        // About six seconds later the table is cleared for the next hand: no cards, no dealer-win
        // overlay and the ready button back.
        Harness.RunFor(6);
        Assert.All(Match.ListPlayer, p => Assert.Empty(Hand(p)));
        Assert.Null(Host.FindActive("WinOwner"));
        Assert.NotNull(Host.FindActive("BtnReady"));
    }

    [Fact]
    public void TheDealerChoiceShowsNoDealerThenMovesTheMarkToTheHighestCardThatCovers()
    {
        // At 4,500 only the two bots can cover the bank, so the mark never goes to the player.
        StartHand(4500);
        Wait(() => Harness.Shows("ĐANG CHỌN CHƯƠNG"), "no dealer");
        Wait(() => Match.OwnerID != 0 && Match.ListPlayer.All(p => Hand(p).Count == 1), "the cards drawn");
        UserModel dealer = Match.GetPlayerByUid(Match.OwnerID);
        UserModel bot = Match.ListPlayer.Single(p => p != dealer && p != Me);
        // This orders drawn cards by (v % 13) * 4 + v / 13, with v the value minus 1. The rank
        // decides first and v / 13 breaks ties, so value 14 (v 13) gives 1 and beats value 1 (v 0,
        // giving 0), while value 13 gives 48.
        Func<UserModel, int> rank = p => { int v = Hand(p)[0].GetComponent<CardController>()._cardValue - 1; return v % 13 * 4 + v / 13; };
        // The dealer must hold the higher draw of the two bots.
        Assert.True(rank(dealer) > rank(bot));
        Wait(() => !Harness.Shows("ĐANG CHỌN CHƯƠNG"), "the choice shown");
        // TxtStatus is private to IngamePlayerController, hence the reflection, and only the
        // dealer's seat carries the mark.
        Assert.Equal("Chủ bàn", ((Text)Field(typeof(IngamePlayerController), Seat(dealer), "TxtStatus")).text);
        Assert.NotEqual("Chủ bàn", ((Text)Field(typeof(IngamePlayerController), Seat(Me), "TxtStatus")).text);
    }

    [Fact]
    public void BackIsIgnoredWhileTheEndShowsAndOtherwiseAsksBeforeQuitting()
    {
        StartHand(3500);
        Betting();
        Commands.Run("call BacayViewController.UpboAction");
        Wait(() => Harness.Shows("Chờ bắt đầu ván mới."), "the end");
        // A folded hand loses its bet, whatever its points.
        Assert.Equal("-3,500", Seat(Me).MoneyWin.text);
        // Pressing Back while the end result shows must not raise the quit question within a
        // second.
        Commands.Run("click BtnBack");
        Harness.RunFor(1);
        Assert.False(Harness.Shows("Bạn có muốn thoát game không?"));
        // Five more seconds let the end display pass, after which Back asks the question and btn1
        // confirms, leading to RoomScene.
        Harness.RunFor(5);
        Commands.Run("click BtnBack");
        Wait(() => Harness.Shows("Bạn có muốn thoát game không?"), "the question");
        Commands.Run("click btn1");
        Harness.RunUntilScene("RoomScene");
    }

    [Fact]
    public void WatchingARevealWithoutASeatShowsThePhase()
    {
        Harness.LogIn();
        // This pushes a type-59 table message straight into the client's queue with no seat for
        // the player, turning single quotes into double quotes before parsing.
        LobbyTests.Push("{'0':59,'9':1,'v':1,'8':'199','c':100,'d':6,'e':1,'f':1,'b':1,'a':7,'m':1,'t':[{'3':7,'4':'Bot','5':5000}]}".Replace('\'', '"'));
        Harness.RunUntilScene("Ba Cay");
        // Only the reveal-phase text is checked, and no raise button may appear for a watcher.
        Wait(() => Harness.Shows("Chờ so bài với chương."), "the reveal");
        Assert.Null(Host.FindActive("BtnTo"));
    }

    [Theory]
    [InlineData(10000, 5100, "1,000", "2,500", "4,000")] // 9,900 above the stake, capped at 50 stakes
    [InlineData(1100, 1100, "200", "500", "800")]
    public void RaiseRangeIsCappedAtFiftyStakesAndTicksMarkFifthsOfIt(long max, long top, string t0, string t1, string t2)
    {
        // There is no server or scene here, just a bare controller on a new object, with three
        // Text ticks injected before setBetValue writes to them.
        Harness.Reset();
        BetCallController bet = new GameObject("ToPopUp").AddComponent<BetCallController>();
        Text[] ticks = Enumerable.Range(0, 3).Select(i => new GameObject("Tick" + i).AddComponent<Text>()).ToArray();
        typeof(BetCallController).GetField("ListMajorTick", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(bet, ticks);
        // With a stake of 100, the range above it is min(max - 100, 50 × 100): 1,100 gives 1,000,
        // and 10,000 gives 5,000 rather than 9,900. Ticks mark 1/5, 1/2 and 4/5 of that range, and
        // the starting bet is the stake.
        bet.setBetValue(100, max, 100);
        Assert.Equal(100, bet.Curbet);
        Assert.Equal(new[] { t0, t1, t2 }, ticks.Select(t => t.text));
        ((Slider)Field(typeof(BetCallController), bet, "SliderBet")).value = 1f;
        // A full slider reaches the stake plus the whole range: 100 + 5,000 = 5,100, or 100 +
        // 1,000 = 1,100.
        bet.SliderChange();
        Assert.Equal(top, bet.Curbet);
    }

    [Theory]
    [InlineData(1, 500, 1, "ca_lang_sang_tien")] // the dealer wins against everyone
    [InlineData(1, 500, 2, "thang")]
    [InlineData(1, -500, 2, "Icon_Phat-luong")] // the dealer loses to everyone
    [InlineData(1, -500, 1, "thua")]
    [InlineData(2, 500, 2, "thang")]
    [InlineData(2, -500, 1, "thua")]
    public void EndIconOfTheDealerAndTheOthers(int uid, long won, int countWin, string icon)
    {
        // countWin changes the icon only when uid equals the second argument, 1, where a win or
        // loss gives a different icon at one win than at two. For uid 2 the icon follows the sign
        // of WinMoney alone.
        Harness.Reset();
        BacayPlayControler seat = new GameObject("Player0").AddComponent<BacayPlayControler>();
        seat.EndgameBacayStatus(new BacayEndModel { Uid = uid, WinMoney = won, Point = "7 điểm" }, 1, countWin, 3);
        Assert.Equal(icon, seat.EndGame.GetComponent<Image>().sprite.name);
        // The point text keeps only the number from "7 điểm".
        Assert.Equal("7", seat.Point.GetComponentInChildren<Text>().text);
    }

    [Theory]
    [InlineData(500, "thang")]
    [InlineData(-500, "thua")]
    [InlineData(0, null)]
    public void EndIconFromTheAmountAloneIsTheSeatsOwn(long won, string icon)
    {
        Harness.Reset();
        // This overload is tested on the first seat of the real scene, loaded after Reset.
        SceneManager.LoadScene("Ba Cay");
        Host.Frame();
        BacayPlayControler seat = Table.ListPlayerUI[0].GetComponent<BacayPlayControler>();
        seat.EndgameBacayStatus(new BacayEndModel { WinMoney = won, Point = "7 điểm" });
        Image image = seat.EndGame.GetComponent<Image>();
        // With nothing won or lost the image is disabled, which is read here as no icon.
        Assert.Equal(icon, image.enabled ? image.sprite.name : null);
        // Showing the result must not add a second BacayPlayControler under the seat.
        Assert.Single(seat.GetComponentsInChildren<BacayPlayControler>());
    }
}
