// Stands in for the game's server: card tables per game filled with bots; join (59, 58, 60), ready (61), start (62), quit (6) and table chat (70).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

public partial class GameServer
{
    public const long DefaultStake = 100;
    /// <summary>The ms from the end of a hand to the 6 of a player who leaves with it (out of money, or gone during it): the client shows the end for 4 s.</summary>
    public const int KickPause = 4500;

    /// <summary>A new table of each game; each game's part adds its own (RegisterBaCay, ...).</summary>
    readonly Dictionary<int, Func<CardTable>> tableGames = new Dictionary<int, Func<CardTable>>();
    readonly List<CardTable> tables = new List<CardTable>();
    readonly Random random = new Random();
    long nextBot = 500000;

    partial void RegisterTables()
    {
        // Tài Xỉu (game 18) answers 59 and 6 too: its handlers, when registered first, keep game 18.
        Func<Request, Dictionary<string, object>> taiXiuJoin, taiXiuQuit;
        handlers.TryGetValue(59, out taiXiuJoin);
        handlers.TryGetValue(6, out taiXiuQuit);
        handlers[59] = r => taiXiuJoin != null && (r.Str("a") == "18" || r.Str("d") == "18") ? taiXiuJoin(r) : Join(r);
        handlers[6] = r => taiXiuQuit != null && (r.Str("v") == "18" || TableOf(r.User) == null) ? taiXiuQuit(r) : Quit(r);
        handlers[61] = Ready;
        handlers[62] = StartHand;
        handlers[70] = Chat;
        handlers[4] = TableAct;
        tableGames[7] = () => new TienLenTable(13, false);
        tableGames[8] = () => new TienLenTable(13, false);
        tableGames[12] = () => new TienLenTable(10, true);
    }

    /// <summary>The table the user sits at; one being left at the end of its hand only when there is no other.</summary>
    CardTable TableOf(User user)
    {
        return user == null ? null : tables.Where(t => t.Find(user.Uid) != null).OrderBy(t => t.Find(user.Uid).Leaving).FirstOrDefault();
    }

    CardTable NewTable(int game, long stake)
    {
        CardTable t = tableGames[game]();
        t.Server = this;
        t.Game = game;
        t.Id = (game * 100 + tables.Count(x => x.Game == game) + 1).ToString();
        t.Stake = stake;
        tables.Add(t);
        return t;
    }

    Seat AddBot(CardTable t)
    {
        long uid = nextBot++;
        Seat bot = new Seat { Uid = uid, Name = "Bot" + uid % 1000, Ready = true };
        bot.Money = 1000000;
        t.Seats.Add(bot);
        if (t.Owner == 0) t.Owner = uid;
        return bot;
    }

    /// <summary>
    /// 59: by match id ("8"), or quick play ("b" 1) to a table of the game ("a", or "d") at the stake
    /// "6" (default 100) with room; when there is none, a table made for this player (58), which
    /// bots then join (60). The first join of a game makes its table of bots at the default stake.
    /// </summary>
    Dictionary<string, object> Join(Request r)
    {
        if (r.User == null) return Reply(r, 0, "Bạn chưa đăng nhập.");
        int game = (int)(r.Has("a") ? r.Long("a") : r.Long("d"));
        if (!tableGames.ContainsKey(game)) return Reply(r, 0, "Trò chơi đang bảo trì.");
        if (!tables.Any(t => t.Game == game)) FillWithBots(NewTable(game, DefaultStake), 2);
        CardTable table;
        bool quick = r.Long("b") == 1;
        if (quick)
        {
            long stake = r.Long("6") > 0 ? r.Long("6") : DefaultStake;
            table = tables.FirstOrDefault(t => t.Game == game && t.Stake == stake && t.Seats.Count < t.Capacity && t.Find(r.User.Uid) == null);
            if (table == null)
            {
                if (r.User.Balance < stake) return Reply(r, 0, "Bạn không đủ tiền để vào bàn.");
                LeaveTable(r.User);
                table = NewTable(game, stake);
                table.Owner = r.User.Uid;
                table.Seats.Add(new Seat { User = r.User, Ep = r.From, Uid = r.User.Uid, Name = r.User.Name, Ready = true });
                Dictionary<string, object> made = CardTable.Msg(58);
                made["8"] = table.Id;
                made["c"] = table.Stake;
                made["d"] = table.Capacity;
                made["f"] = table.Game;
                Send(r.From, made);
                // The client changes scene on 58 and could drop pushes that come at once.
                CardTable fill = table;
                fill.After(300, () => FillWithBots(fill, 2));
                return null;
            }
        }
        else
        {
            table = tables.FirstOrDefault(t => t.Id == r.Str("8"));
            if (table == null) return Reply(r, 0, "Bàn chơi không tồn tại.");
            Seat held = table.Find(r.User.Uid);
            if (held != null)
            {
                // Back to a table the player sits at (a rejoin): the table as it is, hand included, and the seat no longer leaves at its end.
                if (TableOf(r.User) != table) LeaveTable(r.User);
                held.Ep = r.From;
                held.Leaving = false;
                return table.JoinReply(held);
            }
            if (table.Seats.Count >= table.Capacity) return Reply(r, 0, "Bàn chơi đã đủ người.");
        }
        if (r.User.Balance < table.Stake) return Reply(r, 0, "Bạn không đủ tiền để vào bàn.");
        LeaveTable(r.User);
        Seat seat = new Seat { User = r.User, Ep = r.From, Uid = r.User.Uid, Name = r.User.Name, Watching = table.Playing };
        table.SendAll(table.Joined(seat));
        table.Seats.Add(seat);
        table.Send(seat, table.JoinReply(seat));
        return null;
    }

    void FillWithBots(CardTable t, int count)
    {
        for (int i = 0; i < count && t.Seats.Count < t.Capacity; i++)
            t.SendAll(t.Joined(AddBot(t)));
    }

    /// <summary>
    /// Takes the user off the table they sit at (moving to another table). From a hand, as quit
    /// does, at its end; the player has gone, so until then the table moves for the seat as for a bot.
    /// </summary>
    void LeaveTable(User user)
    {
        CardTable t = TableOf(user);
        if (t == null) return;
        Seat seat = t.Find(user.Uid);
        if (!t.Playing || seat.Watching)
        {
            t.Leave(seat);
            return;
        }
        seat.Leaving = true;
        seat.Ep = null;
        t.BotsMove();
    }

    Dictionary<string, object> Quit(Request r)
    {
        CardTable t = TableOf(r.User);
        Dictionary<string, object> left = Reply(r, 1);
        left["3"] = r.User != null ? r.User.Uid : 0;
        if (t == null) return left;
        Seat seat = t.Find(r.User.Uid);
        if (t.Playing && !seat.Watching)
        {
            seat.Leaving = true;
            return Reply(r, 2, "Bạn sẽ rời bàn khi hết ván.");
        }
        t.Leave(seat);
        return left;
    }

    Dictionary<string, object> Ready(Request r)
    {
        CardTable t = TableOf(r.User);
        if (t == null) return Reply(r, 0, "Bạn không ở bàn nào.");
        if (t.Playing) return Reply(r, 0, "Bàn đang chơi.");
        Seat seat = t.Find(r.User.Uid);
        seat.Ready = true;
        Dictionary<string, object> ready = CardTable.Msg(61);
        ready["3"] = seat.Uid;
        t.SendAll(ready);
        // A bot owner starts as soon as everyone is ready.
        if (t.Find(t.Owner).User == null && t.Seats.All(s => s.Ready)) t.Begin();
        return null;
    }

    Dictionary<string, object> StartHand(Request r)
    {
        CardTable t = TableOf(r.User);
        if (t == null) return Reply(r, 0, "Bạn không ở bàn nào.");
        if (t.Owner != r.User.Uid) return Reply(r, 0, "Bạn không phải chủ bàn.");
        if (t.Playing) return Reply(r, 0, "Bàn đang chơi.");
        if (t.Seats.Count < 2) return Reply(r, 0, "Cần ít nhất 2 người chơi.");
        if (t.Seats.Any(s => !s.Ready && s.Uid != t.Owner)) return Reply(r, 0, "Còn người chơi chưa sẵn sàng.");
        t.Begin();
        return null;
    }

    Dictionary<string, object> Chat(Request r)
    {
        CardTable t = TableOf(r.User);
        if (t == null) return Reply(r, 0, "Bạn không ở bàn nào.");
        Dictionary<string, object> chat = CardTable.Msg(70);
        chat["3"] = r.User.Uid;
        chat["4"] = r.User.Name;
        chat["2"] = r.Str("2");
        t.SendAll(chat);
        return null;
    }

    /// <summary>An in-hand request (4, or any type a game routes here) goes to the player's table.</summary>
    Dictionary<string, object> TableAct(Request r)
    {
        CardTable t = TableOf(r.User);
        if (t == null) return Reply(r, 0, "Bạn không ở bàn nào.");
        Seat seat = t.Find(r.User.Uid);
        if (!t.Playing || seat.Watching) return Reply(r, 0, "Ván chơi chưa bắt đầu.");
        return t.Act(seat, r);
    }

    /// <summary>A player at a table: a user, or a bot (User null).</summary>
    internal class Seat
    {
        public User User;
        public IPEndPoint Ep;
        public long Uid;
        public string Name;
        public bool Ready, Watching, Leaving;
        public List<int> Cards = new List<int>();
        long botMoney;

        public bool Bot { get { return User == null; } }
        /// <summary>A bot, or a player gone from the table during the hand (no client): the table moves for it.</summary>
        public bool Auto { get { return User == null || Ep == null; } }
        public long Money
        {
            get { return User != null ? User.Balance : botMoney; }
            set { if (User != null) User.Balance = value; else botMoney = value; }
        }
    }

    /// <summary>
    /// One table. A game overrides Deal (the hand starts) and Act (its in-hand requests), and, for
    /// another key layout, JoinReply and PlayerKeys; Finish ends the hand.
    /// </summary>
    internal class CardTable
    {
        public GameServer Server;
        public int Game;
        public string Id;
        public long Stake;
        public int Capacity = 4;
        public long Owner;
        public bool Playing;
        public int MatchNumb;
        public long Turn;
        public readonly List<Seat> Seats = new List<Seat>();

        public static Dictionary<string, object> Msg(int type)
        {
            return new Dictionary<string, object> { { "0", type }, { "9", 1 } };
        }

        public Seat Find(long uid) { return Seats.FirstOrDefault(s => s.Uid == uid); }

        public void Send(Seat s, Dictionary<string, object> msg)
        {
            if (s.Ep != null) Server.Send(s.Ep, msg);
        }

        public void SendAll(Dictionary<string, object> msg)
        {
            foreach (Seat s in Seats.ToList()) Send(s, msg);
        }

        /// <summary>One player as UserModel.PasterDataInGame reads it.</summary>
        public virtual Dictionary<string, object> PlayerKeys(Seat s)
        {
            return new Dictionary<string, object> { { "3", s.Uid }, { "4", s.Name }, { "5", s.Money }, { "a", (s.Uid % 20 + 1).ToString() }, { "b", s.Ready ? 1 : 0 }, { "c", s.Watching ? 1 : 0 } };
        }

        /// <summary>60: the player who sat down, to the others.</summary>
        public Dictionary<string, object> Joined(Seat s)
        {
            Dictionary<string, object> d = PlayerKeys(s);
            d["0"] = 60;
            d["9"] = 1;
            return d;
        }

        /// <summary>The 59 reply in MatchManager.pasterDataMatch's layout, plus GameKeys while playing.</summary>
        public virtual Dictionary<string, object> JoinReply(Seat to)
        {
            Dictionary<string, object> d = Msg(59);
            d["v"] = Game;
            d["8"] = Id;
            d["c"] = Stake;
            d["d"] = Capacity;
            d["e"] = Playing ? 1 : 0;
            d["f"] = Game;
            d["b"] = MatchNumb;
            d["a"] = Owner;
            d["t"] = Seats.Select(PlayerKeys).ToList();
            if (Playing)
            {
                d["g"] = Turn;
                GameKeys(d, to);
            }
            return d;
        }

        /// <summary>The hand in progress, for a player joining a table that is playing.</summary>
        public virtual void GameKeys(Dictionary<string, object> d, Seat to) { }

        /// <summary>The hand starts: 62 to everyone, then Deal.</summary>
        public void Begin()
        {
            Playing = true;
            MatchNumb++;
            foreach (Seat s in Seats) s.Watching = false;
            SendAll(Msg(62));
            Deal();
        }

        public virtual void Deal() { }

        /// <summary>The moves of the seats the table plays (Seat.Auto) while it is their turn.</summary>
        public virtual void BotsMove() { }

        /// <summary>Runs the step ms later, under the server's lock.</summary>
        public void After(int ms, Action step)
        {
            System.Threading.Tasks.Task.Delay(Math.Max(ms, 0)).ContinueWith(_ =>
            {
                lock (Server.gate) step();
            });
        }

        /// <summary>Runs the step later, unless the hand has ended or another has begun.</summary>
        public void Later(int ms, Action step)
        {
            int hand = MatchNumb;
            After(ms, () => { if (Playing && MatchNumb == hand) step(); });
        }

        /// <summary>An in-hand request; a refusal, or null when the table sent its messages.</summary>
        public virtual Dictionary<string, object> Act(Seat s, Request r) { return null; }

        /// <summary>
        /// After the end message: every player waits for the next Ready (bots are ready), those who
        /// quit during the hand leave, and a user whose balance is below the stake leaves and is
        /// kicked; the clients hear of both once they have shown the end (KickPause).
        /// </summary>
        public void Finish()
        {
            Playing = false;
            foreach (Seat s in Seats.ToList())
            {
                s.Ready = s.Bot || s.Uid == Owner;
                if (s.Leaving) Leave(s, KickPause);
                else if (!s.Bot && s.Money < Stake)
                {
                    Dictionary<string, object> kick = Msg(6);
                    kick["3"] = s.Uid;
                    kick["b"] = 1;
                    Leave(s, KickPause);
                    After(KickPause, () => { if (Server.TableOf(s.User) == null) Send(s, kick); });
                }
            }
        }

        /// <summary>Takes the player off the table; the others get 6 with the owner after that, pause ms later unless the player has sat down there again.</summary>
        public void Leave(Seat s, int pause = 0)
        {
            Seats.Remove(s);
            if (Owner == s.Uid)
            {
                Seat next = Seats.FirstOrDefault(p => !p.Bot) ?? Seats.FirstOrDefault();
                Owner = next != null ? next.Uid : 0;
                if (next != null) next.Ready = true;
            }
            Dictionary<string, object> left = Msg(6);
            left["3"] = s.Uid;
            left["a"] = Owner;
            left["z"] = Owner; // Ba Cây: the dealer after that
            if (pause == 0)
            {
                SendAll(left);
                return;
            }
            After(pause, () => { if (Find(s.Uid) == null) SendAll(left); });
        }

        /// <summary>A shuffled deck of the 52 card values.</summary>
        public List<int> Deck()
        {
            return Enumerable.Range(1, 52).OrderBy(c => Server.random.Next()).ToList();
        }

        public static string CardText(IEnumerable<int> cards) { return string.Join("#", cards); }
    }
}
