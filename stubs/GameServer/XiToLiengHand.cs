// Stands in for the game server's Xì Tố and Liêng hands: the deal, the opened card, streets, turns, a plain hand ranking and settlement.
using System;
using System.Collections.Generic;
using System.Linq;

class XiToLiengHand
{
    public class Seat
    {
        public long Uid;
        public bool Bot;
        public long Cash;
        public readonly List<int> Cards = new List<int>();
        public int Opened;
        public bool Fold, Acted;
        public long Bet, Total;   // this street, this hand
    }

    public readonly bool Lieng;
    public readonly List<Seat> Seats;
    public bool Over;
    public long Pot;
    readonly Action<Seat, Dictionary<string, object>> send;
    readonly Stack<int> deck;
    long curBet;
    int turn = -1;                // index of the seat to act; -1 while Xì Tố cards are being opened

    public XiToLiengHand(bool lieng, List<Seat> seats, long stake, int matchNumb, Action<Seat, Dictionary<string, object>> send)
    {
        Lieng = lieng;
        Seats = seats;
        this.send = send;
        Random random = new Random();
        deck = new Stack<int>(Enumerable.Range(1, 52).OrderBy(c => random.Next()));
        foreach (Seat s in seats)
        {
            long ante = Math.Min(stake, s.Cash);
            s.Cash -= ante;
            s.Total = ante;
            Pot += ante;
            for (int i = 0; i < (lieng ? 3 : 2); i++) s.Cards.Add(deck.Pop());
        }
        List<object> order = seats.Select(s => (object)new Dictionary<string, object> { { "7", s.Uid } }).ToList();
        if (lieng)
        {
            turn = NextActor(-1);
            List<object> cash = seats.Select(s => (object)new Dictionary<string, object> { { "3", s.Uid }, { "5", s.Cash } }).ToList();
            foreach (Seat s in seats)
                send(s, Msg(3, "a", matchNumb, "b", Cards(s.Cards), "c", seats[turn].Uid, "q", Pot, "e", 0, "f", Max(seats[turn]), "l", cash, "d", order));
        }
        else
        {
            foreach (Seat s in seats)
                send(s, Msg(3, "a", matchNumb, "b", Cards(s.Cards), "c", Pot, "d", order));
        }
    }

    public Seat Find(long uid) { return Seats.FirstOrDefault(s => s.Uid == uid); }

    /// <summary>A Xì Tố player opens one of his two dealt cards; betting starts once every player has.</summary>
    public string Open(Seat s, int card)
    {
        if (Lieng || turn >= 0 || s.Opened != 0) return "Không thể lật bài lúc này.";
        if (s.Cards.IndexOf(card) < 0 || s.Cards.IndexOf(card) > 1) return "Bài không hợp lệ.";
        s.Opened = card;
        All(Msg(4, "k", 1, "c", card.ToString(), "3", s.Uid, "5", s.Cash, "e", s.Total, "d", Pot));
        if (Seats.All(p => p.Opened != 0 || p.Fold)) BeginStreet(Opener());
        return null;
    }

    /// <summary>A bet on this player's turn: fold, or put in the amount (at least the call, at most Max).</summary>
    public string Act(Seat s, bool fold, long amount)
    {
        if (Over || turn < 0 || Seats[turn] != s) return "Chưa đến lượt bạn.";
        long toCall = curBet - s.Bet, max = Max(s);
        int type;
        if (fold)
        {
            s.Fold = true;
            type = -1;
        }
        else
        {
            amount = Math.Min(Math.Max(amount, toCall), max);
            type = amount > toCall ? (amount == max ? 3 : 2) : (toCall > 0 ? 1 : 0);
            if (amount > toCall)
            {
                foreach (Seat p in Seats) p.Acted = false;
                curBet = s.Bet + amount;
            }
            s.Cash -= amount;
            s.Bet += amount;
            s.Total += amount;
            Pot += amount;
        }
        s.Acted = true;
        Dictionary<string, object> msg = Msg(4, "3", s.Uid, "a", type, "6", s.Total, "5", s.Cash, "q", Pot);
        int next = Seats.Count(p => !p.Fold) < 2 ? -1 : NextActor(turn);
        if (next >= 0)
        {
            turn = next;
            All(Turn(msg, Seats[next]));
        }
        else
        {
            All(Turn(msg, null));
            if (Lieng || Seats.Count(p => !p.Fold) < 2) End();
            else BeginStreet(null);
        }
        return null;
    }

    /// <summary>The simplest move for a bot: open its first card, or call (check) on its turn. False when no bot has a move.</summary>
    public bool BotMove()
    {
        if (Over) return false;
        Seat bot = Seats.FirstOrDefault(s => s.Bot && !Lieng && turn < 0 && s.Opened == 0 && !s.Fold);
        if (bot != null) return Open(bot, bot.Cards[0]) == null;
        if (turn >= 0 && Seats[turn].Bot) return Act(Seats[turn], false, 0) == null;
        return false;
    }

    /// <summary>A player who leaves the table folds.</summary>
    public void Leave(Seat s)
    {
        if (Over || s.Fold) return;
        if (turn >= 0 && Seats[turn] == s) { Act(s, true, 0); return; }
        s.Fold = true;
        if (Seats.Count(p => !p.Fold) < 2) End();
        else if (!Lieng && turn < 0 && Seats.All(p => p.Opened != 0 || p.Fold)) BeginStreet(Opener());
    }

    /// <summary>Starts a round of bets: the opener (first Xì Tố round) or a new street with one more card each, up to five.</summary>
    void BeginStreet(Dictionary<string, object> opener)
    {
        while (true)
        {
            if (opener == null && Seats.First(p => !p.Fold).Cards.Count >= 5) { End(); return; }
            curBet = 0;
            foreach (Seat s in Seats) { s.Bet = 0; s.Acted = false; }
            int first = NextActor(-1);
            bool betting = Seats.Count(p => !p.Fold && p.Cash > 0) > 1;
            Seat next = betting ? Seats[first] : null;
            if (opener != null)
            {
                if (betting) { turn = first; All(Turn(opener, next)); return; }
                opener = null;
            }
            else
            {
                List<object> users = new List<object>();
                foreach (Seat s in Seats.Where(p => !p.Fold))
                {
                    s.Cards.Add(deck.Pop());
                    int[] open = s.Cards.Where(c => c == s.Opened || s.Cards.IndexOf(c) > 1).ToArray();
                    string focus;
                    int type = XiToType(open, out focus);
                    users.Add(new Dictionary<string, object> { { "3", s.Uid }, { "5", s.Cash }, { "b", s.Cards.Last().ToString() }, { "c", type }, { "f", focus } });
                }
                turn = betting ? first : -1;
                All(Msg(4, "k", 0, "l", 1, "n", 1, "e", 0, "f", betting ? Max(next) : 0, "d", betting ? next.Uid : 0, "m", users));
                if (betting) return;
            }
        }
    }

    /// <summary>The best hand among those still in takes the pot (split on a tie); each player's money is settled.</summary>
    void End()
    {
        Over = true;
        turn = -1;
        Dictionary<Seat, long> score = new Dictionary<Seat, long>();
        Dictionary<Seat, int> type = new Dictionary<Seat, int>();
        Dictionary<Seat, string> focus = new Dictionary<Seat, string>();
        foreach (Seat s in Seats.Where(p => !p.Fold))
        {
            string f = "";
            long sc;
            type[s] = Lieng ? LiengType(s.Cards.ToArray(), out sc) : XiToType(s.Cards.ToArray(), out f, out sc);
            score[s] = sc;
            focus[s] = f;
        }
        long best = score.Values.Max();
        List<Seat> winners = score.Where(p => p.Value == best).Select(p => p.Key).ToList();
        List<object> list = new List<object>();
        for (int i = 0; i < Seats.Count; i++)
        {
            Seat s = Seats[i];
            int w = winners.IndexOf(s);
            long won = w < 0 ? 0 : Pot / winners.Count + (w == 0 ? Pot % winners.Count : 0);
            s.Cash += won;
            list.Add(new Dictionary<string, object> { { "3", s.Uid }, { "5", s.Cash }, { "b", Cards(s.Cards) },
                { "c", s.Fold ? -1 : type[s] }, { "f", s.Fold ? "" : focus[s] }, { "6", won - s.Total }, { "i", s.Fold ? 1 : 0 }, { "o", 0 } });
        }
        All(Msg(5, "q", Pot, "l", list));
    }

    /// <summary>The next seat after index from that still has to act: in, not all in, and not yet matched the bet; -1 for none.</summary>
    int NextActor(int from)
    {
        for (int i = 1; i <= Seats.Count; i++)
        {
            Seat s = Seats[(from + i + Seats.Count) % Seats.Count];
            if (!s.Fold && s.Cash > 0 && (!s.Acted || s.Bet < curBet)) return Seats.IndexOf(s);
        }
        return -1;
    }

    /// <summary>The most a player may put in now: up to what the shortest stack still in can match, so no side pot is needed.</summary>
    long Max(Seat s)
    {
        return Seats.Where(p => !p.Fold).Min(p => p.Cash + p.Bet) - s.Bet;
    }

    /// <summary>The turn that opens the first Xì Tố round, once every card is open: nobody acted.</summary>
    Dictionary<string, object> Opener() { return Msg(4, "3", 0, "a", 0, "6", 0, "5", 0, "q", Pot); }

    /// <summary>A turn: who acted (in msg) and the next player with his bet range; Xì Tố marks it "k" 0, "l" 0.</summary>
    Dictionary<string, object> Turn(Dictionary<string, object> msg, Seat next)
    {
        if (!Lieng) { msg["k"] = 0; msg["l"] = 0; }
        msg["d"] = next == null ? 0 : next.Uid;
        msg["e"] = next == null ? 0 : curBet - next.Bet;
        msg["f"] = next == null ? 0 : Max(next);
        return msg;
    }

    void All(Dictionary<string, object> msg)
    {
        foreach (Seat s in Seats) send(s, msg);
    }

    static Dictionary<string, object> Msg(int type, params object[] pairs)
    {
        Dictionary<string, object> d = new Dictionary<string, object> { { "0", type }, { "9", 1 } };
        for (int i = 0; i < pairs.Length; i += 2) d[(string)pairs[i]] = pairs[i + 1];
        return d;
    }

    static string Cards(IEnumerable<int> cards) { return string.Join("#", cards); }

    // Cards are rank + 13 * suit, rank 1 (ace) to 13.
    static int Rank(int card) { return (card - 1) % 13 + 1; }
    static int High(int card) { return Rank(card) == 1 ? 14 : Rank(card); }

    static int XiToType(int[] cards, out string focus)
    {
        long score;
        return XiToType(cards, out focus, out score);
    }

    /// <summary>Plain poker order: 0 high card, 1 pair, 2 two pairs, 3 three of a kind, 4 straight, 5 flush, 6 full house, 7 four of a kind, 8 straight flush.</summary>
    internal static int XiToType(int[] cards, out string focus, out long score)
    {
        List<IGrouping<int, int>> groups = cards.GroupBy(High).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key).ToList();
        int[] highs = cards.Select(High).OrderBy(h => h).ToArray();
        bool five = cards.Length == 5;
        bool flush = five && cards.Select(c => (c - 1) / 13).Distinct().Count() == 1;
        bool straight = five && groups.Count == 5 && highs[4] - highs[0] == 4;
        int top = groups[0].Count(), second = groups.Count > 1 ? groups[1].Count() : 0;
        int type = straight && flush ? 8 : top == 4 ? 7 : top == 3 && second == 2 ? 6 : flush ? 5 : straight ? 4
            : top == 3 ? 3 : top == 2 && second == 2 ? 2 : top == 2 ? 1 : 0;
        score = type;
        foreach (IGrouping<int, int> g in groups) score = score * 15 + g.Key;
        for (int i = groups.Count; i < 5; i++) score *= 15;
        IEnumerable<int> made = type >= 4 ? cards : groups.Where(g => g.Count() > 1).SelectMany(g => g);
        focus = Cards(made);
        return type;
    }

    /// <summary>Liêng order: 0 to 9 points (sum of the ranks, face cards 0, modulo 10), 10 three face cards, 11 a run, 12 three of a kind.</summary>
    internal static int LiengType(int[] cards, out long score)
    {
        int[] ranks = cards.Select(Rank).OrderBy(r => r).ToArray();
        bool run = ranks.Distinct().Count() == 3 && (ranks[2] - ranks[0] == 2 || ranks.SequenceEqual(new[] { 1, 12, 13 }));
        int type = ranks[0] == ranks[2] ? 12 : run ? 11 : ranks[0] > 10 ? 10 : ranks.Sum(r => r > 9 ? 0 : r) % 10;
        score = type * 15 + cards.Max(High);
        return type;
    }
}
