/*
 * Plays Xì Tố and Liêng hands end to end against a server whose two bots join each table, and
 * feeds hand-written replies to the client to check what it skips or refuses. Play logs in and
 * quick-plays at a stake taken from a shared counter, so each test gets its own table; the other
 * helpers read a seat's card values, whether this player may bet, and how many signed money
 * results are on screen. Tests click buttons by name through Commands.Run and wait on RunUntil
 * conditions, mostly with 30 s limits. Push parses a reply and enqueues it on
 * GlobalData.ListRespone.
 */
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Xì Tố and Liêng hands against the server stand-in's bots, and the parsing and guards of their replies.</summary>
public class XiToLiengTests
{
    /// <summary>
    /// Interlocked.Increment keeps stakes unique even with tests running in parallel; the first
    /// stake handed out is 701.
    /// </summary>
    static int stakes = 700;
    static readonly string[] XiToTypes = { "Mậu Thầu", "Đôi", "Thú", "Sám Cô", "Sảnh", "Thùng", "Cù Lũ", "Tứ Quý", "Thùng Phá Sảnh" };

    /// <summary>Logs in and quick-plays the game at a stake no other test uses: a table of this player (its owner), which two bots join.</summary>
    static C Play<C>(int game, string scene, out long stake) where C : BaseGamePlayController<IngamePlayerController>
    {
        Harness.LogIn();
        stake = Interlocked.Increment(ref stakes);
        Commands.Run("send QuickPlayGame true x " + game + " " + stake);
        Harness.RunUntilScene(scene);
        C table = Host.FindActive(scene).GetComponent<C>();
        // Waits for three players, this one and two bots, and for the Start button before
        // returning.
        Harness.RunUntil(() => table.isFinishLoad && table._MatchManager.ListPlayer.Count == 3 && table.BtnStart.activeInHierarchy, 30f, "the table");
        return table;
    }

    static OnhandCardController Hand(BaseGamePlayController<IngamePlayerController> t, int seat, bool full = false)
    {
        IngamePlayerController player = t.ListPlayerUI[seat].GetComponent<IngamePlayerController>();
        // full picks the FullCards view instead of OnHandCardView; seat 0 is this player.
        return (full ? player.FullCards : player.OnHandCardView).GetComponent<OnhandCardController>();
    }

    static int[] Cards(OnhandCardController hand)
    {
        // A value of -1 is a face-down card in these tests' checks.
        return hand.ListCard.Select(c => c.GetComponent<CardController>()._cardValue).ToArray();
    }

    static bool MyTurn(BaseGamePlayController<IngamePlayerController> t)
    {
        return t.BtnXemBai.activeInHierarchy && t.BtnXemBai.GetComponent<Button>().interactable;
    }

    static int Results()
    {
        // Counts texts starting with + or - and a digit, the money result each player gets when a
        // hand ends.
        return Host.ScreenTexts().Count(x => Regex.IsMatch(x, @"^[+-]\d"));
    }

    /// <summary>Deals a Xì Tố hand and opens its first card, which then shows second, where the table sees it; returns this player's hand at his first turn.</summary>
    static OnhandCardController DealAndOpen(PlayXiToViewController t)
    {
        Commands.Run("click BtnStart");
        OnhandCardController mine = Hand(t, 0);
        // The card choice shows as an object named by the first card's value; the test waits for
        // it and for BtnXemBai.
        Harness.RunUntil(() => mine.ListCard.Count == 2 && Host.FindActive(Cards(mine)[0].ToString()) != null && t.BtnXemBai.activeInHierarchy, 30f, "the deal and the card choice");
        Assert.False(MyTurn(t), "no bet before a card is open");
        Assert.DoesNotContain(-1, Cards(mine));
        int open = Cards(mine)[0];
        Commands.Run("click " + open);
        // Clicking a card removes the choice at once; the opened card then moves to second place.
        Assert.Null(Host.FindActive(open.ToString()));
        Harness.RunUntil(() => Cards(mine)[1] == open && MyTurn(t), 30f, "the card opened and the first turn");
        return mine;
    }

    static void Push(string json)
    {
        // Single quotes become double so tests can write JSON without escapes; the parsed object
        // is used as an IDictionary reply.
        IDictionary reply = (IDictionary)MiniJSON.Json.Deserialize(json.Replace('\'', '"'));
        // Locked on the queue's SyncRoot, so the enqueue is serialized with other code that locks
        // the same root.
        lock (GlobalData.ListRespone.SyncRoot) GlobalData.ListRespone.Enqueue(reply);
    }

    [Fact]
    public void XiToHandDealsOpensBetsStreetsEndsAndComesBack()
    {
        long s;
        PlayXiToViewController t = Play<PlayXiToViewController>(2, "Xi To", out s);
        OnhandCardController mine = DealAndOpen(t);
        int[] bot = Cards(Hand(t, 1));
        // Bots open a card too: theirs shows in second place while the first stays hidden.
        Assert.True(bot[0] == -1 && bot[1] > 0, "a bot's opened card shows to the table");

        // Tố: the popup's range is capped at 50 stakes, its ticks mark 10, 25 and 40, plus moves a fifth of it (10 stakes); the bots call.
        Commands.Run("click BtnTo");
        Assert.True(new[] { 10, 25, 40 }.All(k => Harness.Shows(MPHelper.FormatMoney(k * s))), "the ticks");
        Commands.Run("click BtnPlus");
        Commands.Run("click BtnCall");
        // The bet starts at one stake and plus adds ten, so it is 11 stakes; with stake 701 that
        // is 7,711.
        Harness.RunUntil(() => Harness.Shows(MPHelper.FormatGameMoney(11 * s)), 30f, "my bet");
        Assert.False(t.BtnXemBai.GetComponent<Button>().interactable);
        Harness.RunUntil(() => mine.ListCard.Count == 3 && MyTurn(t), 30f, "the third card");
        // Both bots call, so the pot is 3 × 11 = 33 stakes, and this player's money is 100000 less
        // his 11 stakes.
        Assert.True(Harness.Shows("Tổng: " + MPHelper.FormatMoney(33 * s)));
        Assert.True(Harness.Shows(MPHelper.FormatMoney(100000 - 11 * s)));
        Assert.Equal(3, Hand(t, 1).ListCard.Count);
        // Checks through the fourth and fifth streets; n gives the lambda this round's count.
        for (int cards = 4; cards <= 5; cards++)
        {
            Commands.Run("click BtnXemBai");
            int n = cards;
            Harness.RunUntil(() => mine.ListCard.Count == n && MyTurn(t), 30f, n + " cards");
        }
        Commands.Run("click BtnXemBai");
        Harness.RunUntil(() => Host.ScreenTexts().Count(XiToTypes.Contains) == 3 && Results() == 3, 30f, "the hands opened with their types and money");
        // At the end the hand of the bot at seat 2 is shown in full.
        Assert.Equal(5, Cards(Hand(t, 2)).Count(v => v > 0));

        // The next hand: the card choice and the bet buttons come back; all in.
        Harness.RunUntil(() => t.BtnStart.activeInHierarchy, 30f, "Start again");
        DealAndOpen(t);
        Commands.Run("click BtnAllIn");
        Harness.RunUntil(() => Harness.Shows("Tất Tay") && t._MatchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid).Money == 0, 30f, "all in");
    }

    [Fact]
    public void LiengHandDealsThreeBetsAndShowsPointsAndMoney()
    {
        long s;
        PlayLiengController t = Play<PlayLiengController>(13, "Lieng", out s);
        Commands.Run("click BtnStart");
        OnhandCardController mine = Hand(t, 0);
        Harness.RunUntil(() => mine.ListCard.Count == 3 && MyTurn(t), 30f, "the deal");
        Assert.DoesNotContain(-1, Cards(mine));
        Assert.Equal(new[] { -1, -1, -1 }, Cards(Hand(t, 1)));
        // The pot after the deal is one stake per player, 3 in all.
        Assert.True(Harness.Shows("Tổng: " + MPHelper.FormatMoney(3 * s)));
        Commands.Run("click BtnXemBai");
        // Each hand shows a point count ending in Điểm or one of the names Ảnh, Liêng or Sáp.
        Harness.RunUntil(() => Host.ScreenTexts().Count(x => x.EndsWith(" Điểm") || x == "Ảnh" || x == "Liêng" || x == "Sáp") == 3 && Results() == 3, 30f, "points and money");
        Assert.DoesNotContain(-1, Cards(Hand(t, 2)));
    }

    [Fact]
    public void AFoldedPlayerIsGreyedAndSkippedToTheEnd()
    {
        long s;
        PlayXiToViewController t = Play<PlayXiToViewController>(2, "Xi To", out s);
        OnhandCardController mine = DealAndOpen(t);
        Commands.Run("click BtnUpBo");
        Harness.RunUntil(() => Harness.Shows("Úp Bỏ") && mine.ListCard.All(c => c.GetComponent<Image>().color.r < 1f), 30f, "greyed");
        Harness.RunUntil(() => Results() == 3, 30f, "the end");
        // The folded hand keeps its two cards while a bot gets all five, its first still hidden.
        Assert.Equal(2, mine.ListCard.Count);
        Assert.Equal(5, Hand(t, 1).ListCard.Count);
        Assert.Equal(-1, Cards(Hand(t, 1))[0]);
    }

    [Fact]
    public void XiToSkipsUnknownSeatsAndRefusedReplies()
    {
        long s;
        PlayXiToViewController t = Play<PlayXiToViewController>(2, "Xi To", out s);
        string me = BaseGameController.myPlayer.Uid.ToString();
        // Seat 999 is no player at this table; the replies naming it must be skipped while their
        // other data, such as the pot 1234, still shows.
        Push("{'0':4,'9':1,'k':0,'l':0,'3':999,'a':2,'6':5,'5':5,'q':1234,'d':999,'e':0,'f':9}");
        Push("{'0':4,'9':1,'k':0,'l':1,'n':1,'e':0,'f':0,'d':999,'m':[{'3':999,'5':1,'b':'7','c':0,'f':''}]}");
        Push("{'0':4,'9':1,'1':2,'a':[{'3':999,'a':'1#2'},{'3':ME,'a':'3#4'}]}".Replace("ME", me));
        // This reply is refused: Lỗi must show, while its pot of 1 must not replace 1,234, as
        // checked again after 0.5 s.
        Push("{'0':4,'9':0,'2':'Lỗi','k':0,'l':0,'3':ME,'a':0,'6':5,'5':5,'q':1,'d':ME,'e':0,'f':0}".Replace("ME", me));
        Harness.RunUntil(() => Hand(t, 0, true).ListCard.Count == 2 && Harness.Shows("Tổng: 1,234") && Harness.Shows("Lỗi"), 30f, "the replies");
        Harness.RunFor(0.5f);
        Assert.True(Harness.Shows("Tổng: 1,234"));
        // Cards went only to the full view, two of them from 3#4; the on-hand view stays empty.
        Assert.Empty(Hand(t, 0).ListCard);
    }

    [Fact]
    public void LiengSkipsUnknownSeats()
    {
        long s;
        PlayLiengController t = Play<PlayLiengController>(13, "Lieng", out s);
        int me = BaseGameController.myPlayer.Uid;
        UserModel bot = t._MatchManager.ListPlayer.First(p => p.Uid != me);
        string order = string.Join(",", t._MatchManager.ListPlayer.Select(p => "{'7':" + p.Uid + "}"));
        Push("{'0':3,'9':1,'a':1,'b':'1#2#3','c':ME,'q':300,'e':0,'f':500,'l':[{'3':999,'5':1},{'3':ME,'5':4321}],'d':[ORDER]}".Replace("ME", me.ToString()).Replace("ORDER", order));
        Push("{'0':4,'9':1,'1':2,'a':[{'3':999,'a':'1#2#3'},{'3':BOT,'a':'4#5#6'}]}".Replace("BOT", bot.Uid.ToString()));
        // Seat 999 is skipped again: this player gets 1, 2, 3, the bot three cards, and 4,321
        // shows.
        Harness.RunUntil(() => Cards(Hand(t, 0)).SequenceEqual(new[] { 1, 2, 3 }) && bot.PlayerUI.GetComponent<IngamePlayerController>().FullCards.GetComponent<OnhandCardController>().ListCard.Count == 3 && Harness.Shows("4,321"), 30f, "the replies");
    }
}
