/*
 * Checks MatchManager's table rules two ways: directly, after Harness.Reset, for seat order and
 * play sounds, and through a live hand for the kick. The direct tests build the manager themselves
 * and assert on its player list and on Host.PlayedClips. The kick test uses TablesTests' helpers
 * to play a hand against a TableClient, then waits for the scene to change.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the card tables rest on: seat order, play sounds, the turn and end messages, a kick.</summary>
public class TableRulesTests
{
    /// <summary>
    /// Each seat gets a live IngamePlayerController, so code that hides a seat's UI has one to
    /// reach, as the deal-order check does.
    /// </summary>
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
        // With myPlayer at uid 2, input 4,1,2,3 comes out 2,3,4,1, which is the uids sorted and
        // rotated so uid 2 leads; seats are renumbered 0 upward from it.
        table.ReSortPlayer();
        Assert.Equal(new[] { 2, 3, 4, 1 }, table.ListPlayer.Select(p => p.Uid));
        Assert.Equal(new[] { 0, 1, 2, 3 }, table.ListPlayer.Select(p => p.Seat));

        // Keeps uid 4's model, because the deal order below leaves it out and it drops from
        // ListPlayer.
        UserModel left = table.GetPlayerByUid(4);
        // Each entry keys its uid under "7" as a long. The order 3,2,1 is rotated to start at uid
        // 2, giving 2,1,3, and uid 4's seat UI is hidden.
        IList order = new List<object> { Dict("7", 3L), Dict("7", 2L), Dict("7", 1L) };
        table.ResortPlayerWithOrder(order);
        Assert.Equal(new[] { 2, 1, 3 }, table.ListPlayer.Select(p => p.Uid));
        Assert.Equal(new[] { 0, 1, 2 }, table.ListPlayer.Select(p => p.Seat));
        Assert.False(left.PlayerUI.GetComponent<IngamePlayerController>().UserUI.activeSelf);
    }

    /// <summary>
    /// Cards are values joined by '#'. The same six-card string gives BoNay at turn 0 and ChatNay
    /// at turn 2, so the turn argument also selects the clip.
    /// </summary>
    [Theory]
    [InlineData("2", 0, "Heo")]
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
        // With InGameSound off, the second call adds no clip, so the list still holds only the
        // first.
        BaseGameController.appConfig = new AppConfig { InGameSound = false };
        new MatchManager().CheckCardPlaySound(cards, turn);
        Assert.Single(Host.PlayedClips);
    }

    /// <summary>
    /// Reads alternating key and value arguments. Keys must be strings, and an odd count throws on
    /// the missing value.
    /// </summary>
    static Dictionary<string, object> Dict(params object[] pairs)
    {
        Dictionary<string, object> d = new Dictionary<string, object>();
        for (int i = 0; i < pairs.Length; i += 2) d[(string)pairs[i]] = pairs[i + 1];
        return d;
    }

    [Fact]
    public void LosingBelowTheStakeKicksThePlayerBackToTheRooms()
    {
        using TableClient ann = new TableClient();
        // The stake is one below the starting money, so losing any part of the hand leaves this
        // player under it.
        TablesTests.HandWith(ann, Harness.Settings.StartMoney - 1);
        // Passing on the opening lead is refused with a notice, so the player then plays its first
        // card instead.
        Commands.Run("call PlayTienLenController.BoLuotAction");
        Harness.RunUntil(() => Harness.Shows("Bạn không được bỏ lượt."));
        TablesTests.Select(TablesTests.Cards(TablesTests.Me)[0]);
        Commands.Run("click BtnDanh");
        // Waits for a 4 message whose "b" is ann's uid before ann plays.
        ann.Wait(4, m => m["b"].GetInt32() == ann.Uid);
        ann.Play(ann.Cards.Last());
        Harness.RunUntil(() => TablesTests.Table.curTurnId == TablesTests.Me.Uid);
        Commands.Run("click BtnBoLuot");
        // After this player passes, ann waits for its own 4 message carrying "f", then plays every
        // card it has left to end the hand.
        ann.Wait(4, m => m["b"].GetInt32() == ann.Uid && m.ContainsKey("f"));
        ann.Play(ann.Cards.ToArray());
        // The end is shown first; the kick comes after it.
        Harness.RunUntil(() => !TablesTests.Table.IsPlaying, 30, "the end");
        // A second after the end, the table scene still shows; the kick wait then allows up to
        // 600.
        Harness.RunFor(1);
        Assert.Equal("PlayTienlenScene", Host.ActiveScene);
        Harness.RunUntil(() => Host.ActiveScene == "RoomScene", 600, "the kick");
        Harness.RunUntil(() => Harness.Shows("Bạn đã bị kick ra khỏi bàn."));
    }
}
