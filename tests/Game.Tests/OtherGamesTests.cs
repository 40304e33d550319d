using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OtherGamesTests
{
    [Fact]
    public void WheelSpinPaysItsPrizeOnce()
    {
        Harness.LogIn();
        Harness.RunFor(1);
        Commands.Run("call HomeController.OutGameAction 8");
        Harness.RunUntilScene("LuckySpinScene");
        long before = BaseGameController.myPlayer.Money;
        Commands.Run("call LuckySpinController.startSpin");
        Harness.RunUntil(() => BaseGameController.myPlayer.Money > before, 10f, "reward");
        long prize = BaseGameController.myPlayer.Money - before;
        Assert.Contains(prize, Host.FindActive("BG").GetComponent<LuckySpinController>().Prizes);
        Assert.True(Harness.Shows("Chúc mừng bạn nhận được " + MPHelper.FormatGameMoney(prize) + " Chip."));
        Commands.Run("call LuckySpinController.startSpin");
        Harness.RunUntil(() => Harness.Shows("Bạn đã hết lượt quay."), 10f, "no spins left");
        Assert.Equal(before + prize, BaseGameController.myPlayer.Money);
    }

    [Fact]
    public void CloneCheckQuitsUnlessDebug()
    {
        Type check = typeof(MPHelper).Assembly.GetType("CheckCloneHandler");
        foreach (bool debug in new[] { true, false })
        {
            Harness.Reset();
            MPHelper.isDebug = debug;
            try
            {
                new GameObject("app").AddComponent(check);
                Host.Frame();
            }
            finally { MPHelper.isDebug = false; }
            Assert.Equal(!debug, Host.QuitRequested);
        }
    }

    static UserModel Seat(int uid, long money)
    {
        GameObject seat = new GameObject("seat" + uid);
        seat.AddComponent<PlayerController>();
        return new UserModel { Uid = uid, Money = money, PlayerUI = seat };
    }

    [Fact]
    public void PotTakesBetsRefundsDoublesSettlesAndSells()
    {
        Harness.Reset();
        BaseGameController.appConfig = new AppConfig { gameID = 17 };
        UserModel me = BaseGameController.myPlayer = Seat(1, 1000), other = Seat(2, 1000);
        GameObject table = new GameObject("table"), dealer = new GameObject("dealer");
        dealer.transform.position = new Vector3(0, 300, 0);
        PotBetController pot = new GameObject("pot").AddComponent<PotBetController>();
        pot.transform.SetParent(table.transform);
        pot.PotId = 1;
        pot.BetArea.GetComponent<RectTransform>().sizeDelta = new Vector2(228, 128);
        void Bet(UserModel who, long money)
        {
            GameObject chip = new GameObject("chip");
            chip.transform.SetParent(table.transform);
            ChipMoveController move = chip.AddComponent<ChipMoveController>();
            move.moveChipFromPointToPoint(new Vector3(-300, -200, 0), pot.GetRandomChipPos(), who.Uid);
            move.Money = money;
            pot.ListChips.Add(chip);
            pot.UpdateBetMoney(money, who == me ? money : 0);
        }
        Bet(me, 100);
        Bet(other, 500);
        Bet(me, 100);
        Harness.RunFor(0.6f);
        Assert.Equal(new[] { "200", "700" }, new[] { pot.Playermoney.text, pot.TotalMoney.text });
        Vector3 spot = pot.ListChips[0].transform.localPosition;
        Assert.True(Math.Abs(spot.x) <= 100 && Math.Abs(spot.y) <= 50);

        pot.userDoubleBet(me);
        Assert.Equal(800, me.Money);
        Assert.Equal("800", me.PlayerUI.GetComponent<PlayerController>().Money.text);
        Assert.Equal(new[] { "400", "900" }, new[] { pot.Playermoney.text, pot.TotalMoney.text });
        Assert.Equal(4, pot.ListChips.Count);
        pot.userCancelBet(other);
        Assert.Equal(1500, other.Money);
        Assert.Equal(new[] { "400", "400" }, new[] { pot.Playermoney.text, pot.TotalMoney.text });
        Assert.Equal(3, pot.ListChips.Count);
        pot.SyncMoney(700, 0);
        Assert.Equal(new[] { "0", "700" }, new[] { pot.Playermoney.text, pot.TotalMoney.text });

        GameObject[] chips = pot.ListChips.ToArray();
        pot.showResultMatch(false, dealer);
        Assert.Empty(pot.ListChips);
        Harness.RunFor(1.1f);
        Assert.All(chips, c => Assert.False(c));
        Bet(other, 500);
        pot.showResultMatch(true, dealer);
        Assert.True(pot.ImageResult.activeSelf);
        Harness.RunFor(2.1f);
        Assert.Empty(pot.ListChips);
        Assert.Equal("0", pot.TotalMoney.text);
        Bet(me, 100);
        pot.resetUI();
        Harness.RunFor(0.1f);
        Assert.False(pot.ImageResult.activeSelf);
        Assert.Equal(1, table.transform.childCount);

        int sold = Harness.Server.Received(79);
        pot.ActionSellPot();
        pot.MatchId = "17001";
        pot.ActionSellPot();
        Harness.RunUntil(() => Harness.Server.Received(79) > sold, 5f, "sell request");
        Assert.Equal(sold + 1, Harness.Server.Received(79));
        Assert.False(pot.PopupSell.activeSelf);
    }
}
