// Stands in for the game's server: the one Tài Xỉu room, its rounds on a timer, bets, history and top list.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;

public partial class GameServer
{
    /// <summary>Phase lengths in seconds: betting open, betting closed, result shown (the popup counts 60, 10, 10). Read at each tick, so a change acts at once.</summary>
    public double TaiXiuBetSeconds = 60, TaiXiuCloseSeconds = 10, TaiXiuResultSeconds = 10;
    /// <summary>The bots' stakes each round, {Tài, Xỉu}; null gives random stakes.</summary>
    public long[] TaiXiuBots;
    /// <summary>The dice of every result; null gives random dice.</summary>
    public int[] TaiXiuDice;

    const string TxRoom = "TX"; // a match id is the room's and a round's: "TX" and the round in play at the join

    class TxBet
    {
        public User User; // null for a bot
        public int Side; // 1 Tài, -1 Xỉu
        public long Stake, Refund;
        public long Amount { get { return Side * Stake; } } // signed, as the client reads it
    }

    readonly Dictionary<IPEndPoint, User> txPlayers = new Dictionary<IPEndPoint, User>();
    readonly List<TxBet> txBets = new List<TxBet>(); // the latest bet last
    readonly List<int> txHistory = new List<int>();
    readonly Dictionary<long, List<Dictionary<string, object>>> txRecords = new Dictionary<long, List<Dictionary<string, object>>>();
    readonly Dictionary<User, long> txWins = new Dictionary<User, long>();
    readonly Random txRandom = new Random();
    int txRound, txPhase = 2; // 0 betting, 1 closed, 2 result
    DateTime txPhaseStart = DateTime.MinValue;

    partial void RegisterTaiXiu()
    {
        Claim(59, r => r.Long("a") == 18, TxJoin);
        Claim(6, r => r.Long("v") == 18, TxQuit);
        Claim(48, r => r.Str("8").StartsWith(TxRoom), TxMatchInfo);
        Claim(88, r => r.Str("8").StartsWith(TxRoom), TxBetRequest);
        Claim(95, r => r.Long("a") == 18, TxHistoryRequest);
        Claim(93, r => r.Long("a") == 18, TxTop);
        new Thread(TxLoop) { IsBackground = true }.Start();
    }

    /// <summary>Handles the requests of one type that are Tài Xỉu's and hands the others to the handler already there.</summary>
    void Claim(int type, Func<Request, bool> mine, Func<Request, Dictionary<string, object>> handler)
    {
        Func<Request, Dictionary<string, object>> other;
        handlers.TryGetValue(type, out other);
        handlers[type] = r => mine(r) ? handler(r) : other != null ? other(r) : null;
    }

    void TxLoop()
    {
        while (udp == null) Thread.Sleep(20);
        while (udp.Client != null)
        {
            Thread.Sleep(20);
            lock (gate)
            {
                double[] lengths = { TaiXiuBetSeconds, TaiXiuCloseSeconds, TaiXiuResultSeconds };
                if (DateTime.UtcNow < txPhaseStart.AddSeconds(lengths[txPhase])) continue;
                txPhaseStart = DateTime.UtcNow;
                txPhase = (txPhase + 1) % 3;
                try
                {
                    if (txPhase == 0) TxNewRound();
                    else if (txPhase == 1) TxClose();
                    else TxResult();
                }
                catch (Exception e) { Console.WriteLine("tai xiu round failed: " + e.Message); }
            }
        }
    }

    /// <summary>To every player in the room, and to the sessions of `also` out of it.</summary>
    void TxPush(Func<User, Dictionary<string, object>> message, ICollection<User> also = null)
    {
        IEnumerable<KeyValuePair<IPEndPoint, User>> to = txPlayers;
        if (also != null) to = to.Concat(sessions.Where(s => also.Contains(s.Value) && !txPlayers.ContainsKey(s.Key)));
        foreach (KeyValuePair<IPEndPoint, User> p in to.ToList())
        {
            Dictionary<string, object> d = message(p.Value);
            d["9"] = 1;
            Send(p.Key, d);
        }
    }

    TxBet TxBetOf(User u) { return txBets.FirstOrDefault(b => b.User == u); }

    /// <summary>"players#total" of one side (1 Tài, -1 Xỉu).</summary>
    string TxSide(int side)
    {
        List<TxBet> on = txBets.Where(b => b.Side == side && b.Stake > 0).ToList();
        return on.Count + "#" + on.Sum(b => b.Stake);
    }

    void TxNewRound()
    {
        txRound++;
        txBets.Clear();
        long[] bots = TaiXiuBots ?? new long[] { txRandom.Next(1, 21) * 1000, txRandom.Next(1, 21) * 1000 };
        txBets.Add(new TxBet { Side = 1, Stake = bots[0] });
        txBets.Add(new TxBet { Side = -1, Stake = bots[1] });
        TxPush(u => new Dictionary<string, object> { { "0", 89 }, { "a", txRound } });
    }

    /// <summary>The bigger side hands back its excess, the latest bets first, so both sides stake the same.</summary>
    void TxClose()
    {
        long excess = txBets.Sum(b => b.Amount);
        int side = Math.Sign(excess);
        for (int i = txBets.Count - 1; i >= 0 && excess != 0; i--)
        {
            TxBet b = txBets[i];
            if (b.Side != side) continue;
            long back = Math.Min(b.Stake, Math.Abs(excess));
            b.Refund = back;
            b.Stake -= back;
            excess -= side * back;
            if (b.User != null) b.User.Balance += back;
        }
        TxPush(u =>
        {
            TxBet b = TxBetOf(u);
            return new Dictionary<string, object> { { "0", 90 }, { "6", b == null ? 0 : b.Refund }, { "a", b == null ? 0 : b.Amount }, { "5", u.Balance }, { "b", TxSide(1) }, { "c", TxSide(-1) } };
        });
    }

    /// <summary>Three dice: 11 to 17 is Tài (1), else Xỉu (2). A winner gets the stake back twice.</summary>
    void TxResult()
    {
        int[] dice = TaiXiuDice ?? new[] { txRandom.Next(1, 7), txRandom.Next(1, 7), txRandom.Next(1, 7) };
        int sum = dice.Sum(), result = sum >= 11 && sum <= 17 ? 1 : 2;
        Dictionary<User, long> won = new Dictionary<User, long>();
        foreach (TxBet b in txBets.Where(b => b.User != null))
        {
            long win = b.Side == (result == 1 ? 1 : -1) ? b.Stake : -b.Stake;
            if (win > 0)
            {
                b.User.Balance += 2 * win;
                txWins[b.User] = txWins.GetValueOrDefault(b.User) + win;
            }
            won[b.User] = win;
            List<Dictionary<string, object>> rows;
            if (!txRecords.TryGetValue(b.User.Uid, out rows)) txRecords[b.User.Uid] = rows = new List<Dictionary<string, object>>();
            rows.Add(new Dictionary<string, object> { { "a", b.Stake + b.Refund }, { "b", win }, { "c", txRound }, { "d", string.Join("-", dice) + " (" + sum + ")" },
                { "e", DateTime.Now.ToString("HH:mm:ss") }, { "g", b.Side == 1 ? 1 : 2 }, { "h", b.Refund } });
            if (rows.Count > 20) rows.RemoveAt(0);
        }
        txHistory.Add(result);
        if (txHistory.Count > 20) txHistory.RemoveAt(0);
        // The end reaches those who bet even when they have closed the popup (left the room): the lobby takes the balance from it.
        TxPush(u => new Dictionary<string, object> { { "0", 91 }, { "a", string.Join("#", dice) }, { "b", result }, { "c", won.GetValueOrDefault(u) }, { "5", u.Balance } }, won.Keys);
    }

    Dictionary<string, object> TxJoin(Request r)
    {
        if (r.User == null || r.From == null) return Reply(r, 0, "Bạn chưa đăng nhập.");
        txPlayers[r.From] = r.User;
        TxBet b = TxBetOf(r.User);
        double left = (txPhaseStart.AddSeconds(txPhase == 0 ? TaiXiuBetSeconds : txPhase == 1 ? TaiXiuCloseSeconds : TaiXiuResultSeconds) - DateTime.UtcNow).TotalSeconds;
        if (txPhase == 1) left += TaiXiuResultSeconds;
        Dictionary<string, object> d = Reply(r, 1);
        d["v"] = 18;
        d["8"] = TxRoom + txRound;
        d["e"] = txPhase == 0 ? 2 : 1;
        d["a"] = TxSide(1);
        d["b"] = TxSide(-1);
        d["c"] = b == null ? 0 : b.Amount;
        d["d"] = string.Join("#", txHistory);
        d["f"] = (int)Math.Max(0, Math.Ceiling(left));
        d["g"] = (int)TaiXiuResultSeconds;
        d["h"] = txRound;
        d["5"] = r.User.Balance;
        return d;
    }

    /// <summary>48: "a" the latest result (1 Tài, 2 Xỉu), once there is one. The popup keeps the match id of its join, so it names only the room.</summary>
    Dictionary<string, object> TxMatchInfo(Request r)
    {
        Dictionary<string, object> d = Reply(r, 1);
        if (txHistory.Count > 0) d["a"] = txHistory[txHistory.Count - 1];
        return d;
    }

    Dictionary<string, object> TxQuit(Request r)
    {
        if (r.From != null) txPlayers.Remove(r.From);
        if (r.User == null) return Reply(r, 0, "Bạn chưa đăng nhập.");
        Dictionary<string, object> d = Reply(r, 1);
        d["3"] = r.User.Uid;
        d["5"] = r.User.Balance;
        return d;
    }

    Dictionary<string, object> TxBetRequest(Request r)
    {
        long amount = r.Long("a");
        if (r.User == null) return Reply(r, 0, "Bạn chưa đăng nhập.");
        if (txPhase != 0) return Reply(r, 0, "Đã hết thời gian đặt cược.");
        if (amount == 0) return Reply(r, 0, "Số tiền cược không hợp lệ.");
        if (Math.Abs(amount) > r.User.Balance) return Reply(r, 0, "Bạn không đủ tiền để đặt cược.");
        TxBet b = TxBetOf(r.User) ?? new TxBet { User = r.User, Side = Math.Sign(amount) };
        if (b.Side != Math.Sign(amount)) return Reply(r, 0, "Bạn chỉ được đặt một cửa.");
        r.User.Balance -= Math.Abs(amount);
        b.Stake += Math.Abs(amount);
        txBets.Remove(b);
        txBets.Add(b);
        Dictionary<string, object> d = Reply(r, 1);
        d["a"] = b.Amount;
        d["b"] = TxSide(1);
        d["c"] = TxSide(-1);
        d["5"] = r.User.Balance;
        return d;
    }

    /// <summary>HTTP: the rounds the player ("3") bet on, each {"a" stake, "b" win, "c" round, "d" dice, "e" time, "g" side, "h" handed back}.</summary>
    Dictionary<string, object> TxHistoryRequest(Request r)
    {
        List<Dictionary<string, object>> rows;
        Dictionary<string, object> d = Reply(r, 1);
        d["f"] = txRecords.TryGetValue(r.Long("3"), out rows) ? rows.ToList() : new List<Dictionary<string, object>>();
        return d;
    }

    /// <summary>HTTP: the ten biggest winners, best first, each {"4" name, "6" money won}.</summary>
    Dictionary<string, object> TxTop(Request r)
    {
        Dictionary<string, object> d = Reply(r, 1);
        d["b"] = txWins.OrderByDescending(w => w.Value).Take(10)
            .Select(w => new Dictionary<string, object> { { "4", w.Key.Name }, { "6", w.Value } }).ToList();
        return d;
    }
}
