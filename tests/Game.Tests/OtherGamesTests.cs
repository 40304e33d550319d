/*
 * Exercises game features outside the main card flow: a lucky wheel that pays once and then
 * refuses, a clone check that asks to quit unless MPHelper.isDebug is set, the pot controller's
 * bet, double, cancel, settle, reset and sell steps, joining Poker, BauCua, XocDia and Phom
 * tables, and the Poker and Phom seat views. Each test begins with Harness.LogIn or Harness.Reset.
 * Static state such as BaseGameController.myPlayer and appConfig is set directly before the code
 * under test runs. Timed animations are checked by running the harness for set spans and then
 * reading positions, labels or object lifetimes.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class OtherGamesTests
{
    [Fact]
    public void WheelSpinPaysItsPrizeOnce()
    {
        // Logs in and lets a second pass before out-game action 8 is requested, which the next
        // step expects to land in LuckySpinScene.
        Harness.LogIn();
        Harness.RunFor(1);
        Commands.Run("call HomeController.OutGameAction 8");
        Harness.RunUntilScene("LuckySpinScene");
        // The prize is taken as the rise over this balance, so a spin that paid nothing would
        // never end the wait below.
        long before = BaseGameController.myPlayer.Money;
        Commands.Run("call LuckySpinController.startSpin");
        Harness.RunUntil(() => BaseGameController.myPlayer.Money > before, 10f, "reward");
        long prize = BaseGameController.myPlayer.Money - before;
        // The prize must be one of the values in the Prizes list of the spin controller on the
        // active BG object, and the toast must show it formatted by FormatGameMoney.
        Assert.Contains(prize, Host.FindActive("BG").GetComponent<LuckySpinController>().Prizes);
        Assert.True(Harness.Shows("Chúc mừng bạn nhận được " + MPHelper.FormatGameMoney(prize) + " Chip."));
        // A second spin must be refused with the no-spins-left message and leave the balance at
        // before + prize, so the wheel cannot pay twice.
        Commands.Run("call LuckySpinController.startSpin");
        Harness.RunUntil(() => Harness.Shows("Bạn đã hết lượt quay."), 10f, "no spins left");
        Assert.Equal(before + prize, BaseGameController.myPlayer.Money);
    }

    [Fact]
    public void CloneCheckQuitsUnlessDebug()
    {
        // CheckCloneHandler is looked up by name in MPHelper's assembly and added through
        // AddComponent(Type).
        Type check = typeof(MPHelper).Assembly.GetType("CheckCloneHandler");
        // With isDebug true no quit may be requested; with it false, one frame after the component
        // is added must request a quit.
        foreach (bool debug in new[] { true, false })
        {
            Harness.Reset();
            MPHelper.isDebug = debug;
            // The finally block puts the static isDebug flag back to false even if adding the
            // component or running the frame throws, so later tests start without debug.
            try
            {
                new GameObject("app").AddComponent(check);
                Host.Frame();
            }
            finally { MPHelper.isDebug = false; }
            Assert.Equal(!debug, Host.QuitRequested);
        }
    }

    /// <summary>
    /// Builds a player with 1000 money whose PlayerUI carries a PlayerController, giving pot code a
    /// seat money label to update.
    /// </summary>
    static UserModel Seat(int uid)
    {
        GameObject seat = new GameObject("seat" + uid);
        seat.AddComponent<PlayerController>();
        return new UserModel { Uid = uid, Money = 1000, PlayerUI = seat };
    }

    [Fact]
    public void PotTakesBetsRefundsDoublesSettlesAndSells()
    {
        Harness.Reset();
        // The pot is checked under game id 17, set before the pot component is created.
        BaseGameController.appConfig = new AppConfig { gameID = 17 };
        UserModel me = BaseGameController.myPlayer = Seat(1), other = Seat(2);
        PotBetController pot = new GameObject("pot").AddComponent<PotBetController>();
        pot.PotId = 1;
        // BetArea is 228 by 128 and sits at local (-200, 0), so the chip-spot check further down
        // accepts x from -300 to -100 and y from -50 to 50, which is 14 units inside each edge.
        pot.BetArea.GetComponent<RectTransform>().sizeDelta = new Vector2(228, 128);
        pot.transform.position = new Vector3(100, 50, 0);
        pot.BetArea.transform.localPosition = new Vector3(-200, 0, 0);
        // Returns the local player's own bet text first, then the pot total.
        string[] Shown() => new[] { pot.Playermoney.text, pot.TotalMoney.text };
        // Flies a new chip from (-300, -200) to a random spot in the pot, registers it, and adds
        // the amount to the total; the own-bet share is the amount only when the bettor is the
        // local player.
        GameObject Bet(UserModel who, long money)
        {
            ChipMoveController chip = new GameObject("chip").AddComponent<ChipMoveController>();
            chip.transform.SetParent(pot.transform);
            chip.moveChipFromPointToPoint(new Vector3(-300, -200, 0), pot.GetRandomChipPos(), who.Uid);
            chip.Money = money;
            pot.ListChips.Add(chip.gameObject);
            pot.UpdateBetMoney(money, who == me ? money : 0);
            return chip.gameObject;
        }
        Bet(me, 100);
        GameObject back = Bet(other, 500);
        Bet(me, 100);
        Harness.RunFor(0.6f);
        // Bets of 100, 500 and 100 give an own bet of 100 + 100 = 200 and a total of 700.
        Assert.Equal(new[] { "200", "700" }, Shown());
        Vector3 spot = pot.ListChips[0].transform.localPosition;
        Assert.True(Math.Abs(spot.x + 200) <= 100 && Math.Abs(spot.y) <= 50);
        // Doubling the local 200 adds 200 more: own 400, total 700 + 200 = 900, and the seat label
        // shows 1000 − 200 = 800.
        pot.userDoubleBet(me);
        Assert.Equal(new[] { "400", "900", "800" }, Shown().Append(me.PlayerUI.GetComponent<PlayerController>().Money.text));
        // Cancelling refunds the other player's 500 into their money (1000 + 500 = 1500) and takes
        // it off the total, 900 − 500 = 400.
        pot.userCancelBet(other);
        Assert.Equal(1500, other.Money);
        Assert.Equal(new[] { "400", "400" }, Shown());
        Harness.RunFor(0.45f);
        // The refunded chip travels back out: after 0.45 s its local x is below -250, heading
        // toward the -300 it flew in from.
        Assert.True(back.transform.localPosition.x < -250);
        // The chip objects are copied before settling, so they can still be checked after the
        // pot's own list changes.
        GameObject[] chips = pot.ListChips.ToArray();
        GameObject dealer = new GameObject("dealer");
        dealer.transform.position = new Vector3(0, 300, 0);
        pot.showResultMatch(false, dealer);
        Harness.RunFor(0.9f);
        // Nine tenths of the way to the dealer.
        Assert.All(chips, c => Assert.True(Math.Abs(c.transform.position.x) < 50 && Math.Abs(c.transform.position.y - 300) < 50));
        Harness.RunFor(0.2f);
        Assert.Equal(3, chips.Length);
        // Assert.False on a UnityEngine.Object passes once it is destroyed, so every chip must be
        // gone 1.1 s after a loss, and both labels must read 0.
        Assert.All(chips, c => Assert.False(c));
        Assert.Equal(new[] { "0", "0" }, Shown());
        Bet(other, 500);
        // A win with no dealer object shows ImageResult at once and empties ListChips within 2.1
        // s.
        pot.showResultMatch(true, null);
        Assert.True(pot.ImageResult.activeSelf);
        Harness.RunFor(2.1f);
        Assert.Empty(pot.ListChips);
        Bet(me, 100);
        // resetUI must drop a fresh bet's chip and hide the result image.
        pot.resetUI();
        Assert.Empty(pot.ListChips);
        Assert.False(pot.ImageResult.activeSelf);
        // ActionSellPot is called once before MatchId is set and once after; the sell request
        // count must rise by exactly one, and the sell popup must close.
        int sold = Harness.Server.Received(79);
        pot.ActionSellPot();
        pot.MatchId = "1701";
        pot.ActionSellPot();
        Harness.RunUntil(() => Harness.Server.Received(79) > sold, 60f, "sell");
        Harness.RunFor(0.2f);
        Assert.Equal(sold + 1, Harness.Server.Received(79));
        Assert.False(pot.PopupSell.activeSelf);
    }

    [Fact]
    public void JoinsLoadPokerBauCuaXocDiaAndPhomTables()
    {
        Harness.LogIn();
        Harness.RunFor(1);
        int me = BaseGameController.myPlayer.Uid;
        MatchManager m = null;
        foreach (int game in new[] { 3, 10, 17, 4 })
        {
            // The match id is the game id followed by "01", so game 17 joins "1701" and game 4
            // joins "401".
            Commands.Run("send JoinGame false " + game + "01 " + game);
            // A join only counts once a manager with that id exists and the active scene is the
            // one getNameScenePlay gives for the game.
            Harness.RunUntil(() => (m = GlobalData.matchManager) != null && m.Match_id == game + "01" && Host.ActiveScene == MPHelper.getNameScenePlay(game), 10f, "join " + game);
            Assert.Equal(100, m.MinBet);
            Assert.Equal(3, m.ListPlayer.Count);
            // Exactly one player must be flagged Owner, and that player's uid must equal OwnerID.
            Assert.Equal(1, m.ListPlayer.Count(p => p.Uid == m.OwnerID && p.Owner));
            // The local player sits first only at the Poker (3) and Phom (4) tables.
            Assert.Equal(game == 3 || game == 4, m.ListPlayer[0].Uid == me);
            if (game == 3) Assert.Equal(new long[] { m.OwnerID, 100, 10000 }, new[] { m.pokerComponent.DealerId, m.pokerComponent.MinOnBet, m.pokerComponent.MaxOnBet });
            if (game == 10) Assert.Equal(6, m.BauCuaComponent.ListPot.Count);
            if (game == 17) Assert.Equal(6, m.XocdiaComponent.ListPot.Count);
            // Once the table has started, the wheel is refused.
            Host.Frame();
            Commands.Run("call MinigameComponent.MiniGameAction 5");
            Harness.RunUntil(() => Harness.Shows("Bạn đang chơi game, vui lòng ra màn hình home để sử dụng tính năng này."), 5f, "the wheel refused at " + game);
        }
        // After the loop, m is the Phom table, which has not started a hand and holds no cards.
        Assert.False(m.IsPlaying);
        Assert.Equal("", m.onHandCard);
        // Ready starts the hand; coming back to the table shows this player's Phỏm hand.
        Commands.Run("send ReadyAction 401");
        Harness.RunFor(0.5f);
        Commands.Run("send JoinGame false 401 4");
        // The rejoin must produce a new manager object, so the stale one from before Ready cannot
        // satisfy the wait.
        Harness.RunUntil(() => GlobalData.matchManager != m && Host.ActiveScene == "Phom", 10f, "rejoin");
        m = GlobalData.matchManager;
        Assert.True(m.IsPlaying);
        Assert.Equal(1, m.phomComponent.phomStatus);
        // The local player holds nine cards, 24 stay in the deck, and the owner has the turn.
        Assert.Equal(9, OnhandCardController.ParseCards(m.onHandCard).Length);
        Assert.Equal(24, m.phomComponent.RemainCard);
        Assert.Equal(m.OwnerID, m.curTurnId);
    }

    [Fact]
    public void PokerSeatShowsOneResultImageAndTheActionLabel()
    {
        Harness.Reset();
        PokerPlayerControler seat = new GameObject("seat").AddComponent<PokerPlayerControler>();
        // A positive win shows Win, a zero win shows Hoa, and a fold shows Lose; each case must
        // leave exactly one end-game image, so the previous case's image has to be replaced rather
        // than stacked.
        foreach (var (win, fold, image, money) in new[] { (1500L, false, "Win", "+1,500"), (0L, false, "Hoa", "+0"), (0L, true, "Lose", "+0") })
        {
            seat.EndgamePokerStatus(new PokerEndModel { WinMoney = win, IsFold = fold });
            Host.Frame();
            Assert.Equal(new[] { "ImgEndGame" + image + "(Clone)" }, seat.GetComponentsInChildren<Transform>().Select(t => t.name).Where(n => n.StartsWith("ImgEndGame")));
            Assert.Contains(money, Host.ScreenTexts());
            Assert.False(seat.BetView.activeSelf);
        }
        seat.UpdateBetStatusText(2);
        GameObject label = seat.ImgBetType;
        // Status 4 reuses the label object that status 2 created and changes only its text.
        seat.UpdateBetStatusText(4);
        Assert.Same(label, seat.ImgBetType);
        Assert.Equal("Báo", label.GetComponentInChildren<Text>().text);
        seat.UpdateBetStatusText(9);
        // Unity destroys objects at the end of the frame, so the label can only test as destroyed
        // after a frame has run.
        Host.Frame();
        Assert.False(label);
    }

    [Fact]
    public void PhomSeatLaysOutRowsDragsAHandCardAndResets()
    {
        Harness.Reset();
        PhomPlayerController seat = new GameObject("seat").AddComponent<PhomPlayerController>();
        GameObject card = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Card"));
        card.AddComponent<EventTrigger>();
        card.AddComponent<PhomCardController>();
        PhomPlayCardController played = seat.PhomPlayCardView.GetComponent<PhomPlayCardController>(), eaten = seat.PhomEatCardView.GetComponent<PhomPlayCardController>();
        // Cards arrive as '#'-joined ids; after the layout animation they sit 49 apart, with the
        // last id leftmost: 29 at -90, 15 at -41 and 1 at 8.
        played.ShowPlayCard("1#15#29", card, false);
        eaten.ShowPlayCard("7", card, true);
        GameObject meld = new GameObject("meld");
        meld.transform.SetParent(seat.PhomHaBaiCardView.transform);
        // The meld object is parented under the HaBai view and also registered in its ListPhom,
        // and ResetPhomPlayer must later empty it.
        seat.PhomHaBaiCardView.GetComponent<EndPhomCardController>().ListPhom.Add(meld);
        PhomPlayCardController melds = meld.AddComponent<PhomPlayCardController>();
        // Three meld cards are centred on the given point at -49, 0 and 49.
        melds.SetPhomCardOtherPlayer("3#16#30", card, Vector3.zero);
        Harness.RunFor(0.5f);
        Assert.Equal(new[] { "Card29:-90", "Card15:-41", "Card1:8" }, played.ListCard.OrderBy(c => c.transform.localPosition.x).Select(c => c.name + ":" + Math.Round(c.transform.localPosition.x)));
        Assert.True(eaten.ListCard[0].GetComponent<PhomCardController>().BoderRed.activeSelf);
        Assert.Equal(new[] { -49f, 0f, 49f }, melds.ListCard.Select(c => (float)Math.Round(c.transform.localPosition.x)));
        // A fourth card sent to an existing meld is appended with its yellow border shown.
        melds.SetPhomGuiCardOtherPlayer("42", card, Vector3.zero);
        Assert.True(melds.ListCard[3].GetComponent<PhomCardController>().BoderYellow.activeSelf);

        OnhandCardController hand = seat.OnHandCardView.GetComponent<OnhandCardController>();
        for (int i = 0; i < 3; i++)
        {
            GameObject c = UnityEngine.Object.Instantiate(card);
            c.transform.SetParent(hand.transform);
            c.GetComponent<CardController>().OpenCard((i + 1).ToString());
            hand.ListCard.Add(c);
        }
        hand.SortListCardByIndex();
        Harness.RunFor(0.2f);
        PhomCardController first = hand.ListCard[0].GetComponent<PhomCardController>();
        first.BeginDrag();
        // Dragging the first card 40 units right swaps it with Card2 while the drag is still in
        // progress.
        first.MoveCard(new PointerEventData(EventSystem.current) { position = new Vector2(40, 0), delta = new Vector2(40, 0) });
        Assert.Equal(new[] { "Card2", "Card1", "Card3" }, hand.ListCard.Select(c => c.name));
        first.EndDrag();
        // Once dropped, the hand settles at a 30-unit spacing: 0, 30, 60.
        Harness.RunFor(0.3f);
        Assert.Equal(new[] { 0f, 30f, 60f }, hand.ListCard.Select(c => c.transform.localPosition.x));

        seat.PlayerBocBaiTimer();
        Harness.RunFor(7.5f);
        // Halfway through, after 7.5 s of the draw timer, the progress fill must be between 0.45
        // and 0.55.
        Assert.InRange(seat.CycleProress.GetComponent<Image>().fillAmount, 0.45f, 0.55f);
        hand.listCardEat.Add(hand.ListCard[0]);
        seat.ResetPhomPlayer();
        // A frame is run because destroyed children are only removed at the end of it; the hand,
        // eaten, played and meld containers must all end empty.
        Host.Frame();
        Assert.Empty(hand.ListCard.Concat(hand.listCardEat).Concat(played.ListCard).Concat(eaten.ListCard));
        Assert.Equal(0, hand.transform.childCount + meld.transform.childCount + played.transform.childCount);
    }
}
