// Stands in for the game server's lobby part: the ping reply with the headline, one session per account.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

public partial class GameServer
{
    partial void RegisterLobby()
    {
        handlers[0] = r => Reply(r, 1, settings.HeadLine);
        Func<Request, Dictionary<string, object>> login = handlers[1];
        handlers[1] = r => OneSession(r, login(r));
    }

    // A second log-in of the same account ends the first client's session with a 99 notice.
    Dictionary<string, object> OneSession(Request r, Dictionary<string, object> reply)
    {
        User u;
        if (r.From == null || !sessions.TryGetValue(r.From, out u) || (int)reply["9"] != 1) return reply;
        foreach (IPEndPoint other in sessions.Where(s => s.Value == u && !s.Key.Equals(r.From)).Select(s => s.Key).ToList())
        {
            sessions.Remove(other);
            Dictionary<string, object> kick = new Dictionary<string, object> { { "0", 99 }, { "9", 2 }, { "2", "Tài khoản của bạn đã đăng nhập ở nơi khác." } };
            Send(other, kick);
        }
        return reply;
    }
}
