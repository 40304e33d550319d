/*
 * Speaks the game's JSON-over-UDP protocol directly, so tests can seat extra players beside the
 * one driven through the UI. A background task parses every datagram into a dictionary keyed by
 * field name and appends it to inbox. Wait takes out the first message of a given type, and the
 * constructor relies on it to register and then log in before reading Uid. Send fills in MatchId,
 * so Join or OwnTable must set it before table messages are sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

/// <summary>Another player at the table: a bare UDP client of the server stand-in, logged in under a new name.</summary>
public sealed class TableClient : IDisposable
{
    /// <summary>
    /// Bound to an ephemeral loopback port; Connect then fixes the server as the only peer.
    /// </summary>
    readonly UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
    readonly List<Dictionary<string, JsonElement>> inbox = new List<Dictionary<string, JsonElement>>();
    public readonly string Name = Harness.NewName();
    public readonly int Uid;
    public string MatchId;
    public List<int> Cards = new List<int>();

    public TableClient()
    {
        udp.Connect(IPAddress.Loopback, Harness.Server.UdpPort);
        Task.Run(() =>
        {
            try
            {
                while (true)
                {
                    IPEndPoint from = null;
                    // Receive blocks until a datagram arrives; once Dispose closes the socket it
                    // throws, and the empty catch ends the loop.
                    var msg = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(udp.Receive(ref from));
                    lock (inbox) inbox.Add(msg);
                }
            }
            catch (Exception) { }
        });
        // Sends type 2 with name and password and waits for its reply, then logs in with type 1
        // and reads the uid from field "3" of that reply.
        Send("0", 2, "a", Name, "b", "pw");
        Wait(2);
        Send("0", 1, "a", Name, "c", "pw");
        Uid = Wait(1)["3"].GetInt32();
    }

    public void Send(params object[] pairs)
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        // Arguments alternate key and value; an odd count throws IndexOutOfRangeException.
        for (int i = 0; i < pairs.Length; i += 2) msg[(string)pairs[i]] = pairs[i + 1];
        // Field "8" is added only when the caller has not given one.
        if (MatchId != null && !msg.ContainsKey("8")) msg["8"] = MatchId;
        byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(msg);
        udp.Send(bytes, bytes.Length);
    }

    public Dictionary<string, JsonElement> Wait(int type, Func<Dictionary<string, JsonElement>, bool> match = null)
    {
        // Polls the inbox every 5 ms for up to 5 s, then fails the test with the player's name and
        // the missing type.
        DateTime end = DateTime.UtcNow.AddSeconds(5);
        while (DateTime.UtcNow < end)
        {
            lock (inbox)
            {
                var msg = inbox.FirstOrDefault(m => m["0"].GetInt32() == type && (match == null || match(m)));
                if (msg != null)
                {
                    inbox.Remove(msg);
                    // A type-3 reply replaces Cards with the '#'-separated ids in field b, so
                    // "3#16#30" becomes [3, 16, 30].
                    if (type == 3) Cards = msg["b"].GetString().Split('#').Select(int.Parse).ToList();
                    return msg;
                }
            }
            Thread.Sleep(5);
        }
        Assert.Fail(Name + " got no message " + type);
        return null;
    }

    /// <summary>Quick play at a stake no one else uses: a table of its own (58), which two bots join.</summary>
    public string OwnTable(int game, long stake)
    {
        Send("0", 59, "b", 1, "a", game.ToString(), "6", stake.ToString());
        MatchId = Wait(58)["8"].GetString();
        Wait(60);
        Wait(60);
        return MatchId;
    }

    public void Join(string id, int game = 8)
    {
        MatchId = id;
        // MatchId is set before sending, so this and later messages carry the table id.
        Send("0", 59, "b", 0, "8", id, "a", game.ToString());
        Wait(59);
    }

    public void Play(params int[] cards)
    {
        Send("0", 4, "a", string.Join("#", cards), "b", 0);
        // The played cards are removed from the local hand right away, without waiting for the
        // server to reply.
        Cards.RemoveAll(cards.Contains);
    }

    public void Dispose() { udp.Dispose(); }
}
