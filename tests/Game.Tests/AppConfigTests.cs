using System.Collections;
using UnityEngine;
using Xunit;

public class AppConfigTests
{
    const string Reply = "{\"0\":50,\"9\":1,\"2\":\"Hi\",\"a\":1,\"b\":0,\"c\":\"http://d\",\"d\":\"http://h\",\"e\":\"Chip\",\"f\":\"1900\",\"g\":\"http://a/\",\"h\":0,\"i\":[1,8],\"j\":[{\"7\":18,\"a\":1,\"b\":\"\"},{\"7\":26,\"a\":0,\"b\":\"http://f\"}],\"k\":3}";

    [Fact]
    public void ConfigReplyFillsTheModelAndTheGameCheck()
    {
        AppConfig config = new AppConfig();
        Assert.False(config.checkGameID(8));
        config.PasterDataConfig((IDictionary)MiniJSON.Json.Deserialize(Reply));
        Assert.True(config.checkGameID(8));
        Assert.False(config.checkGameID(12));
        Assert.True(config.gameConFig.HasUpdate);
        Assert.False(config.gameConFig.ForceUpdate);
        Assert.Equal("Hi", config.gameConFig.HeadLine);
        Assert.Equal(3, config.gameConFig.hotMSG);
        Assert.Equal(2, config.gameConFig.listMiniGame.Count);
        Assert.False(config.gameConFig.listMiniGame[1].active);
        Assert.Equal("http://f", config.gameConFig.listMiniGame[1].GameUrl);
    }

    [Fact]
    public void SavedSettingsAndConfigComeBack()
    {
        Harness.Reset();
        AppConfig config = new AppConfig();
        config.PasterDataConfig((IDictionary)MiniJSON.Json.Deserialize(Reply));
        config.BackGroundSound = false;
        config.LastChanelLogin = 4;
        config.SaveAppConfig();
        AppConfig loaded = new AppConfig();
        loaded.GetAppConfig();
        Assert.False(loaded.BackGroundSound);
        Assert.True(loaded.InGameSound);
        Assert.Equal(4, loaded.LastChanelLogin);
        Assert.True(loaded.checkGameID(1));
        Assert.Equal("Chip", loaded.gameConFig.Currency);
    }
}
