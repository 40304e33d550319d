// Stands in for the game's server: the shop list's items, card top-up (69) and in-app purchase receipts (80).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public partial class GameServer
{
    /// <summary>The top-up cards the stand-in knows, "serial/PIN" -> value in VND: one a denomination, serial S and PIN P followed by the value.</summary>
    public readonly Dictionary<string, long> Cards = new Dictionary<string, long>();
    readonly HashSet<string> transactions = new HashSet<string>();

    partial void RegisterShop()
    {
        // Groups of reply 51: "a" type (1 SMS, 2 card, 3 in-app), "j" items ("7" id, "6" VND, "b" game money, "c" bonus %, SMS: "d"/"e" syntax Viettel/other, "f" number).
        ShopItems.Add(Group(2, Item(201, 10000, 10000, settings.EventRate), Item(202, 50000, 50000, settings.EventRate), Item(203, 100000, 100000, settings.EventRate)));
        ShopItems.Add(Group(3, Item(301, 22000, 20000, 0), Item(302, 109000, 100000, 0)));
        Dictionary<string, object> sms = Item(101, 10000, 8000, 0);
        sms["d"] = "V NAP 10";
        sms["e"] = "NAP 10";
        sms["f"] = 8785;
        ShopItems.Add(Group(1, sms));
        foreach (long value in new long[] { 10000, 50000, 100000 }) Cards["S" + value + "/P" + value] = value;
        handlers[69] = AddMoney;
        handlers[80] = IapReceipt;
    }

    static Dictionary<string, object> Group(int type, params Dictionary<string, object>[] items)
    {
        return new Dictionary<string, object> { { "a", type }, { "j", items } };
    }

    static Dictionary<string, object> Item(int id, long money, long virtualAmt, int rate)
    {
        return new Dictionary<string, object> { { "7", id }, { "6", money }, { "b", virtualAmt }, { "c", rate } };
    }

    /// <summary>The game money of the item of that type and id (or price in VND, for cards) with its bonus; 0 if none.</summary>
    long Credit(int type, string key, object match)
    {
        foreach (Dictionary<string, object> group in ShopItems)
            if ((int)group["a"] == type)
                foreach (Dictionary<string, object> item in (Dictionary<string, object>[])group["j"])
                    if (item[key].ToString() == match.ToString())
                        return (long)item["b"] * (100 + (int)item["c"]) / 100;
        return 0;
    }

    Dictionary<string, object> AddMoney(Request r)
    {
        long value;
        if (r.User == null) return Reply(r, 0, "Bạn chưa đăng nhập.");
        if (!Cards.TryGetValue(r.Str("serial") + "/" + r.Str("pin"), out value)) return Reply(r, 0, "Thẻ không hợp lệ.");
        long credit = Credit(2, "6", value);
        r.User.Balance += credit;
        Dictionary<string, object> d = Reply(r, 1, "Nạp thẻ thành công, bạn nhận được " + credit.ToString("#,0") + " " + settings.Currency + ".");
        d["30"] = r.User.Balance;
        return d;
    }

    Dictionary<string, object> IapReceipt(Request r)
    {
        User u = users.Values.FirstOrDefault(x => x.Uid == r.Long("3"));
        string id = r.Str("7"), transaction = null;
        try
        {
            JsonElement receipt = JsonDocument.Parse(r.Str("a")).RootElement;
            if (receipt.GetProperty("Payload").GetString() == id) transaction = receipt.GetProperty("TransactionID").GetString();
        }
        catch (JsonException) { }
        catch (KeyNotFoundException) { }
        long credit = Credit(3, "7", id);
        if (u == null || transaction == null || credit == 0) return Reply(r, 0, "Giao dịch không hợp lệ.");
        if (!transactions.Add(transaction)) return Reply(r, 0, "Giao dịch đã được ghi nhận.");
        u.Balance += credit;
        Dictionary<string, object> d = Reply(r, 1, "Mua thành công, bạn nhận được " + credit.ToString("#,0") + " " + settings.Currency + ".");
        d["money"] = u.Balance;
        return d;
    }
}
