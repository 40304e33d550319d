// Stands in for the game's server: the tables of Poker, Phỏm, Bầu Cua and Xóc Đĩa (joins, 59), the lucky wheel (65, 66) and selling a pot (79).
using System;
using System.Collections.Generic;
using System.Linq;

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
        tableGames[3] = () => new PokerTable();
        tableGames[4] = () => new PhomTable();
        tableGames[10] = () => new PotTable();
        tableGames[17] = () => new PotTable();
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

    /// <summary>
    /// Poker (3): the join adds PokerComponent's keys: the dealer "z" (the owner), the small and big
    /// blinds "y", "x" (the next seats), the bet limits "k", "l", the pot "q" and the board "w".
    /// </summary>
    internal class PokerTable : CardTable
    {
        public PokerTable() { Capacity = 6; }

        public override Dictionary<string, object> JoinReply(Seat to)
        {
            Dictionary<string, object> d = base.JoinReply(to);
            int dealer = Math.Max(0, Seats.FindIndex(s => s.Uid == Owner));
            d["z"] = Owner;
            d["y"] = Seats[(dealer + 1) % Seats.Count].Uid;
            d["x"] = Seats[(dealer + 2) % Seats.Count].Uid;
            d["k"] = Stake;
            d["l"] = Stake * 100;
            d["q"] = 0;
            d["w"] = "";
            return d;
        }
    }

    /// <summary>
    /// Phỏm (4), in its own join layout (MatchManager.PasterDataPhomJoin): "n" the player's hand,
    /// "i" the status (1 playing), "o" the cards left to draw. A hand deals 9 cards a player and 10
    /// to the first, who starts.
    /// </summary>
    internal class PhomTable : CardTable
    {
        int remain;

        public override void Deal()
        {
            List<int> deck = Deck();
            foreach (Seat s in Seats)
            {
                int n = s == Seats[0] ? 10 : 9;
                s.Cards = deck.Take(n).ToList();
                deck.RemoveRange(0, n);
            }
            remain = deck.Count;
            Turn = Seats[0].Uid;
        }

        public override Dictionary<string, object> JoinReply(Seat to)
        {
            Dictionary<string, object> d = Msg(59);
            d["v"] = Game;
            d["8"] = Id;
            d["j"] = Stake;
            d["l"] = Capacity;
            d["g"] = d["i"] = Playing ? 1 : 0;
            d["k"] = MatchNumb;
            d["m"] = Owner;
            d["n"] = Playing ? CardText(to.Cards) : "";
            d["h"] = Turn;
            d["o"] = Playing ? remain : 0;
            d["p"] = "";
            d["f"] = Seats.Select(PlayerKeys).ToList();
            return d;
        }
    }

    /// <summary>
    /// Bầu Cua (10) and Xóc Đĩa (17): six pots. The join adds the round status "n", the pots "o"
    /// ({"7" id, "6" total, "5" this player's bet}), the time left ("q" Bầu Cua, "p" Xóc Đĩa) and
    /// Xóc Đĩa's dealer "m" (0, the house).
    /// </summary>
    internal class PotTable : CardTable
    {
        public PotTable() { Capacity = 8; }

        public override Dictionary<string, object> JoinReply(Seat to)
        {
            Dictionary<string, object> d = base.JoinReply(to);
            d["m"] = 0;
            d["n"] = 0;
            d["o"] = Enumerable.Range(1, 6).Select(i => (object)new Dictionary<string, object> { { "7", i }, { "6", 0 }, { "5", 0 } }).ToList();
            d[Game == 17 ? "p" : "q"] = 0;
            return d;
        }
    }
}
