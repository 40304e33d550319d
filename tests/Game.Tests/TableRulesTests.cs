using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the card tables rest on: seat order, play sounds, the turn and end messages, the server's table rules.</summary>
public class TableRulesTests
{
    static UserModel Player(int uid)
    {
        return new UserModel { Uid = uid, UserName = "p" + uid, PlayerUI = new GameObject("seat" + uid).AddComponent<IngamePlayerController>().gameObject };
    }

    [Fact]
    public void SeatsTurnSoThisPlayerSitsFirstAndTheDealOrderDropsWhoIsNotDealtIn()
    {
        Harness.Reset();
        BaseGameController.myPlayer = new UserModel { Uid = 2 };
        MatchManager table = new MatchManager();
        table.ListPlayer.AddRange(new[] { Player(4), Player(1), Player(2), Player(3) });
        table.ReSortPlayer();
        Assert.Equal(new[] { 2, 3, 4, 1 }, table.ListPlayer.Select(p => p.Uid));
        Assert.Equal(new[] { 0, 1, 2, 3 }, table.ListPlayer.Select(p => p.Seat));

        UserModel left = table.GetPlayerByUid(4);
        IList order = new List<object> { Dict("7", 3L), Dict("7", 2L), Dict("7", 1L) };
        table.ResortPlayerWithOrder(order);
        Assert.Equal(new[] { 2, 1, 3 }, table.ListPlayer.Select(p => p.Uid));
        Assert.Equal(new[] { 0, 1, 2 }, table.ListPlayer.Select(p => p.Seat));
        Assert.False(left.PlayerUI.GetComponent<IngamePlayerController>().UserUI.activeSelf);
    }

    [Theory]
    [InlineData("2", 0, "Heo")]
    [InlineData("28", 0, "Heo")]
    [InlineData("41", 0, "HaiCo")]
    [InlineData("5", 0, "myturn")]
    [InlineData("16#3#42#29", 0, "tuquy")]
    [InlineData("3#4#5#6", 0, "myturn")]
    [InlineData("3#4", 0, "myturn")]
    [InlineData("3#16#4#17#5#18", 0, "BoNay")]
    [InlineData("3#16#4#17#5#18", 2, "ChatNay")]
    public void PlaySoundFollowsTheCardsPlayed(string cards, int turn, string sound)
    {
        Harness.Reset();
        new MatchManager().CheckCardPlaySound(cards, turn);
        Assert.Equal(new[] { sound }, Host.PlayedClips);
        BaseGameController.appConfig = new AppConfig { InGameSound = false };
        new MatchManager().CheckCardPlaySound(cards, turn);
        Assert.Single(Host.PlayedClips);
    }

    static Dictionary<string, object> Dict(params object[] pairs)
    {
        Dictionary<string, object> d = new Dictionary<string, object>();
        for (int i = 0; i < pairs.Length; i += 2) d[(string)pairs[i]] = pairs[i + 1];
        return d;
    }

    [Fact]
    public void TurnAndEndMessagesParseWithTheirOptionalKeys()
    {
        TienLenTurnModel turn = new TienLenTurnModel();
        turn.PasterdataMatchTurn(Dict("0", 4L, "9", 1L, "a", 5L, "b", 6L, "c", "3#16", "d", 11L, "e", 1L, "f", 1L,
            "g", new List<object> { Dict("3", 5L, "r", 2L) }, "i", 1L, "j", 6L, "k", 5L, "6", 300L, "o", 1L));
        Assert.Equal((0, 5, 6, "3#16", 11), (turn.action, turn.currID, turn.nextId, turn.cards, turn.nextNumbCard));
        Assert.True(turn.isGiveUp && turn.isNewRound && turn.isFight && turn.samAlert && !turn.callSam && !turn.samNonCall);
        Assert.Equal((5, 2), (turn.toiList.Single().uid, turn.toiList.Single().rank));
        Assert.Equal((6, 5, 300L), (turn.fighterID, turn.beFightedId, turn.money));

        turn = new TienLenTurnModel();
        turn.PasterdataMatchTurn(Dict("0", 4L, "9", 1L, "1", 1L, "c", "7#8", "n", 1L, "m", 1L));
        Assert.Equal((1, "7#8", 0), (turn.action, turn.cards, turn.nextId));
        Assert.True(turn.samNonCall && turn.samAllNonCall && !turn.isGiveUp && turn.toiList.Count == 0);

        TienLenMatchEndModel end = new TienLenMatchEndModel();
        end.PasterdataMatchEnd(Dict("0", 5L, "9", 1L, "a", 5L, "e", new List<object> {
            Dict("3", 5L, "5", 1300L, "6", 300L, "r", 1L), Dict("3", 6L, "f", 1L, "5", 700L, "6", -300L, "h", "4#9", "2", "Còn 2 lá") }));
        Assert.Equal((5L, 0, "", -1), (end.uidWin, end.uidTurn, end.lastCards, end.perfectType));
        EndResultModel loser = end.ListPlayerResult[1];
        Assert.Equal((6L, true, 700L, -300L, "4#9", "Còn 2 lá", 0), (loser.uid, loser.outGame, loser.cash, loser.money, loser.cards, loser.note, loser.rank));
        Assert.Equal(("", "", false, 1), (end.ListPlayerResult[0].cards, end.ListPlayerResult[0].note, end.ListPlayerResult[0].outGame, end.ListPlayerResult[0].rank));
    }

    static bool Refused(Dictionary<string, System.Text.Json.JsonElement> m, string text)
    {
        return m["9"].GetInt32() == 0 && m["2"].GetString() == text;
    }

    [Fact]
    public void ServerKeepsTurnsAndPlaysAndLetsAQuitterGoAfterTheHand()
    {
        using TableClient ann = new TableClient();
        using TableClient bob = new TableClient();
        ann.OwnTable(8, TablesTests.NewStake());
        bob.Join(ann.MatchId);
        ann.Send("0", 62);
        ann.Wait(62, m => Refused(m, "Còn người chơi chưa sẵn sàng."));
        bob.Send("0", 61);
        ann.Send("0", 62);
        ann.Wait(3);
        bob.Wait(3);

        bob.Send("0", 4, "a", bob.Cards[0].ToString(), "b", 0);
        bob.Wait(4, m => Refused(m, "Chưa đến lượt của bạn."));
        ann.Send("0", 4, "a", "", "b", 1);
        ann.Wait(4, m => Refused(m, "Bạn không được bỏ lượt."));
        ann.Send("0", 4, "a", bob.Cards[0].ToString(), "b", 0);
        ann.Wait(4, m => Refused(m, "Bài không hợp lệ."));
        ann.Play(ann.Cards[0]);
        bob.Wait(4, m => m["b"].GetInt32() == bob.Uid);
        bob.Send("0", 4, "a", bob.Cards[11] + "#" + bob.Cards[12], "b", 0);
        bob.Wait(4, m => Refused(m, "Bài không chặn được."));

        bob.Send("0", 6);
        bob.Wait(6, m => m["9"].GetInt32() == 2);
        bob.Send("0", 4, "a", "", "b", 1);
        ann.Wait(4, m => m.ContainsKey("f"));
        ann.Play(ann.Cards.ToArray());
        var end = ann.Wait(5);
        Assert.Contains(end["e"].EnumerateArray(), r => r.GetProperty("3").GetInt32() == bob.Uid && r.GetProperty("f").GetInt32() == 1);
        ann.Wait(6, m => m["3"].GetInt32() == bob.Uid);
    }

    [Fact]
    public void LosingBelowTheStakeKicksThePlayerBackToTheRooms()
    {
        using TableClient ann = new TableClient();
        Harness.LogIn();
        Commands.Run("send QuickPlayGame true x 8 " + (Harness.Settings.StartMoney - 1));
        Harness.RunUntilScene("PlayTienlenScene");
        Harness.RunUntil(() => GlobalData.matchManager.ListPlayer.Count == 3);
        ann.Join(GlobalData.matchManager.Match_id);
        ann.Send("0", 61);
        Harness.RunUntil(() => GlobalData.matchManager.ListPlayer.Count == 4 && GlobalData.matchManager.GetPlayerByUid(ann.Uid).Ready);
        Commands.Run("click BtnStart");
        ann.Wait(3);
        Harness.RunUntil(() => GlobalData.matchManager.curTurnId == BaseGameController.myPlayer.Uid);
        Commands.Run("call PlayTienLenController.BoLuotAction");
        Harness.RunUntil(() => Harness.Shows("Bạn không được bỏ lượt."));
        GameObject low = GlobalData.matchManager.GetPlayerByUid(BaseGameController.myPlayer.Uid).PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>().ListCard[0];
        Host.Click(low);
        Commands.Run("click BtnDanh");
        ann.Wait(4, m => m["b"].GetInt32() == ann.Uid);
        ann.Play(ann.Cards.Last());
        Harness.RunUntil(() => GlobalData.matchManager.curTurnId == BaseGameController.myPlayer.Uid);
        Commands.Run("click BtnBoLuot");
        ann.Wait(4, m => m["b"].GetInt32() == ann.Uid && m.ContainsKey("f"));
        ann.Play(ann.Cards.ToArray());
        Harness.RunUntilScene("RoomScene");
        Harness.RunUntil(() => Harness.Shows("Bạn đã bị kick ra khỏi bàn."));
    }
}
