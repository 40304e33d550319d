/*
 * Runs unit checks of shared helpers and game models directly, without scenes: MPHelper's money,
 * time, title, emoji and avatar rules, and the parsing of Xóc Đĩa pots and poker table data from
 * server dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Xunit;

public class OtherGamesRuleTests
{
    [Fact]
    public void MoneyAndTimeFormats()
    {
        // The formats use the current culture, so it is set to MPHelper.usCul and restored in
        // finally.
        CultureInfo saved = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = MPHelper.usCul;
        try
        {
            // FormatMoney keeps full digits at 99,999 and shortens 123,456 to 123K, while
            // FormatPotBet already shortens 12,300 to 12K; -5,000,000 stays in full.
            Assert.Equal(new[] { "99,999", "123K", "1.2M", "-5,000,000" }, Array.ConvertAll(new[] { 99999, 123456, 1200000, -5000000 }, n => MPHelper.FormatMoney(n)));
            Assert.Equal(new[] { "9,999", "12K", "3M" }, Array.ConvertAll(new[] { 9999, 12300, 3000000 }, n => MPHelper.FormatPotBet(n)));
            Assert.Equal("1,234,567", MPHelper.FormatGameMoney(1234567));
            // FormatMoney2 always adds a sign, even to 0, and rounds -1,234.6 to -1,235.
            Assert.Equal(new[] { "+0", "+1,500", "-1,235" }, Array.ConvertAll(new[] { 0, 1500, -1234.6 }, MPHelper.FormatMoney2));
            // Minutes are not folded into hours, so 3,725 s shows as 62 min 5 s.
            Assert.Equal(new[] { "0:00", "2:05", "62:05" }, Array.ConvertAll(new[] { 0, 125, 3725 }, MPHelper.ForMatTimeCounter));
        }
        finally { CultureInfo.CurrentCulture = saved; }
    }

    [Fact]
    public void TableTitleEmojiAndAvatarUrl()
    {
        // Game 8 joins name, table and number with spaced dashes, while game 4 gives a plain dash
        // and no number.
        Assert.Equal("TLMN - A1 - 3", MPHelper.getMatchDetailText(8, 3, "A1", 100));
        Assert.Equal("Phỏm-A1", MPHelper.getMatchDetailText(4, 0, "A1", 100));
        Assert.True(MPHelper.checkEmojiChat("[emoticon5]") && MPHelper.checkEmojiChat("[emoticon24]"));
        // A message counts only when it is exactly one lowercase tag: 5 and 24 are accepted, while
        // 0 and 25 are rejected.
        foreach (string msg in new[] { "[emoticon25]", "[emoticon0]", "hi [emoticon5]", "[emoticon1][emoticon2]", "[EMOTICON5]", "[emoticonx]", "hello" })
            Assert.False(MPHelper.checkEmojiChat(msg), msg);
        // GetAvatarUrl reads its base URL from the app config: "12" goes under that base, while
        // "1234567" goes to a Facebook graph picture.
        BaseGameController.appConfig = new AppConfig { gameConFig = new GameConfigModel { UrlAvatar = "http://a.example/" } };
        Assert.Equal("http://a.example/12.jpg", MPHelper.GetAvatarUrl("12"));
        Assert.Equal("https://graph.facebook.com/1234567/picture?type=small", MPHelper.GetAvatarUrl("1234567"));
    }

    static List<object> Pots(params int[] idTotalMine)
    {
        List<object> pots = new List<object>();
        // Flat triples of id, total and own bet become pot dictionaries under the keys "7", "6"
        // and "5".
        for (int i = 0; i < idTotalMine.Length; i += 3)
            pots.Add(new Dictionary<string, object> { { "7", idTotalMine[i] }, { "6", idTotalMine[i + 1] }, { "5", idTotalMine[i + 2] } });
        return pots;
    }

    [Fact]
    public void XocDiaPotsParseSyncAndReset()
    {
        XocDiaComponent xd = new XocDiaComponent();
        // Pot 1 is listed twice, and the later entry (800 and 200) replaces the first, so two pots
        // remain.
        xd.pasterDataMatch(new Dictionary<string, object> { { "m", 7 }, { "n", 2 }, { "o", Pots(1, 500, 100, 2, 300, 0, 1, 800, 200) } });
        Assert.Equal(new long[] { 7, 2, 2, 800, 200 }, new long[] { xd.DealerId, xd.MatchStatus, xd.ListPot.Count, xd.ListPot[1].PotTotalBet, xd.ListPot[1].PotPlayerBet });
        // A bet sync replaces the pots with its own list and leaves the dealer as it was.
        xd.pasterDataSyncBetMoney(new Dictionary<string, object> { { "b", Pots(9, 50, 5) } });
        Assert.Equal(7, xd.DealerId);
        Assert.Equal(new[] { 9 }, xd.ListPot.Keys);
        // Initcommon sets the dealer to 0 and the status to 1 and leaves seven pots, with pot 3 at
        // 0 while pot 9 keeps its 50.
        xd.Initcommon();
        Assert.Equal(new long[] { 0, 1, 7, 0, 50 }, new long[] { xd.DealerId, xd.MatchStatus, xd.ListPot.Count, xd.ListPot[3].PotTotalBet, xd.ListPot[9].PotTotalBet });
    }

    [Fact]
    public void PokerTableParseAndBoardCards()
    {
        PokerComponent poker = new PokerComponent();
        Dictionary<string, object> join = new Dictionary<string, object> { { "z", 5 }, { "y", 6 }, { "x", 7 }, { "k", 100 }, { "l", 5000 }, { "q", 300 }, { "w", "12#25" } };
        poker.pasterDataMatch(join);
        Assert.Equal(new long[] { 5, 6, 7, 100, 5000, 300 }, new[] { poker.DealerId, poker.SBId, poker.BBId, poker.MinOnBet, poker.MaxOnBet, poker.TotalBet });
        // addCard appends with a # separator, and a string that already starts with # is appended
        // as it is.
        Assert.Equal("12#25#3", poker.addCard("3"));
        Assert.Equal("12#25#3#40#41", poker.addCard("#40#41"));
        poker.reset();
        Assert.Equal("", poker.GeneralCard);
    }
}
