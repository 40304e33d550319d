using System.Collections.Generic;

/// <summary>
/// The server's app config (reply 50), filled by AppConfig.PasterDataConfig; msgEventSafe and
/// percentSafe come later with the shop list (51).
/// </summary>
public class GameConfigModel
{
    public int hotMSG;
    public string msgEventSafe = string.Empty;
    public float percentSafe;
    public bool CashOut;
    public string HelpUrl;
    public string Currency;
    public string HotLine;
    public string HeadLine;
    public string UrlAvatar;
    public string DownUrl;
    public bool ForceUpdate;
    public bool HasUpdate;
    public List<int> listGameID = new List<int>();
    public List<MiniGameObject> listMiniGame = new List<MiniGameObject>();
}
