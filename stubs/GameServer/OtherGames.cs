// Stands in for the game's server: the lucky wheel (65, 66) and selling a pot (79).
using System.Collections.Generic;

public partial class GameServer
{
    /// <summary>Free spins a player gets on the lucky wheel.</summary>
    public const int FreeSpins = 1;
    readonly Dictionary<long, int> spinsTaken = new Dictionary<long, int>();
    readonly HashSet<long> spinning = new HashSet<long>();

    partial void RegisterOtherGames()
    {
        handlers[65] = TakeSpin;
        handlers[66] = SpinReward;
        handlers[79] = SellPot;
    }

    /// <summary>65: takes one of the player's spins; "a" the spins left.</summary>
    Dictionary<string, object> TakeSpin(Request r)
    {
        if (r.User == null) return Reply(r, 0, "Bạn chưa đăng nhập.");
        int taken;
        spinsTaken.TryGetValue(r.User.Uid, out taken);
        if (taken >= FreeSpins) return Reply(r, 0);
        spinsTaken[r.User.Uid] = taken + 1;
        spinning.Add(r.User.Uid);
        Dictionary<string, object> d = Reply(r, 1);
        d["a"] = FreeSpins - taken - 1;
        return d;
    }

    /// <summary>66: pays the prize "5" of the spin taken; "5" the new balance.</summary>
    Dictionary<string, object> SpinReward(Request r)
    {
        if (r.User == null || !spinning.Remove(r.User.Uid)) return Reply(r, 0, "Bạn đã hết lượt quay.");
        long prize = r.Long("5");
        r.User.Balance += prize;
        Dictionary<string, object> d = Reply(r, 1, "Chúc mừng bạn nhận được " + prize.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture) + " " + settings.Currency + ".");
        d["5"] = r.User.Balance;
        return d;
    }

    /// <summary>79: a pot put up for sale ("a" pot, "1" 2); no one buys it here.</summary>
    Dictionary<string, object> SellPot(Request r)
    {
        return Reply(r, 1);
    }
}
