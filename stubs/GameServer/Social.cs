// Stands in for the game's server: leaderboard, friends, messages, player search and profiles.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    class Mail
    {
        public long Id;
        public User From;
        public string Text;
        public string Date;
        public bool Read;
    }

    readonly Dictionary<long, int> levels = new Dictionary<long, int>();
    readonly Dictionary<long, List<User>> friends = new Dictionary<long, List<User>>();
    readonly Dictionary<long, List<Mail>> inboxes = new Dictionary<long, List<Mail>>();
    readonly List<User> regulars = new List<User>();
    long nextMailId = 1;

    partial void RegisterSocial()
    {
        // A few well-off regulars (no password, so nobody logs in as them) for the lists to show.
        string[] names = { "DaiGia", "ThanBai", "CaoThu", "VuaBai", "KyThu", "BaChu", "TayChoi", "HiepSi" };
        for (int i = 0; i < names.Length; i++)
        {
            User u = NewUser("regular_" + names[i], names[i], null);
            u.Balance = 50000000L / (i + 1);
            levels[u.Uid] = 10 + (i * 7) % 20;
            regulars.Add(u);
        }
        handlers[52] = TopList;
        handlers[53] = Messages;
        handlers[54] = Friends;
        handlers[55] = Search;
        handlers[67] = Profile;
        handlers[75] = ReadMessage;
        // The log-in reply carries the unread count of the inbox ("c").
        Func<Request, Dictionary<string, object>> login = handlers[1];
        handlers[1] = r =>
        {
            Dictionary<string, object> d = login(r);
            if (d.ContainsKey("3")) d["c"] = Inbox((long)d["3"]).Count(m => !m.Read);
            return d;
        };
    }

    int Level(User u)
    {
        int level;
        return levels.TryGetValue(u.Uid, out level) ? level : 1;
    }

    User ByUid(long uid)
    {
        return users.Values.FirstOrDefault(u => u.Uid == uid);
    }

    Dictionary<string, object> Player(User u)
    {
        return new Dictionary<string, object> { { "3", u.Uid }, { "4", u.Name }, { "5", u.Balance }, { "a", (u.Uid % 20 + 1).ToString() }, { "b", Level(u) } };
    }

    List<Mail> Inbox(long uid)
    {
        List<Mail> inbox;
        if (!inboxes.TryGetValue(uid, out inbox))
        {
            inbox = new List<Mail>();
            for (int i = 0; i < 7; i++)
                inbox.Add(new Mail { Id = nextMailId++, From = regulars[i], Text = "Tin nhắn số " + (i + 1), Date = DateTime.Now.AddHours(-5 * i).ToString("dd/MM/yyyy HH:mm"), Read = i >= 3 });
            inboxes[uid] = inbox;
        }
        return inbox;
    }

    static IEnumerable<T> Page<T>(Request r, List<T> all)
    {
        int size = (int)Math.Max(1, r.Long("b"));
        return all.Skip((int)(Math.Max(1, r.Long("a")) - 1) * size).Take(size);
    }

    // 52 (HTTP): the ten richest players ("a" 1) or the ten of highest level ("a" 2), ranked in "c".
    Dictionary<string, object> TopList(Request r)
    {
        IOrderedEnumerable<User> all = r.Long("a") == 2 ? users.Values.OrderByDescending(Level).ThenByDescending(u => u.Balance) : users.Values.OrderByDescending(u => u.Balance);
        List<object> list = new List<object>();
        foreach (User u in all.ThenBy(u => u.Uid).Take(10))
        {
            Dictionary<string, object> row = Player(u);
            row["c"] = list.Count + 1;
            list.Add(row);
        }
        Dictionary<string, object> d = Reply(r, 1);
        d["d"] = list;
        return d;
    }

    // 54 (HTTP): page "a" of size "b" of the friends of uid "3"; a new player starts with the regulars.
    Dictionary<string, object> Friends(Request r)
    {
        List<User> mine;
        if (!friends.TryGetValue(r.Long("3"), out mine)) friends[r.Long("3")] = mine = new List<User>(regulars);
        Dictionary<string, object> d = Reply(r, 1);
        d["d"] = Page(r, mine).Select(Player).ToList<object>();
        return d;
    }

    // 53 (HTTP): page "a" of size "b" of the inbox of uid "3", in "g".
    Dictionary<string, object> Messages(Request r)
    {
        Dictionary<string, object> d = Reply(r, 1);
        d["g"] = Page(r, Inbox(r.Long("3"))).Select(m => (object)new Dictionary<string, object>
            { { "7", m.Id }, { "4", m.From.Name }, { "2", m.Text }, { "a", (m.From.Uid % 20 + 1).ToString() }, { "b", m.Date }, { "c", m.Read ? 1 : 0 } }).ToList();
        return d;
    }

    // 55 (HTTP): the players whose name holds "4".
    Dictionary<string, object> Search(Request r)
    {
        string name = r.Str("4").Trim();
        Dictionary<string, object> d = Reply(r, 1);
        d["d"] = users.Values.Where(u => u.Name != null && u.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
            .OrderBy(u => u.Uid).Take(10).Select(Player).ToList<object>();
        return d;
    }

    // 67 (UDP): the profile of uid "3".
    Dictionary<string, object> Profile(Request r)
    {
        User u = ByUid(r.Long("3"));
        if (u == null) return Reply(r, 0, "Không tìm thấy người chơi.");
        Dictionary<string, object> d = Player(u);
        foreach (KeyValuePair<string, object> p in Reply(r, 1)) d[p.Key] = p.Value;
        return d;
    }

    // 75 (UDP): the session's player has read message "7".
    Dictionary<string, object> ReadMessage(Request r)
    {
        Mail m = r.User == null ? null : Inbox(r.User.Uid).FirstOrDefault(x => x.Id == r.Long("7"));
        if (m == null) return Reply(r, 0);
        m.Read = true;
        return Reply(r, 1);
    }
}
