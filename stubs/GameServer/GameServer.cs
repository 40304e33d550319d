// Stands in for the game's server: UDP and HTTP listeners on loopback, in-memory state, dispatch by message type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

public partial class GameServer : IDisposable
{
    static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    readonly ServerSettings settings;
    readonly object gate = new object();
    readonly Dictionary<int, Func<Request, Dictionary<string, object>>> handlers = new Dictionary<int, Func<Request, Dictionary<string, object>>>();
    readonly Dictionary<string, User> users = new Dictionary<string, User>(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<IPEndPoint, User> sessions = new Dictionary<IPEndPoint, User>();
    readonly Dictionary<int, int> received = new Dictionary<int, int>();
    long nextUid = 1000;
    UdpClient udp;
    TcpListener http;

    public GameServer(ServerSettings settings = null)
    {
        this.settings = settings ?? new ServerSettings();
        // Per-type handlers: a handler returns the reply, or null for none. Games add theirs here (59, 61, 62, 3, 4, 5...).
        handlers[0] = Ping;
        handlers[1] = Login;
        handlers[2] = Register;
        handlers[50] = AppConfig;
        handlers[51] = ShopList;
        handlers[71] = LogOut;
        RegisterLobby();
        RegisterShop();
        RegisterSocial();
        RegisterTaiXiu();
        RegisterTables();
        RegisterBaCay();
        RegisterXiToLieng();
        RegisterOtherGames();
    }

    // Each part of the game adds its handlers in a file of its own.
    partial void RegisterLobby();
    partial void RegisterShop();
    partial void RegisterSocial();
    partial void RegisterTaiXiu();
    partial void RegisterTables();
    partial void RegisterBaCay();
    partial void RegisterXiToLieng();
    partial void RegisterOtherGames();

    public int UdpPort { get { return ((IPEndPoint)udp.Client.LocalEndPoint).Port; } }
    public int HttpPort { get { return ((IPEndPoint)http.LocalEndpoint).Port; } }

    /// <summary>How many requests of this type have been handled, for tests that check what a client sent.</summary>
    public int Received(int type)
    {
        lock (gate)
        {
            int count;
            return received.TryGetValue(type, out count) ? count : 0;
        }
    }

    public void Start(int udpPort = 0, int httpPort = 0)
    {
        udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, udpPort));
        http = new TcpListener(IPAddress.Loopback, httpPort);
        http.Start();
        Task.Run(UdpLoop);
        Task.Run(HttpLoop);
    }

    public void Dispose()
    {
        if (udp != null) udp.Close();
        if (http != null) http.Stop();
    }

    async Task UdpLoop()
    {
        while (true)
        {
            UdpReceiveResult got;
            try { got = await udp.ReceiveAsync(); }
            catch (ObjectDisposedException) { return; }
            catch (SocketException) { if (udp.Client == null) return; continue; }
            try
            {
                Dictionary<string, JsonElement> data = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(got.Buffer);
                Dictionary<string, object> reply = Dispatch(data, got.RemoteEndPoint);
                if (reply != null) Send(got.RemoteEndPoint, reply);
            }
            catch (Exception e) { Console.WriteLine("bad datagram: " + e.Message); }
        }
    }

    void Send(IPEndPoint to, Dictionary<string, object> msg)
    {
        byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(msg, JsonOut);
        try { udp.Send(bytes, bytes.Length, to); }
        catch (Exception e) { Console.WriteLine("send failed: " + e.Message); }
    }

    async Task HttpLoop()
    {
        while (true)
        {
            TcpClient client;
            try { client = await http.AcceptTcpClientAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => HandleHttp(client));
        }
    }

    void HandleHttp(TcpClient client)
    {
        using (client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string line = reader.ReadLine();
                if (line == null) return;
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                string[] parts = line.Split(' ');
                string target = parts.Length > 1 ? parts[1] : "";
                int q = target.IndexOf('?');
                Dictionary<string, JsonElement> data = new Dictionary<string, JsonElement>();
                if (q >= 0)
                {
                    foreach (string pair in target.Substring(q + 1).Split('&'))
                    {
                        if (pair.Length == 0) continue;
                        int eq = pair.IndexOf('=');
                        string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                        string value = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
                        data[key] = JsonSerializer.SerializeToElement(value);
                    }
                }
                Dictionary<string, object> reply = Dispatch(data, null);
                byte[] body = reply == null ? new byte[0] : JsonSerializer.SerializeToUtf8Bytes(reply, JsonOut);
                string head = (reply == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") +
                    "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(body, 0, body.Length);
            }
            catch (Exception e) { Console.WriteLine("http failed: " + e.Message); }
        }
    }

    Dictionary<string, object> Dispatch(Dictionary<string, JsonElement> data, IPEndPoint from)
    {
        Request r = new Request { Data = data ?? new Dictionary<string, JsonElement>(), From = from };
        r.Type = (int)r.Long("0");
        Func<Request, Dictionary<string, object>> handler;
        if (!r.Has("0") || !handlers.TryGetValue(r.Type, out handler))
        {
            Console.WriteLine("unhandled " + r.Str("0"));
            return null;
        }
        lock (gate)
        {
            int count;
            received.TryGetValue(r.Type, out count);
            received[r.Type] = count + 1;
            User user;
            if (from != null && sessions.TryGetValue(from, out user)) r.User = user;
            return handler(r);
        }
    }

    static Dictionary<string, object> Reply(Request r, int status, string text = null)
    {
        Dictionary<string, object> d = new Dictionary<string, object>();
        d["0"] = r.Type;
        d["9"] = status;
        if (text != null) d["2"] = text;
        return d;
    }
}
