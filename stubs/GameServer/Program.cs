// Stands in for the game's server: the console start.
using System;
using System.Threading;

static class Program
{
    static void Main(string[] args)
    {
        ServerSettings settings = new ServerSettings();
        int udpPort = 0, httpPort = 0;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--udp": udpPort = int.Parse(args[++i]); break;
                case "--http": httpPort = int.Parse(args[++i]); break;
                case "--update": settings.UpdateMode = Array.IndexOf(new[] { "none", "optional", "forced" }, args[++i]); break;
                case "--cashout": settings.CashOut = true; break;
                default: Console.Error.WriteLine("usage: GameServer [--udp PORT] [--http PORT] [--update none|optional|forced] [--cashout]"); return;
            }
        }
        if (settings.UpdateMode < 0) settings.UpdateMode = 0;
        using (GameServer server = new GameServer(settings))
        {
            server.Start(udpPort, httpPort);
            Console.WriteLine("udp " + server.UdpPort + " http " + server.HttpPort);
            ManualResetEvent done = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            new Thread(() => { while (Console.ReadLine() != null) { } done.Set(); }) { IsBackground = true }.Start();
            done.WaitOne();
        }
    }
}
