// Stands in for the game's server: the settings it hands to clients.
public class ServerSettings
{
    public int UpdateMode; // 0 none, 1 optional, 2 forced
    public string DownUrl = "http://download.game.example/app";
    public string HelpUrl = "http://help.game.example";
    public string Currency = "Chip";
    public string HotLine = "19000000";
    public string HeadLine = "Chào mừng bạn đến với game!";
    public string UrlAvatar = "http://avatar.game.example/";
    public bool CashOut;
    public int[] Games = { 1, 2, 3, 4, 7, 8, 10, 12, 13, 17, 18 };
    public int[] MiniGames = { 18, 25, 26 }; // active mini games; 19 and 20 listed inactive
    public string FishUrl = "http://fish.game.example";
    public long StartMoney = 100000;
    public string EventMsg = "Nạp thẻ nhận thêm khuyến mãi";
    public int EventRate = 10;
}
