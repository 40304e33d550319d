// Stands in for the game's server: app config, shop list, accounts, log-in and sessions.
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    // Shop items for reply 51, filled by the shop issue.
    public readonly List<Dictionary<string, object>> ShopItems = new List<Dictionary<string, object>>();

    Dictionary<string, object> Ping(Request r)
    {
        return Reply(r, 1);
    }

    Dictionary<string, object> AppConfig(Request r)
    {
        Dictionary<string, object> d = Reply(r, 1, settings.HeadLine);
        d["a"] = settings.UpdateMode == 1 || settings.UpdateMode == 2 ? 1 : 0;
        d["b"] = settings.UpdateMode == 2 ? 1 : 0;
        d["c"] = settings.DownUrl;
        d["d"] = settings.HelpUrl;
        d["e"] = settings.Currency;
        d["f"] = settings.HotLine;
        d["g"] = settings.UrlAvatar;
        d["h"] = settings.CashOut ? 1 : 0;
        d["i"] = settings.Games;
        List<object> minis = new List<object>();
        foreach (int id in new[] { 18, 19, 20, 25, 26 })
            minis.Add(new Dictionary<string, object> { { "7", id }, { "a", settings.MiniGames.Contains(id) ? 1 : 0 }, { "b", id == 26 ? settings.FishUrl : "" } });
        d["j"] = minis;
        d["k"] = 0;
        return d;
    }

    Dictionary<string, object> ShopList(Request r)
    {
        Dictionary<string, object> d = Reply(r, 1, settings.EventMsg);
        d["a"] = settings.EventRate;
        d["j"] = ShopItems;
        return d;
    }

    User NewUser(string key, string name, string password)
    {
        User u = new User { Uid = nextUid++, Name = name, Password = password, Balance = settings.StartMoney };
        users[key] = u;
        return u;
    }

    Dictionary<string, object> Register(Request r)
    {
        string name = r.Str("a"), pass = r.Str("b");
        if (name.Trim() == "" || pass == "") return Reply(r, 0, "Tên tài khoản hoặc mật khẩu không hợp lệ.");
        if (users.ContainsKey(name)) return Reply(r, 0, "Tên tài khoản đã tồn tại.");
        NewUser(name, name, pass);
        return Reply(r, 2, "Đăng ký thành công, mời bạn đăng nhập.");
    }

    Dictionary<string, object> Login(Request r)
    {
        User u;
        long form = r.Long("f");
        if (form == 1)
        {
            string key = "fb_" + r.Str("g");
            if (!users.TryGetValue(key, out u)) u = NewUser(key, r.Str("h"), null);
        }
        else if (form == 3)
        {
            string key = "guest_" + r.Str("g");
            if (!users.TryGetValue(key, out u))
            {
                u = NewUser(key, null, null);
                u.Name = "Guest" + u.Uid;
            }
        }
        else
        {
            if (!users.TryGetValue(r.Str("a"), out u) || u.Password == null) return Reply(r, 0, "Tài khoản không tồn tại.");
            if (u.Password != r.Str("c")) return Reply(r, 0, "Sai mật khẩu.");
        }
        if (r.From != null) sessions[r.From] = u;
        Dictionary<string, object> d = Reply(r, 1);
        d["3"] = u.Uid;
        d["4"] = u.Name;
        d["5"] = u.Balance;
        d["a"] = (u.Uid % 20 + 1).ToString();
        d["b"] = 1;
        d["c"] = 0;
        // A seat held in a hand that is running (e.g. the account's other client sits in it): its table and game, which the lobby rejoins.
        CardTable table = TableOf(u);
        bool held = table != null && table.Playing && !table.Find(u.Uid).Watching;
        d["8"] = held ? long.Parse(table.Id) : 0;
        d["v"] = held ? table.Game : 0;
        return d;
    }

    Dictionary<string, object> LogOut(Request r)
    {
        if (r.From != null) sessions.Remove(r.From);
        return Reply(r, 1);
    }
}
