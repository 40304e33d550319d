using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Xunit;

public class OtherGamesRuleTests
{
    static IDictionary Pot(int id, long total, long mine)
    {
        return new Dictionary<string, object> { { "7", id }, { "6", total }, { "5", mine } };
    }

    [Fact]
    public void MoneyAndTimeFormats()
    {
        CultureInfo saved = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = MPHelper.usCul;
        try
        {
            Assert.Equal("99,999", MPHelper.FormatMoney(99999));
            Assert.Equal("123K", MPHelper.FormatMoney(123456));
            Assert.Equal("1.2M", MPHelper.FormatMoney(1200000));
            Assert.Equal("-5,000,000", MPHelper.FormatMoney(-5000000));
            Assert.Equal("9,999", MPHelper.FormatPotBet(9999));
            Assert.Equal("12K", MPHelper.FormatPotBet(12300));
            Assert.Equal("3M", MPHelper.FormatPotBet(3000000));
            Assert.Equal("1,234,567", MPHelper.FormatGameMoney(1234567));
            Assert.Equal("+0", MPHelper.FormatMoney2(0));
            Assert.Equal("+1,500", MPHelper.FormatMoney2(1500));
            Assert.Equal("-1,235", MPHelper.FormatMoney2(-1234.6));
            Assert.Equal("0:00", MPHelper.ForMatTimeCounter(0));
            Assert.Equal("2:05", MPHelper.ForMatTimeCounter(125));
            Assert.Equal("62:05", MPHelper.ForMatTimeCounter(3725));
        }
        finally { CultureInfo.CurrentCulture = saved; }
    }

    [Fact]
    public void TableTitleEmojiAndAvatarUrl()
    {
        Assert.Equal("TLMN - A1 - 3", MPHelper.getMatchDetailText(8, 3, "A1", 100));
        Assert.Equal("Phỏm-A1", MPHelper.getMatchDetailText(4, 0, "A1", 100));
        Assert.Equal("Xóc Đĩa - 9 - 1", MPHelper.getMatchDetailText(17, 1, "9", 100));
        Assert.True(MPHelper.checkEmojiChat("[emoticon5]"));
        Assert.True(MPHelper.checkEmojiChat("[emoticon24]"));
        foreach (string msg in new[] { "[emoticon25]", "[emoticon0]", "hi [emoticon5]", "[emoticon1][emoticon2]", "[EMOTICON5]", "[emoticonx]", "hello" })
            Assert.False(MPHelper.checkEmojiChat(msg), msg);
        BaseGameController.appConfig = new AppConfig { gameConFig = new GameConfigModel { UrlAvatar = "http://avatar.example/" } };
        Assert.Equal("http://avatar.example/12.jpg", MPHelper.GetAvatarUrl("12"));
        Assert.Equal("https://graph.facebook.com/1234567/picture?type=small", MPHelper.GetAvatarUrl("1234567"));
    }

    [Fact]
    public void XocDiaPotsParseSyncAndReset()
    {
        XocDiaComponent xd = new XocDiaComponent();
        xd.pasterDataMatch(new Dictionary<string, object> { { "m", 7 }, { "n", 2 }, { "o", new List<object> { Pot(1, 500, 100), Pot(2, 300, 0), Pot(1, 800, 200) } } });
        Assert.Equal(7, xd.DealerId);
        Assert.Equal(2, xd.MatchStatus);
        Assert.Equal(2, xd.ListPot.Count);
        Assert.Equal(800, xd.ListPot[1].PotTotalBet);
        Assert.Equal(200, xd.ListPot[1].PotPlayerBet);
        xd.pasterDataSyncBetMoney(new Dictionary<string, object> { { "b", new List<object> { Pot(9, 50, 5) } } });
        Assert.Equal(7, xd.DealerId);
        Assert.Equal(new[] { 9 }, xd.ListPot.Keys);
        xd.Initcommon();
        Assert.Equal(0, xd.DealerId);
        Assert.Equal(1, xd.MatchStatus);
        Assert.Equal(7, xd.ListPot.Count);
        Assert.Equal(0, xd.ListPot[3].PotTotalBet);
        Assert.Equal(50, xd.ListPot[9].PotTotalBet);
        Assert.Throws<NullReferenceException>(() => xd.pasterDataMatch(new Dictionary<string, object> { { "m", 1 }, { "n", 1 } }));
    }

    [Fact]
    public void PokerTableParseAndCommunityCards()
    {
        PokerComponent poker = new PokerComponent();
        Dictionary<string, object> join = new Dictionary<string, object> { { "z", 5 }, { "y", 6 }, { "x", 7 }, { "k", 100 }, { "l", 5000 }, { "q", 300 }, { "w", "12#25" } };
        poker.pasterDataMatch(join);
        Assert.Equal(new long[] { 5, 6, 7, 100, 5000, 300 }, new[] { poker.DealerId, poker.SBId, poker.BBId, poker.MinOnBet, poker.MaxOnBet, poker.TotalBet });
        Assert.Equal("12#25#3", poker.addCard("3"));
        Assert.Equal("12#25#3#40#41", poker.addCard("#40#41"));
        poker.reset();
        Assert.Equal("", poker.GeneralCard);
        Assert.Equal(0, poker.DealerId + poker.BBId + poker.TotalBet);
        join.Remove("w");
        Assert.Throws<NullReferenceException>(() => poker.pasterDataMatch(join));
    }
}
