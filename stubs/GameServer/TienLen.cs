// Stands in for the game's server: Tiến Lên (7, 8) and Sâm (12) hands: the deal (3), plays and passes (4), Sâm's declare window, the end (5).
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    /// <summary>Sâm's declare window in seconds (the client counts 20).</summary>
    public double SamDeclareSeconds = 20;

    /// <summary>
    /// The first user at the table leads. A play must hold cards of the hand and, on a play of the
    /// round, as many cards with a higher top card. Bots pass, and lead their lowest card. When
    /// every other player passed the round restarts with the last player who played; the first
    /// player out of cards wins the hand and every other player pays the stake.
    /// </summary>
    internal class TienLenTable : CardTable
    {
        readonly int handSize;
        readonly bool sam;
        List<int> top = new List<int>();
        long topBy, declared;
        readonly HashSet<long> passed = new HashSet<long>();
        readonly HashSet<long> deciding = new HashSet<long>();

        public TienLenTable(int handSize, bool sam)
        {
            this.handSize = handSize;
            this.sam = sam;
            Capacity = sam ? 5 : 4;
        }

        public static int Strength(int card)
        {
            int rank = (card - 1) % 13 + 1;
            return (rank == 1 ? 12 : rank == 2 ? 13 : rank - 2) * 4 + (card - 1) / 13;
        }

        IEnumerable<Seat> InHand { get { return Seats.Where(s => !s.Watching); } }

        public override void GameKeys(Dictionary<string, object> d, Seat to)
        {
            d["h"] = CardText(to.Cards);
            d["i"] = CardText(top);
            d["s"] = declared;
        }

        public override void Deal()
        {
            List<int> deck = Deck();
            top = new List<int>();
            passed.Clear();
            declared = 0;
            foreach (Seat s in Seats)
            {
                s.Cards = deck.Take(handSize).OrderBy(Strength).ToList();
                deck.RemoveRange(0, handSize);
            }
            Turn = (Seats.FirstOrDefault(s => !s.Bot) ?? Seats[0]).Uid;
            topBy = Turn;
            List<object> order = Seats.Select(s => (object)new Dictionary<string, object> { { "7", s.Uid } }).ToList();
            foreach (Seat s in Seats)
            {
                Dictionary<string, object> deal = Msg(3);
                deal["a"] = MatchNumb;
                deal["b"] = CardText(s.Cards);
                deal["c"] = Turn;
                deal["d"] = order;
                Send(s, deal);
            }
            if (sam)
            {
                // The declare window: bots cancel at once, users answer with "c"; when its time is up, those who have not answered have cancelled.
                foreach (Seat s in Seats.Where(p => !p.Bot)) deciding.Add(s.Uid);
                foreach (Seat bot in Seats.Where(p => p.Bot))
                {
                    Dictionary<string, object> cancel = TurnMsg(bot);
                    cancel["m"] = 1;
                    SendAll(cancel);
                }
                Later((int)(Server.SamDeclareSeconds * 1000), () =>
                {
                    foreach (long uid in deciding.ToList()) Decide(Find(uid), false);
                });
            }
            BotsMove();
        }

        /// <summary>"1" 1: the player's hand again, "1" 2: every hand; "c": Sâm declared (1) or not (0); else "a" cards played, or "b" 1 a pass.</summary>
        public override Dictionary<string, object> Act(Seat s, Request r)
        {
            if (r.Has("1"))
            {
                Dictionary<string, object> hands = Msg(4);
                hands["1"] = r.Long("1") == 2 ? 2 : 1;
                hands["a"] = r.Long("1") == 2 ? (object)InHand.Select(p => new Dictionary<string, object> { { "3", p.Uid }, { "a", CardText(p.Cards) } }).ToList() : s.Uid;
                hands["c"] = CardText(s.Cards);
                Send(s, hands);
                return null;
            }
            if (r.Has("c"))
            {
                if (!deciding.Contains(s.Uid)) return Reply(r, 0, "Đã hết thời gian báo sâm.");
                Decide(s, r.Long("c") == 1);
                return null;
            }
            if (deciding.Count > 0) return Reply(r, 0, "Đang chờ báo sâm.");
            if (s.Uid != Turn) return Reply(r, 0, "Chưa đến lượt của bạn.");
            if (r.Long("b") == 1)
            {
                if (top.Count == 0) return Reply(r, 0, "Bạn không được bỏ lượt.");
                Pass(s);
            }
            else
            {
                List<int> cards = new List<int>();
                foreach (string c in r.Str("a").Split('#', StringSplitOptions.RemoveEmptyEntries))
                {
                    int value;
                    if (!int.TryParse(c, out value) || !s.Cards.Contains(value) || cards.Contains(value)) return Reply(r, 0, "Bài không hợp lệ.");
                    cards.Add(value);
                }
                if (cards.Count == 0) return Reply(r, 0, "Bài không hợp lệ.");
                if (top.Count > 0 && (cards.Count != top.Count || cards.Max(Strength) < top.Max(Strength))) return Reply(r, 0, "Bài không chặn được.");
                Play(s, cards);
            }
            BotsMove();
            return null;
        }

        /// <summary>A player's answer in the declare window: Sâm declared, or cancelled; the last answer starts play.</summary>
        void Decide(Seat s, bool sam)
        {
            deciding.Remove(s.Uid);
            Dictionary<string, object> answer = TurnMsg(s);
            if (sam)
            {
                declared = Turn = s.Uid;
                deciding.Clear();
                answer["l"] = 1;
            }
            else
            {
                answer["m"] = 1;
                answer["n"] = deciding.Count == 0 ? 1 : 0;
            }
            if (deciding.Count == 0)
            {
                answer["b"] = Turn;
                answer["d"] = Find(Turn).Cards.Count;
            }
            SendAll(answer);
            BotsMove();
        }

        Dictionary<string, object> TurnMsg(Seat s)
        {
            Dictionary<string, object> m = Msg(4);
            m["a"] = s.Uid;
            m["c"] = "";
            return m;
        }

        /// <summary>The next player in the hand after s who has not passed this round.</summary>
        Seat Next(Seat s)
        {
            List<Seat> hand = InHand.ToList();
            for (int i = 1; i <= hand.Count; i++)
            {
                Seat next = hand[(hand.IndexOf(s) + i) % hand.Count];
                if (!passed.Contains(next.Uid)) return next;
            }
            return s;
        }

        void Play(Seat s, List<int> cards)
        {
            s.Cards.RemoveAll(cards.Contains);
            top = cards;
            topBy = s.Uid;
            if (s.Cards.Count == 0)
            {
                End(s, cards);
                return;
            }
            Seat next = Next(s);
            Turn = next.Uid;
            Dictionary<string, object> m = TurnMsg(s);
            m["b"] = next.Uid;
            m["c"] = CardText(cards);
            m["d"] = next.Cards.Count;
            if (sam && s.Cards.Count == 1) m["o"] = 1;
            SendAll(m);
        }

        void Pass(Seat s)
        {
            passed.Add(s.Uid);
            Seat next = Next(s);
            Dictionary<string, object> m = TurnMsg(s);
            m["e"] = 1;
            if (next.Uid == topBy)
            {
                top = new List<int>();
                passed.Clear();
                m["f"] = 1;
            }
            Turn = next.Uid;
            m["b"] = next.Uid;
            m["d"] = next.Cards.Count;
            SendAll(m);
        }

        public override void BotsMove()
        {
            for (int guard = 0; Playing && deciding.Count == 0 && guard < 500; guard++)
            {
                Seat bot = Find(Turn);
                if (bot == null || !bot.Auto) return;
                if (top.Count == 0) Play(bot, new List<int> { bot.Cards[0] });
                else Pass(bot);
            }
        }

        void End(Seat winner, List<int> lastCards)
        {
            List<object> results = new List<object>();
            long won = 0;
            List<Seat> hand = InHand.ToList();
            Dictionary<Seat, long> change = new Dictionary<Seat, long>();
            foreach (Seat s in hand.Where(p => p != winner))
            {
                long pay = Math.Min(Stake, s.Money);
                s.Money -= pay;
                change[s] = -pay;
                won += pay;
            }
            winner.Money += won;
            change[winner] = won;
            foreach (Seat s in hand)
            {
                results.Add(new Dictionary<string, object> { { "3", s.Uid }, { "f", s.Leaving ? 1 : 0 }, { "5", s.Money }, { "6", change[s] },
                    { "h", CardText(s.Cards) }, { "2", s == winner ? "" : "Còn " + s.Cards.Count + " lá" }, { "r", s == winner ? 1 : 0 } });
            }
            Dictionary<string, object> end = Msg(5);
            end["a"] = winner.Uid;
            end["b"] = 0;
            end["c"] = CardText(lastCards);
            end["d"] = -1;
            end["e"] = results;
            SendAll(end);
            Finish();
        }
    }
}
