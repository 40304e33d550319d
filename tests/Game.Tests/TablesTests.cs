/*
 * Plays whole card-table sessions through the player's scenes against the test server, with a
 * TableClient as a second player, ann. The helpers read the live table from
 * GlobalData.matchManager and each seat's hand from its UI components. MyTable, AnnsTable and
 * HandWith build on one another: log in and quick-play, possibly into ann's own table, then have
 * ann join, get ready and receive a deal. Tests alternate Commands on this player's buttons with
 * ann's sends and waits, and poll table state with Harness.RunUntil. NewStake gives each test a
 * distinct stake, so quick play lands each test on its own table.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Card tables: joining, the seats, Tiến Lên and Sâm hands, quitting and chat, through the player's scenes.</summary>
public class TablesTests
{
    /// <summary>
    /// A counter shared by all tests. Interlocked keeps concurrent callers from getting the same
    /// stake, and the first value handed out is 1001.
    /// </summary>
    static int stakes = 1000;

    public static long NewStake() { return Interlocked.Increment(ref stakes); }

    /// <summary>
    /// Both properties are re-read on every access, so they follow the manager as scenes change. Me
    /// is null while this player isn't seated, since GetPlayerByUid returns null for an absent uid.
    /// </summary>
    internal static MatchManager Table { get { return GlobalData.matchManager; } }
    internal static UserModel Me { get { return Table.GetPlayerByUid(BaseGameController.myPlayer.Uid); } }
    /// <summary>
    /// Goes through the seat's PlayerUI, so it fails while PlayerUI is null; waits check
    /// Me.PlayerUI before reading cards for that reason.
    /// </summary>
    static OnhandCardController Hand(UserModel p) { return p.PlayerUI.GetComponent<IngamePlayerController>().OnHandCardView.GetComponent<OnhandCardController>(); }
    /// <summary>
    /// Counts the cards lying in the centre pile; the tests read 0 as a cleared round.
    /// </summary>
    static int CentreCards() { return Host.FindActive("CenterPlayingCard").transform.childCount; }
    /// <summary>
    /// Only texts active in the hierarchy count, so hidden labels from earlier states don't match.
    /// </summary>
    static bool SeatShows(UserModel p, string text) { return p.PlayerUI.GetComponentsInChildren<Text>().Any(t => t.gameObject.activeInHierarchy && t.text == text); }
    /// <summary>
    /// Another player's cards read -1 while hidden, as the deal test asserts.
    /// </summary>
    internal static int[] Cards(UserModel p) { return Hand(p).ListCard.Select(c => c.GetComponent<CardController>()._cardValue).ToArray(); }

    internal static void Select(params int[] cards)
    {
        // Clicks each of this player's cards whose value is listed. A value repeated in the
        // arguments still clicks its card only once, and an unknown value clicks nothing.
        foreach (GameObject card in Hand(Me).ListCard.Where(c => cards.Contains(c.GetComponent<CardController>()._cardValue))) Host.Click(card);
    }

    /// <summary>Logs in and quick-plays game at stake: a table of its own (58), or `other`'s when it made one there.</summary>
    internal static void MyTable(int game, string scene, long stake, int players = 3)
    {
        Harness.LogIn();
        OnhandCardController.IsChiaBai = false;
        Commands.Run("send QuickPlayGame true x " + game + " " + stake);
        Harness.RunUntilScene(scene);
        // players defaults to 3, the count on a table this player opens. It is 4 when this player
        // joins ann's table, because ann is also seated.
        Harness.RunUntil(() => Table.ListPlayer.Count == players && Me.PlayerUI != null, 30, "seated");
    }

    /// <summary>A table ann made, which this player joins by quick play at its stake.</summary>
    static TableClient AnnsTable()
    {
        TableClient ann = new TableClient();
        // ann opens its table first at a new stake, so the quick play that follows joins that
        // table.
        long stake = NewStake();
        ann.OwnTable(8, stake);
        MyTable(8, "PlayTienlenScene", stake, 4);
        return ann;
    }

    /// <summary>My table, which `ann` joins, then the hand starts.</summary>
    internal static void HandWith(TableClient ann, long stake)
    {
        MyTable(8, "PlayTienlenScene", stake);
        // ann joins by the table's id rather than by quick play.
        ann.Join(Table.Match_id);
        ann.Send("0", 61);
        // Start is clicked only once the fourth seat is filled and ann shows as Ready.
        Harness.RunUntil(() => Table.ListPlayer.Count == 4 && Table.GetPlayerByUid(ann.Uid).Ready);
        Commands.Run("click BtnStart");
        // ann blocks until it receives a 3 message; then this player waits for its 13 cards.
        ann.Wait(3);
        Harness.RunUntil(() => Cards(Me).Length == 13, 30, "deal");
    }

    [Fact]
    public void JoinSeatsEveryoneWithThisPlayerOnSeatZero()
    {
        using TableClient ann = AnnsTable();
        PlayTienLenController scene = Host.FindActive("PlayTienlenScene").GetComponent<PlayTienLenController>();
        // The scene's first seat slot is this player's, and four distinct seat objects mean no two
        // players share a UI.
        Assert.Same(scene.ListPlayerUI[0], Me.PlayerUI);
        Assert.Equal(4, Table.ListPlayer.Select(p => p.PlayerUI).Distinct().Count());
        Assert.True(Harness.Shows(ann.Name) && Harness.Shows(BaseGameController.myPlayer.UserName) && Harness.Shows("Chủ bàn"));
        // ann must receive a 60 message naming this player's uid in "3".
        ann.Wait(60, m => m["3"].GetInt32() == Me.Uid);

        // Joining Sâm table 1201 by id switches scene, and ann then receives a 6 message naming
        // this player.
        Commands.Run("send JoinGame false 1201 12");
        Harness.RunUntilScene("SamLocScene");
        Harness.RunUntil(() => Table.GameId == 12 && Me.PlayerUI != null && Harness.Shows("Sâm-1201"));
        ann.Wait(6, m => m["3"].GetInt32() == Me.Uid);

        // An unknown table id leaves this player in the current scene, with a notice.
        Commands.Run("send JoinGame false 4242 12");
        Harness.RunUntil(() => Harness.Shows("Bàn chơi không tồn tại."));
        Assert.Equal("SamLocScene", Host.ActiveScene);
    }

    [Fact]
    public void TienLenHandPlaysPassesRestartsRoundsAndEnds()
    {
        long stake = NewStake();
        using TableClient ann = new TableClient();
        HandWith(ann, stake);
        // Every other seat holds 13 hidden cards of -1 each.
        Assert.All(Table.ListPlayer.Where(p => p != Me), p => Assert.Equal(Enumerable.Repeat(-1, 13), Cards(p)));
        long balance = BaseGameController.myPlayer.Money;

        Select(Cards(Me)[0]);
        Commands.Run("click BtnDanh");
        // After this play the turn is ann's, one card lies in the centre and the hand is down to
        // 12.
        Harness.RunUntil(() => Table.curTurnId == ann.Uid && CentreCards() == 1 && Cards(Me).Length == 12);
        ann.Play(ann.Cards.Last());
        Harness.RunUntil(() => Table.curTurnId == Me.Uid);
        Commands.Run("click BtnBoLuot");
        // This player's pass hands ann the lead with the centre cleared, and the "Bỏ Lượt" label
        // is gone.
        Harness.RunUntil(() => Table.curTurnId == ann.Uid && CentreCards() == 0, 30, "new round");
        Assert.False(Harness.Shows("Bỏ Lượt"));

        ann.Play(ann.Cards[0]);
        Harness.RunUntil(() => Table.curTurnId == Me.Uid);
        Select(Cards(Me).Last());
        Commands.Run("click BtnDanh");
        Harness.RunUntil(() => Table.curTurnId == ann.Uid);
        // A pass reported for a player no longer seated shows on no seat; the turn goes on.
        LobbyTests.Push("{\"0\":4,\"9\":1,\"8\":\"" + Table.Match_id + "\",\"a\":999999,\"b\":" + ann.Uid + ",\"e\":1}");
        Harness.RunFor(0.2f);
        // ann's send with an empty "a" brings the turn back to this player with the centre
        // cleared.
        ann.Send("0", 4, "a", "", "b", 1);
        Harness.RunUntil(() => Table.curTurnId == Me.Uid && CentreCards() == 0);
        // Playing every card left ends the hand: this seat shows Thắng and each other seat shows
        // Thua.
        Select(Cards(Me));
        Commands.Run("click BtnDanh");
        Harness.RunUntil(() => !Table.IsPlaying && SeatShows(Me, "Thắng"), 30, "end");
        Assert.All(Table.ListPlayer.Where(p => p != Me), p => Assert.True(SeatShows(p, "Thua")));
        // The win takes one stake from each of the three others. With a stake of 1005, the balance
        // grows by 3015.
        Assert.Equal(balance + 3 * stake, BaseGameController.myPlayer.Money);
        Assert.True(SeatShows(Me, MPHelper.FormatMoney2(3 * stake)) && SeatShows(Me, MPHelper.FormatMoney(balance + 3 * stake)));
        // At the end ann's cards are shown face up on her seat and match what her TableClient
        // holds.
        Assert.Equal(ann.Cards, Cards(Table.GetPlayerByUid(ann.Uid)));
        Assert.NotNull(Host.FindActive("BtnStart"));
        // Five seconds after the end, the centre and this player's hand have both been cleared.
        Harness.RunFor(5);
        Assert.Equal(0, CentreCards() + Cards(Me).Length);
    }

    [Fact]
    public void SamHandDeclareWindowAlertAndEnd()
    {
        long stake = NewStake();
        MyTable(12, "SamLocScene", stake);
        // Shortens the server's declare window so the test doesn't wait it out; the label still
        // reads 0:20. The setting is restored just after.
        Harness.Server.SamDeclareSeconds = 3;
        Commands.Run("click BtnStart");
        Harness.RunUntil(() => Cards(Me).Length == 10 && Harness.Shows("Chờ người chơi báo sâm.") && Harness.Shows("0:20"));
        Harness.Server.SamDeclareSeconds = 20;
        // No play button is shown while the declare window is open.
        Assert.Null(Host.FindActive("BtnDanh"));
        Harness.RunUntil(() => Table.ListPlayer.Where(p => p != Me).All(p => SeatShows(p, "Hủy sâm")), 30, "bots cancel");
        // No answer: when the window's time is up this player has cancelled, and play starts.
        Harness.RunUntil(() => Host.FindActive("BtnDanh") != null && Host.FindActive("BtnDanh").GetComponent<Button>().interactable && SeatShows(Me, "Hủy sâm"), 600, "play starts");
        Assert.Null(Host.FindActive("BtnHuySam"));
        // The same push for uid 999999 as in the Tiến Lên test, here during this player's own
        // turn; play goes on.
        LobbyTests.Push("{\"0\":4,\"9\":1,\"8\":\"" + Table.Match_id + "\",\"a\":999999,\"b\":" + Me.Uid + ",\"e\":1}");
        Harness.RunFor(0.2f);

        // Playing nine of ten cards leaves one, which shows Báo on this seat and gives the lead
        // back with the centre cleared.
        Select(Cards(Me).Take(9).ToArray());
        Commands.Run("click BtnDanh");
        Harness.RunUntil(() => SeatShows(Me, "Báo") && Table.curTurnId == Me.Uid && CentreCards() == 0, 30, "alert");
        Select(Cards(Me));
        Commands.Run("click BtnDanh");
        // A Sâm win here pays two stakes, shown on this seat as the gain.
        Harness.RunUntil(() => !Table.IsPlaying && SeatShows(Me, MPHelper.FormatMoney2(2 * stake)), 30, "end");

        Harness.RunUntil(() => Host.FindActive("BtnStart") != null, 30, "start shown");
        // A second hand tests declaring: BtnBaoSam announces it by this player's name and gives
        // this player the turn.
        Commands.Run("click BtnStart");
        Harness.RunUntil(() => Table.IsPlaying && Cards(Me).Length == 10 && Host.FindActive("BtnBaoSam") != null);
        Commands.Run("click BtnBaoSam");
        Harness.RunUntil(() => Harness.Shows("Người chơi " + Me.UserName + " đã báo sâm") && Table.curTurnId == Me.Uid);
    }

    [Fact]
    public void LogInAgainDuringAHandRejoinsItsTable()
    {
        using TableClient ann = new TableClient();
        ann.OwnTable(8, NewStake());
        ann.Send("0", 62);
        ann.Wait(3);
        // The client logs in under ann's name while ann's TableClient is in a hand, so it lands
        // back in that table and hand.
        Harness.Start();
        OnhandCardController.IsChiaBai = false;
        Harness.RunUntilScene("LoginScene");
        Commands.Run("send loginData " + ann.Name + " pw");
        ann.Wait(99);
        Harness.RunUntilScene("PlayTienlenScene");
        Harness.RunUntil(() => Table.IsPlaying && Me != null && Me.PlayerUI != null && Cards(Me).Length == 13, 30, "the hand");
        // Compared in sorted order, the client's hand equals ann's cards.
        Assert.Equal(ann.Cards.OrderBy(c => c), Cards(Me).OrderBy(c => c));
        // The turn is still ann's uid, which is now this player's own.
        Assert.Equal(ann.Uid, Table.curTurnId);
    }

    [Fact]
    public void APlayerWhoJoinsAnotherTableDuringAHandIsInItsEndThenHerSeatEmpties()
    {
        using TableClient ann = new TableClient();
        long stake = NewStake();
        HandWith(ann, stake);
        GameObject annSeat = Table.GetPlayerByUid(ann.Uid).PlayerUI;
        long money = BaseGameController.myPlayer.Money;
        // ann opening a Sâm table takes her away mid-hand, but she stays on this table until the
        // hand ends.
        ann.OwnTable(12, NewStake());
        // Her seat plays as a bot does and passes, so this player leads each round and plays the hand out.
        for (int left = 13; left > 0; left--)
        {
            // Each pass waits for the hand to shrink to the count left, so one play is never
            // clicked twice.
            Harness.RunUntil(() => Table.curTurnId == Me.Uid && Cards(Me).Length == left, 30, "my turn");
            Select(Cards(Me)[0]);
            Commands.Run("click BtnDanh");
        }
        Harness.RunUntil(() => !Table.IsPlaying, 30, "the end");
        // Her absence still costs her: this player's balance grows by three stakes, the same as a
        // normal win.
        Assert.Equal(money + 3 * stake, BaseGameController.myPlayer.Money);
        // Her seat empties only after the end, and the wait allows up to 600 for it.
        Harness.RunUntil(() => Table.GetPlayerByUid(ann.Uid) == null && !annSeat.GetComponent<IngamePlayerController>().UserUI.activeSelf, 600, "her seat emptied");
    }

    [Fact]
    public void BackAtTheTableLeftDuringAHandTheSeatStaysAfterIt()
    {
        using TableClient ann = new TableClient();
        HandWith(ann, NewStake());
        string table = Table.Match_id;
        // This player leaves mid-hand by quick-playing a Sâm table at a new stake, then returns by
        // the old table's id.
        Commands.Run("send QuickPlayGame true x 12 " + NewStake());
        Harness.RunUntilScene("SamLocScene");
        Commands.Run("send JoinGame false " + table + " 8");
        Harness.RunUntilScene("PlayTienlenScene");
        // Away, the seat led its lowest card as a bot does; it is back with the rest.
        Harness.RunUntil(() => Table.IsPlaying && Me != null && Me.PlayerUI != null && Cards(Me).Length == 12, 30, "the hand");
        ann.Wait(4, m => m.ContainsKey("b") && m["b"].GetInt32() == ann.Uid);
        ann.Play(ann.Cards.Last());
        Harness.RunUntil(() => Table.curTurnId == Me.Uid, 30, "my turn");
        Commands.Run("click BtnBoLuot");
        ann.Wait(4, m => m["b"].GetInt32() == ann.Uid && m.ContainsKey("f"));
        ann.Play(ann.Cards.ToArray());
        Harness.RunUntil(() => !Table.IsPlaying, 30, "the end");
        // Six seconds after the end, this player is still seated in the same scene, unlike in the
        // kick test.
        Harness.RunFor(6);
        Assert.Equal("PlayTienlenScene", Host.ActiveScene);
        Assert.NotNull(Me);
    }

    [Fact]
    public void QuitLeavesToTheRoomAndAnotherPlayerLeavingFreesTheSeat()
    {
        using TableClient ann = AnnsTable();
        GameObject annSeat = Table.GetPlayerByUid(ann.Uid).PlayerUI;
        // After ann's 6, three players remain, her seat's UI is hidden and her name no longer
        // shows.
        ann.Send("0", 6);
        Harness.RunUntil(() => Table.ListPlayer.Count == 3 && !annSeat.GetComponent<IngamePlayerController>().UserUI.activeSelf);
        Assert.False(Harness.Shows(ann.Name));

        // BackAction asks for confirmation, btn1 confirms it, and leaving this way doesn't set
        // kickOut.
        Commands.Run("call PlayTienLenController.BackAction");
        Harness.RunUntil(() => Harness.Shows("Bạn có muốn thoát game không?"));
        Commands.Run("click btn1");
        Harness.RunUntilScene("RoomScene");
        Assert.False(BaseGameController.appConfig.kickOut);
    }

    [Fact]
    public void ChatShowsOnTheSendersSeat()
    {
        using TableClient ann = AnnsTable();
        UserModel annModel = Table.GetPlayerByUid(ann.Uid);
        // Chat text arrives in "2". A bracketed name shows as that sprite on the sender's seat
        // instead of as text.
        ann.Send("0", 70, "2", "xin chào");
        Harness.RunUntil(() => SeatShows(annModel, "xin chào"));
        ann.Send("0", 70, "2", "[emoticon5]");
        Harness.RunUntil(() => annModel.PlayerUI.GetComponentsInChildren<Image>().Any(i => i.gameObject.activeInHierarchy && i.sprite != null && i.sprite.name == "emoticon5"));
        Assert.False(SeatShows(annModel, "[emoticon5]"));
        Commands.Run("type InputChat chơi thôi");
        Commands.Run("click BtnChat");
        Harness.RunUntil(() => SeatShows(Me, "chơi thôi"));
        // The typed chat reaches ann as a 70 message from this player's uid, with the text in "2".
        Assert.Equal("chơi thôi", ann.Wait(70, m => m["3"].GetInt32() == Me.Uid)["2"].GetString());
    }

    [Fact]
    public void RoomCellShowsSeatIconsUpToSixElseACount()
    {
        Harness.Reset();
        RoomCellController cell = new GameObject("cell").AddComponent<RoomCellController>();
        // The three seat sprites are private fields, so reflection fills them from Resources and
        // the icons can be compared by name.
        foreach (string field in new[] { "ImgPlayerPlaying", "ImgPlayerNormal", "ImgPlayerEmty" })
            typeof(RoomCellController).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(cell, Resources.Load<Sprite>(field));
        cell.LoadDataMatch(new RoomModel { MatchID = 801, MinBet = 5000, Capacity = 4, NumberPlayer = 3, IsPlaying = true });
        // The second load on the same cell sets what the icons show: two Normal and two Emty for 2
        // of 4 seats.
        cell.LoadDataMatch(new RoomModel { MatchID = 801, MinBet = 5000, Capacity = 4, NumberPlayer = 2, IsPlaying = false });
        Host.Frame();
        Assert.Equal(new[] { "ImgPlayerNormal", "ImgPlayerNormal", "ImgPlayerEmty", "ImgPlayerEmty" },
            cell.PlayerImage.transform.Cast<Transform>().Select(t => t.GetComponent<Image>().sprite.name));
        Assert.Equal("Bàn 801", cell.LblMatchID.text);
        Assert.Equal("5,000", cell.LblMinBet.text);
        // A capacity of 9 is over six, so the icon row hides and the cell shows a 3/9 count with
        // the slider at 1/3.
        cell.LoadDataMatch(new RoomModel { MatchID = 9, MinBet = 100, Capacity = 9, NumberPlayer = 3, IsPlaying = true });
        Assert.False(cell.PlayerImage.activeSelf);
        Assert.Equal("3/9", cell.NumbPlayer.text);
        Assert.Equal(1f / 3f, cell.SliderPlayer.value, 3);
    }
}
