// Stands in for the game's server: Xì Tố (2) and Liêng (13) hands: the deal, the opened card, turns, streets, a plain hand ranking and settlement.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    partial void RegisterXiToLieng()
    {
        tableGames[2] = () => new XiToLiengTable(false);
        tableGames[13] = () => new XiToLiengTable(true);
    }

    /// <summary>
    /// Each player puts the stake in the pot and gets two cards (Xì Tố: each opens one, then a
    /// round of bets; a new street gives one more card to each player still in, up to five) or
    /// three (Liêng: one round of bets). A bet is a call or check, a raise, an all-in (the most
    /// the shortest stack still in can match) or a fold. The best hand among those still in
    /// takes the pot. Bots open their first card and call.
    /// </summary>
    internal class XiToLiengTable : CardTable
    {
        class Hand
        {
            public int Opened;
            public bool Fold, Acted;
            public long Bet, Total;   // this round, this hand
        }

        readonly bool lieng;
        readonly Dictionary<Seat, Hand> hands = new Dictionary<Seat, Hand>();
        List<Seat> players = new List<Seat>();
        List<int> deck;
        long pot, curBet;
        int turn = -1;                // index in players of the one to act; -1 while Xì Tố cards are being opened
        readonly Queue<Tuple<Seat, Dictionary<string, object>, bool>> outbox = new Queue<Tuple<Seat, Dictionary<string, object>, bool>>();
        bool pumping;
        const int PushGap = 40;       // ms

        public XiToLiengTable(bool lieng)
        {
            this.lieng = lieng;
            Capacity = 5;
        }

        bool In(Seat s) { return !hands[s].Fold && Seats.Contains(s); }

        public override void GameKeys(Dictionary<string, object> d, Seat to)
        {
            d["h"] = CardText(to.Cards);
            d["q"] = pot;
        }

        public override void Deal()
        {
            deck = Deck();
            players = Seats.ToList();
            hands.Clear();
            pot = 0;
            turn = -1;
            foreach (Seat s in players)
            {
                long ante = Math.Min(Stake, s.Money);
                s.Money -= ante;
                hands[s] = new Hand { Total = ante };
                pot += ante;
                s.Cards = deck.Take(lieng ? 3 : 2).ToList();
                deck.RemoveRange(0, s.Cards.Count);
            }
            List<object> order = players.Select(s => (object)new Dictionary<string, object> { { "7", s.Uid } }).ToList();
            if (lieng)
            {
                curBet = 0;
                turn = NextActor(-1);
                Seat first = players[turn];
                Turn = first.Uid;
                List<object> cash = players.Select(s => (object)new Dictionary<string, object> { { "3", s.Uid }, { "5", s.Money } }).ToList();
                foreach (Seat s in players)
                    Push(s, Message(3, "a", MatchNumb, "b", CardText(s.Cards), "c", first.Uid, "q", pot, "e", 0, "f", Max(first), "l", cash, "d", order));
            }
            else
            {
                foreach (Seat s in players)
                    Push(s, Message(3, "a", MatchNumb, "b", CardText(s.Cards), "c", pot, "d", order));
            }
            BotsMove();
        }

        /// <summary>"1" 1: the player's cards again, "1" 2: every hand; "d": the card a Xì Tố player opens; else "b" 1 a fold, or "6" the amount put in.</summary>
        public override Dictionary<string, object> Act(Seat s, Request r)
        {
            if (r.Has("1"))
            {
                Dictionary<string, object> cards = r.Long("1") == 2
                    ? Message(4, "1", 2, "a", players.Select(p => new Dictionary<string, object> { { "3", p.Uid }, { "a", CardText(p.Cards) } }).ToList())
                    : Message(4, "1", 1, "b", CardText(s.Cards));
                Push(s, cards);
                return null;
            }
            string refused = r.Has("d") ? Open(s, (int)r.Long("d")) : Bet(s, r.Long("b") == 1, r.Long("6"));
            if (refused != null) return Reply(r, 0, refused);
            BotsMove();
            return null;
        }

        string Open(Seat s, int card)
        {
            if (lieng || turn >= 0 || hands[s].Opened != 0) return "Không thể lật bài lúc này.";
            int index = s.Cards.IndexOf(card);
            if (index < 0 || index > 1) return "Bài không hợp lệ.";
            hands[s].Opened = card;
            Push(null, Message(4, "k", 1, "c", card.ToString(), "3", s.Uid, "5", s.Money, "e", hands[s].Total, "d", pot));
            if (players.All(p => hands[p].Opened != 0 || !In(p))) BeginRound(true);
            return null;
        }

        string Bet(Seat s, bool fold, long amount)
        {
            if (turn < 0 || players[turn] != s) return "Chưa đến lượt của bạn.";
            Hand h = hands[s];
            long toCall = curBet - h.Bet, max = Max(s);
            int type = -1;
            if (fold)
            {
                h.Fold = true;
            }
            else
            {
                amount = Math.Min(Math.Max(amount, toCall), max);
                type = amount > toCall ? (amount == max ? 3 : 2) : (toCall > 0 ? 1 : 0);
                if (amount > toCall)
                {
                    foreach (Hand p in hands.Values) p.Acted = false;
                    curBet = h.Bet + amount;
                }
                s.Money -= amount;
                h.Bet += amount;
                h.Total += amount;
                pot += amount;
            }
            h.Acted = true;
            Dictionary<string, object> msg = Message(4, "3", s.Uid, "a", type, "6", h.Total, "5", s.Money, "q", pot);
            int next = players.Count(In) < 2 ? -1 : NextActor(turn);
            turn = next;
            Push(null, TurnKeys(msg, next < 0 ? null : players[next]));
            if (next >= 0) return null;
            if (lieng || players.Count(In) < 2) End();
            else BeginRound(false);
            return null;
        }

        public override void BotsMove()
        {
            for (int guard = 0; Playing && guard < 500; guard++)
            {
                Seat bot = turn >= 0 ? (players[turn].Auto ? players[turn] : null) : lieng ? null : players.FirstOrDefault(p => p.Auto && In(p) && hands[p].Opened == 0);
                if (bot == null) return;
                if (turn < 0) Open(bot, bot.Cards[0]);
                else Bet(bot, false, 0);
            }
        }

        /// <summary>
        /// A round of bets: the first Xì Tố round once every card is open (a turn nobody took), or a
        /// new street with one more card each (dealt on without bets while fewer than two can bet).
        /// </summary>
        void BeginRound(bool first)
        {
            while (true)
            {
                if (!first && players.First(In).Cards.Count >= 5)
                {
                    End();
                    return;
                }
                curBet = 0;
                foreach (Hand h in hands.Values)
                {
                    h.Bet = 0;
                    h.Acted = false;
                }
                bool betting = players.Count(p => In(p) && p.Money > 0) > 1;
                turn = betting ? NextActor(-1) : -1;
                Seat next = betting ? players[turn] : null;
                if (first)
                {
                    first = false;
                    if (!betting) continue;
                    Push(null, TurnKeys(Message(4, "3", 0, "a", 0, "6", 0, "5", 0, "q", pot), next));
                    return;
                }
                List<object> users = new List<object>();
                foreach (Seat s in players.Where(In))
                {
                    s.Cards.Add(deck[0]);
                    deck.RemoveAt(0);
                    string focus;
                    long score;
                    int type = XiToType(s.Cards.Where((c, i) => i > 1 || c == hands[s].Opened).ToArray(), out focus, out score);
                    users.Add(new Dictionary<string, object> { { "3", s.Uid }, { "5", s.Money }, { "b", s.Cards.Last().ToString() }, { "c", type }, { "f", focus } });
                }
                Push(null, Message(4, "k", 0, "l", 1, "n", 1, "e", 0, "f", next == null ? 0 : Max(next), "d", next == null ? 0 : next.Uid, "m", users));
                if (betting) return;
            }
        }

        /// <summary>The best hand still in takes the pot (split on a tie, the odd chip to the first); each player's money is settled.</summary>
        void End()
        {
            turn = -1;
            Dictionary<Seat, long> score = new Dictionary<Seat, long>();
            Dictionary<Seat, int> type = new Dictionary<Seat, int>();
            Dictionary<Seat, string> focus = new Dictionary<Seat, string>();
            foreach (Seat s in players.Where(In))
            {
                string f = string.Empty;
                long sc;
                type[s] = lieng ? LiengType(s.Cards.ToArray(), out sc) : XiToType(s.Cards.ToArray(), out f, out sc);
                score[s] = sc;
                focus[s] = f;
            }
            long best = score.Values.Max();
            List<Seat> winners = score.Where(p => p.Value == best).Select(p => p.Key).ToList();
            List<object> list = new List<object>();
            foreach (Seat s in players.Where(Seats.Contains))
            {
                int w = winners.IndexOf(s);
                long won = w < 0 ? 0 : pot / winners.Count + (w == 0 ? pot % winners.Count : 0);
                s.Money += won;
                bool folded = !score.ContainsKey(s);
                list.Add(new Dictionary<string, object> { { "3", s.Uid }, { "5", s.Money }, { "b", CardText(s.Cards) }, { "c", folded ? -1 : type[s] },
                    { "f", folded ? string.Empty : focus[s] }, { "6", won - hands[s].Total }, { "i", folded ? 1 : 0 }, { "o", s.Leaving ? 1 : 0 } });
            }
            Push(null, Message(5, "q", pot, "l", list), true);
        }

        /// <summary>The next player after index from who still has to act: in, not all in, and not yet matched the bet; -1 for none.</summary>
        int NextActor(int from)
        {
            for (int i = 1; i <= players.Count; i++)
            {
                int at = (from + i + players.Count) % players.Count;
                Seat s = players[at];
                if (In(s) && s.Money > 0 && (!hands[s].Acted || hands[s].Bet < curBet)) return at;
            }
            return -1;
        }

        /// <summary>The most a player may put in now: what the shortest stack still in can match, so no side pot is needed.</summary>
        long Max(Seat s)
        {
            return players.Where(In).Min(p => p.Money + hands[p].Bet) - hands[s].Bet;
        }

        /// <summary>A turn: who acted (in msg), then the next player ("d", 0 for none) and his least and greatest bet; Xì Tố marks it "k" 0, "l" 0.</summary>
        Dictionary<string, object> TurnKeys(Dictionary<string, object> msg, Seat next)
        {
            if (!lieng)
            {
                msg["k"] = 0;
                msg["l"] = 0;
            }
            Turn = next == null ? 0 : next.Uid;
            msg["d"] = Turn;
            msg["e"] = next == null ? 0 : curBet - hands[next].Bet;
            msg["f"] = next == null ? 0 : Max(next);
            return msg;
        }

        /// <summary>
        /// Sends to one player (or everyone: to null) after the pushes before it, a moment apart, as
        /// a server's pushes arrive: the client applies Xì Tố and Liêng pushes on a worker thread,
        /// so pushes sent together could overtake each other. The end of the hand (last) is
        /// followed at once by Finish.
        /// </summary>
        void Push(Seat to, Dictionary<string, object> msg, bool last = false)
        {
            lock (outbox)
            {
                outbox.Enqueue(Tuple.Create(to, msg, last));
                if (pumping) return;
                pumping = true;
            }
            System.Threading.Tasks.Task.Run(async () =>
            {
                while (true)
                {
                    Tuple<Seat, Dictionary<string, object>, bool> next;
                    lock (outbox)
                    {
                        if (outbox.Count == 0)
                        {
                            pumping = false;
                            return;
                        }
                        next = outbox.Dequeue();
                    }
                    lock (Server.gate)
                    {
                        if (next.Item1 == null) SendAll(next.Item2);
                        else Send(next.Item1, next.Item2);
                        if (next.Item3) Finish();
                    }
                    await System.Threading.Tasks.Task.Delay(PushGap);
                }
            });
        }

        static Dictionary<string, object> Message(int type, params object[] pairs)
        {
            Dictionary<string, object> d = Msg(type);
            for (int i = 0; i < pairs.Length; i += 2) d[(string)pairs[i]] = pairs[i + 1];
            return d;
        }

        static int High(int card)
        {
            int rank = (card - 1) % 13 + 1;
            return rank == 1 ? 14 : rank;
        }

        /// <summary>Plain poker order: 0 high card, 1 pair, 2 two pairs, 3 three of a kind, 4 straight, 5 flush, 6 full house, 7 four of a kind, 8 straight flush (the last four need five cards).</summary>
        static int XiToType(int[] cards, out string focus, out long score)
        {
            List<IGrouping<int, int>> groups = cards.GroupBy(High).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key).ToList();
            bool five = cards.Length == 5;
            bool flush = five && cards.Select(c => (c - 1) / 13).Distinct().Count() == 1;
            bool straight = five && groups.Count == 5 && groups[0].Key - groups[4].Key == 4;
            int top = groups[0].Count(), second = groups.Count > 1 ? groups[1].Count() : 0;
            int type = straight && flush ? 8 : top == 4 ? 7 : top == 3 && second == 2 ? 6 : flush ? 5 : straight ? 4
                : top == 3 ? 3 : top == 2 && second == 2 ? 2 : top == 2 ? 1 : 0;
            score = type;
            for (int i = 0; i < 5; i++) score = score * 15 + (i < groups.Count ? groups[i].Key : 0);
            focus = CardText(type >= 4 ? cards : groups.Where(g => g.Count() > 1).SelectMany(g => g));
            return type;
        }

        /// <summary>Liêng order: 0 to 9 points (the ranks summed, ten and face cards 0, modulo 10), 10 three face cards, 11 a run, 12 three of a kind.</summary>
        static int LiengType(int[] cards, out long score)
        {
            int[] ranks = cards.Select(c => (c - 1) % 13 + 1).OrderBy(r => r).ToArray();
            bool run = ranks.Distinct().Count() == 3 && (ranks[2] - ranks[0] == 2 || ranks.SequenceEqual(new[] { 1, 12, 13 }));
            int type = ranks[0] == ranks[2] ? 12 : run ? 11 : ranks[0] > 10 ? 10 : ranks.Sum(r => r > 9 ? 0 : r) % 10;
            score = type * 15 + cards.Max(High);
            return type;
        }
    }
}
