using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Client settings and the server's app config. GetAppConfig and SaveAppConfig keep the settings
/// and the last login channel in PlayerPrefs; the config reply is asked for at each launch.
/// </summary>
public class AppConfig
{
    public GameConfigModel gameConFig;
    public int gameID;
    public bool InGame;
    public string Version = Application.version;
    public bool kickOut;
    public bool MsgTab;
    public bool TaiXiuPopup;
    public bool BackGroundSound = true;
    public bool InGameSound = true;
    public bool Vibrate = true;
    public bool Invited = true;
    public int LastChanelLogin;
    public int ClientType = 1;
    public int PartnerID = 1;
    public string DeviceId = SystemInfo.deviceUniqueIdentifier;
    public string CapCha = string.Empty;

    public void GetAppConfig()
    {
        BackGroundSound = PlayerPrefs.GetInt("BackGroundSound", 1) == 1;
        InGameSound = PlayerPrefs.GetInt("InGameSound", 1) == 1;
        Vibrate = PlayerPrefs.GetInt("Vibrate", 1) == 1;
        Invited = PlayerPrefs.GetInt("Invited", 1) == 1;
        LastChanelLogin = PlayerPrefs.GetInt("LastChanelLogin", 0);
    }

    public void SaveAppConfig()
    {
        PlayerPrefs.SetInt("BackGroundSound", BackGroundSound ? 1 : 0);
        PlayerPrefs.SetInt("InGameSound", InGameSound ? 1 : 0);
        PlayerPrefs.SetInt("Vibrate", Vibrate ? 1 : 0);
        PlayerPrefs.SetInt("Invited", Invited ? 1 : 0);
        PlayerPrefs.SetInt("LastChanelLogin", LastChanelLogin);
        PlayerPrefs.Save();
    }

    public bool checkGameID(int gameID)
    {
        return gameConFig != null && gameConFig.listGameID.Contains(gameID);
    }

    /// <summary>
    /// Reads the config reply: "2" headline, "a" update available, "b" update forced, "c" download
    /// link, "d" help link, "e" currency, "f" hot line, "g" avatar server, "h" cash-out open,
    /// "i" the game ids, "j" the mini games ("7" id, "a" active, "b" link), "k" unread notices.
    /// </summary>
    public void PasterDataConfig(IDictionary response)
    {
        GameConfigModel config = new GameConfigModel();
        config.HeadLine = response["2"].ToString();
        config.HasUpdate = int.Parse(response["a"].ToString()) == 1;
        config.ForceUpdate = int.Parse(response["b"].ToString()) == 1;
        config.DownUrl = response["c"].ToString();
        config.HelpUrl = response["d"].ToString();
        config.Currency = response["e"].ToString();
        config.HotLine = response["f"].ToString();
        config.UrlAvatar = response["g"].ToString();
        config.CashOut = int.Parse(response["h"].ToString()) == 1;
        foreach (object id in (IList)response["i"])
        {
            config.listGameID.Add(int.Parse(id.ToString()));
        }
        foreach (IDictionary item in (IList)response["j"])
        {
            MiniGameObject game = new MiniGameObject();
            game.IdGame = int.Parse(item["7"].ToString());
            game.active = int.Parse(item["a"].ToString()) == 1;
            game.GameUrl = item["b"].ToString();
            config.listMiniGame.Add(game);
        }
        config.hotMSG = int.Parse(response["k"].ToString());
        if (gameConFig != null)
        {
            config.msgEventSafe = gameConFig.msgEventSafe;
            config.percentSafe = gameConFig.percentSafe;
        }
        gameConFig = config;
    }
}
