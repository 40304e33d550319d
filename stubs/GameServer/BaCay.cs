// Stands in for the game's server: the Ba Cây table (dealer choice, betting, reveal, points, settlement against the dealer).
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    /// <summary>Ba Cây: the pause (ms) after the dealer choice and between the reveal and the end.</summary>
    public int BaCayPause = 2500;

    partial void RegisterBaCay()
    {
        tableGames[1] = () => new BaCayTable();
    }

    /// <summary>
    /// The table owner is the dealer ("chương"). Each player but the dealer stakes the table stake
    /// and may raise it once to at most 20 stakes (or the balance); bots keep the stake. When all
    /// have bet (or after 15 s) the cards are shown (47) and, a pause later, the end (5): points are
    /// the sum of the three cards' ranks modulo 10 (cards ace..9), and each player wins his bet
    /// from the dealer with more points, else loses it to him. The dealer is chosen (63 "3" the
    /// dealer giving up the bank, 0 for none, "z" 0; then 86) at a table's first hand, and when he
    /// leaves or can no longer cover 20 stakes for every other player: the highest card drawn
    /// among those who can cover (all, if none can) takes the bank.
    /// </summary>
    internal class BaCayTable : CardTable
    {
        // Bet kinds, as BacayPlayActionType in the game.
        const int Fold = -1, Call = 1, Raise = 2, AllIn = 3;
        const int MaxStakes = 20, BetTime = 15000, BotTime = 300, EndShowTime = 5500, ChoiceShowTime = 2000;
        readonly Dictionary<long, long> bets = new Dictionary<long, long>();
        readonly HashSet<long> folded = new HashSet<long>();
        bool betting;
        long holdUntil;

        public BaCayTable()
        {
            Capacity = 6;
        }

        static int Points(IEnumerable<int> cards)
        {
            return cards.Sum(c => (c - 1) % 13 + 1) % 10;
        }

        /// <summary>The 36 cards ace to nine, shuffled.</summary>
        List<int> BaCayDeck()
        {
            return Deck().Where(c => (c - 1) % 13 < 9).ToList();
        }

        /// <summary>A player's highest bet: 20 stakes, or the balance with the stake already put in.</summary>
        long MaxBet(Seat s)
        {
            return Math.Min(MaxStakes * Stake, s.Money + (bets.ContainsKey(s.Uid) ? bets[s.Uid] : 0));
        }

        bool Covers(Seat s, int players)
        {
            return s.Money >= MaxStakes * Stake * (players - 1);
        }

        public override void Deal()
        {
            betting = false;
            int wait = (int)(holdUntil - Environment.TickCount64);
            Seat dealer = Find(Owner);
            if (MatchNumb == 1 || dealer == null || !Covers(dealer, Seats.Count))
            {
                Dictionary<string, object> none = Msg(63);
                none["3"] = MatchNumb == 1 || dealer == null ? 0 : Owner;
                none["z"] = 0;
                SendAll(none);
                ChooseDealer(Seats);
                wait = Math.Max(wait, Server.BaCayPause);
            }
            Later(wait, StartBetting);
        }

        /// <summary>86: each player draws a card; "z" the new dealer, "b" the cards drawn.</summary>
        void ChooseDealer(List<Seat> players)
        {
            List<int> deck = BaCayDeck();
            Dictionary<Seat, int> drawn = players.ToDictionary(s => s, s => deck[players.IndexOf(s)]);
            List<Seat> can = players.Where(s => Covers(s, players.Count)).ToList();
            Seat dealer = (can.Count > 0 ? can : players).OrderByDescending(s => ((drawn[s] - 1) % 13) * 4 + (drawn[s] - 1) / 13).First();
            Owner = dealer.Uid;
            Dictionary<string, object> choice = Msg(86);
            choice["z"] = Owner;
            choice["b"] = players.Select(s => (object)new Dictionary<string, object> { { "3", s.Uid }, { "a", drawn[s].ToString() } }).ToList();
            SendAll(choice);
        }

        /// <summary>3: each player's own cards, the seat order, the bet range and every stake.</summary>
        void StartBetting()
        {
            List<int> deck = BaCayDeck();
            bets.Clear();
            folded.Clear();
            foreach (Seat s in Seats.Where(p => !p.Watching))
            {
                s.Cards = deck.Take(3).ToList();
                deck.RemoveRange(0, 3);
                if (s.Uid != Owner)
                {
                    bets[s.Uid] = Stake;
                    s.Money -= Stake;
                }
            }
            betting = true;
            List<object> order = Seats.Select(s => (object)new Dictionary<string, object> { { "7", s.Uid } }).ToList();
            List<object> stakes = Seats.Where(s => !s.Watching).Select(s => (object)new Dictionary<string, object> { { "3", s.Uid }, { "5", s.Money }, { "h", s.Uid == Owner ? 0 : Stake } }).ToList();
            foreach (Seat s in Seats.Where(p => !p.Watching))
            {
                Dictionary<string, object> start = Msg(3);
                start["a"] = MatchNumb;
                start["b"] = CardText(s.Cards);
                start["d"] = order;
                start["e"] = Stake;
                start["f"] = MaxBet(s);
                start["l"] = stakes;
                Send(s, start);
            }
            Later(BotTime, () => { foreach (Seat bot in Seats.Where(s => s.Bot && bets.ContainsKey(s.Uid)).ToList()) Bet(bot, Stake, Call); });
            Later(BetTime, () => { foreach (Seat s in Seats.Where(s => bets.ContainsKey(s.Uid) && bets[s.Uid] > 0).ToList()) Bet(s, Stake, Call); });
        }

        /// <summary>A bet: "6" the amount (up to the table stake: a call), "b" 1 a fold (the stake stays, and is lost).</summary>
        public override Dictionary<string, object> Act(Seat s, Request r)
        {
            if (!betting) return Reply(r, 0, "Đã hết thời gian đặt cược.");
            if (s.Uid == Owner) return Reply(r, 0, "Chương không đặt cược.");
            if (bets[s.Uid] < 0) return Reply(r, 0, "Bạn đã đặt cược.");
            long max = MaxBet(s), amount = Math.Min(r.Long("6"), max);
            int type = r.Long("b") == 1 ? Fold : amount <= Stake ? Call
                : amount == max ? AllIn : Raise;
            Bet(s, type == Fold ? Stake : Math.Max(amount, Stake), type);
            return null;
        }

        /// <summary>4 to everyone; a bet is final (kept negative until the end), and the last one reveals the cards.</summary>
        void Bet(Seat s, long amount, int type)
        {
            if (!betting || bets[s.Uid] < 0) return;
            s.Money += bets[s.Uid] - amount;
            bets[s.Uid] = -amount;
            if (type == Fold) folded.Add(s.Uid);
            Dictionary<string, object> bet = Msg(4);
            bet["3"] = s.Uid;
            bet["a"] = type;
            bet["5"] = s.Money;
            bet["6"] = amount;
            SendAll(bet);
            if (Seats.Where(p => bets.ContainsKey(p.Uid)).All(p => bets[p.Uid] < 0))
            {
                betting = false;
                Later(BotTime, () =>
                {
                    SendAll(Msg(47));
                    Later(Server.BaCayPause, End);
                });
            }
        }

        /// <summary>5: "2" the dealer's points, "l" each player's result, "z" the dealer (0 while a new one is chosen).</summary>
        void End()
        {
            Seat dealer = Find(Owner);
            int dealerPoints = Points(dealer.Cards);
            Dictionary<Seat, long> won = new Dictionary<Seat, long> { { dealer, 0 } };
            foreach (Seat s in Seats.Where(p => bets.ContainsKey(p.Uid)))
            {
                long bet = -bets[s.Uid];
                won[s] = !folded.Contains(s.Uid) && Points(s.Cards) > dealerPoints ? bet : -bet;
                won[dealer] -= won[s];
                if (won[s] > 0) s.Money += 2 * bet;
            }
            dealer.Money += won[dealer];
            List<Seat> staying = Seats.Where(s => !s.Leaving).ToList();
            bool change = dealer.Leaving || !Covers(dealer, staying.Count);
            Dictionary<string, object> end = Msg(5);
            end["2"] = "Chương " + dealer.Name + ": " + dealerPoints + " điểm.";
            end["z"] = change ? 0 : Owner;
            end["l"] = won.Keys.Select(s => (object)new Dictionary<string, object> { { "3", s.Uid }, { "6", won[s] }, { "5", s.Money },
                { "a", s.Leaving ? 1 : 0 }, { "b", CardText(s.Cards) }, { "c", Points(s.Cards) + " điểm" } }).ToList();
            SendAll(end);
            if (change && staying.Count > 0) ChooseDealer(staying);
            // The next hand's bets wait for the end (and the dealer choice) to be shown.
            holdUntil = Environment.TickCount64 + EndShowTime + (change ? ChoiceShowTime : 0);
            Finish();
        }
    }
}
