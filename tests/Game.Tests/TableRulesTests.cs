using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the card tables rest on: seat order, play sounds, the turn and end messages, a kick.</summary>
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
        turn.PasterdataMatchTurn(Dict("a", 5L, "b", 6L, "c", "3#16", "d", 11L, "e", 1L, "f", 1L, "g", new List<object> { Dict("3", 5L, "r", 2L) },
            "i", 1L, "j", 6L, "k", 5L, "6", 300L, "o", 1L));
        Assert.Equal((0, 5, 6, "3#16", 11, 5, 2, 6, 5, 300L), (turn.action, turn.currID, turn.nextId, turn.cards, turn.nextNumbCard,
            turn.toiList.Single().uid, turn.toiList.Single().rank, turn.fighterID, turn.beFightedId, turn.money));
        Assert.True(turn.isGiveUp && turn.isNewRound && turn.isFight && turn.samAlert && !turn.callSam && !turn.samNonCall);
        turn = new TienLenTurnModel();
        turn.PasterdataMatchTurn(Dict("1", 1L, "c", "7#8", "n", 1L, "m", 1L));
        Assert.Equal((1, "7#8", 0, 0), (turn.action, turn.cards, turn.nextId, turn.toiList.Count));
        Assert.True(turn.samNonCall && turn.samAllNonCall && !turn.isGiveUp);

        TienLenMatchEndModel end = new TienLenMatchEndModel();
        end.PasterdataMatchEnd(Dict("a", 5L, "e", new List<object> { Dict("3", 5L, "5", 1300L, "6", 300L, "r", 1L),
            Dict("3", 6L, "f", 1L, "5", 700L, "6", -300L, "h", "4#9", "2", "Còn 2 lá") }));
        Assert.Equal((5L, 0, "", -1), (end.uidWin, end.uidTurn, end.lastCards, end.perfectType));
        EndResultModel won = end.ListPlayerResult[0], lost = end.ListPlayerResult[1];
        Assert.Equal((6L, true, 700L, -300L, "4#9", "Còn 2 lá", 0), (lost.uid, lost.outGame, lost.cash, lost.money, lost.cards, lost.note, lost.rank));
        Assert.Equal(("", "", false, 1), (won.cards, won.note, won.outGame, won.rank));
    }

    [Fact]
    public void LosingBelowTheStakeKicksThePlayerBackToTheRooms()
    {
        using TableClient ann = new TableClient();
        TablesTests.HandWith(ann, Harness.Settings.StartMoney - 1);
        Commands.Run("call PlayTienLenController.BoLuotAction");
        Harness.RunUntil(() => Harness.Shows("Bạn không được bỏ lượt."));
        TablesTests.Select(TablesTests.Cards(TablesTests.Me)[0]);
        Commands.Run("click BtnDanh");
        ann.Wait(4, m => m["b"].GetInt32() == ann.Uid);
        ann.Play(ann.Cards.Last());
        Harness.RunUntil(() => TablesTests.Table.curTurnId == TablesTests.Me.Uid);
        Commands.Run("click BtnBoLuot");
        ann.Wait(4, m => m["b"].GetInt32() == ann.Uid && m.ContainsKey("f"));
        ann.Play(ann.Cards.ToArray());
        // The end is shown first; the kick comes after it.
        Harness.RunUntil(() => !TablesTests.Table.IsPlaying, 30, "the end");
        Harness.RunFor(1);
        Assert.Equal("PlayTienlenScene", Host.ActiveScene);
        Harness.RunUntil(() => Host.ActiveScene == "RoomScene", 600, "the kick");
        Harness.RunUntil(() => Harness.Shows("Bạn đã bị kick ra khỏi bàn."));
    }
}
