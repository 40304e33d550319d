/*
 * Sends each request as one UTF-8 JSON datagram on a single shared UdpClient and queues the parsed
 * replies. getInstance lazily creates the one instance, and the first sendRequest opens the socket
 * through Connect, which also starts a background thread bound to that socket. The thread parses
 * each datagram with MiniJSON and enqueues dictionaries on GlobalData.ListRespone.
 * disconnectServer closes and drops the socket under the same lock, so the old thread ends and the
 * next request reconnects.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// The game server connection: each request is one UTF-8 JSON datagram, and a receive thread puts
/// every reply on GlobalData.ListRespone. The server address is the setting GAME_SERVER
/// ("host:port"), read when the connection opens.
/// </summary>
public class UDPConnection
{
    const string DefaultHost = "game-server.example";
    const int DefaultPort = 8181;
    static UDPConnection instance;
    static readonly object instanceLock = new object();
    UdpClient client;
    bool isLogged;

    public static UDPConnection getInstance()
    {
        // instanceLock also guards the client field in Connect and disconnectServer.
        lock (instanceLock)
        {
            if (instance == null)
            {
                instance = new UDPConnection();
            }
            return instance;
        }
    }

    public void setLogged(bool logged)
    {
        isLogged = logged;
    }

    UdpClient Connect()
    {
        lock (instanceLock)
        {
            if (client != null)
            {
                return client;
            }
            // For example, "localhost:9000" gives host localhost and port 9000, and "localhost"
            // alone keeps the default port.
            string host = DefaultHost;
            int port = DefaultPort;
            string setting = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (!string.IsNullOrEmpty(setting))
            {
                string[] parts = setting.Split(':');
                host = parts[0];
                if (parts.Length > 1)
                {
                    port = int.Parse(parts[1]);
                }
            }
            UdpClient udp = new UdpClient();
            udp.Connect(host, port);
            client = udp;
            // The thread captures this socket rather than the field, so after a reconnect it can
            // see that it is stale and stop.
            Thread receiveThread = new Thread(() => ReceiveLoop(udp));
            receiveThread.IsBackground = true;
            receiveThread.Start();
            return client;
        }
    }

    public void sendRequest(JSONObject data)
    {
        try
        {
            byte[] bytes = Encoding.UTF8.GetBytes(data.ToString());
            // A failure to parse the setting, connect or send is logged here, and the request is
            // dropped.
            Connect().Send(bytes, bytes.Length);
        }
        catch (Exception e)
        {
            Debug.Log("sendRequest failed: " + e.Message);
        }
    }

    void ReceiveLoop(UdpClient udp)
    {
        IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
        while (true)
        {
            byte[] bytes;
            try
            {
                bytes = udp.Receive(ref from);
            }
            catch (Exception)
            {
                // Closing the socket ends the thread; other errors (a refused datagram) do not.
                if (udp != client || udp.Client == null) return;
                continue;
            }
            IDictionary reply = MiniJSON.Json.Deserialize(Encoding.UTF8.GetString(bytes)) as IDictionary;
            // Replies that are not JSON objects are skipped.
            if (reply == null)
            {
                continue;
            }
            // Enqueueing under SyncRoot keeps this thread from racing readers that take the same
            // lock.
            lock (GlobalData.ListRespone.SyncRoot)
            {
                GlobalData.ListRespone.Enqueue(reply);
            }
        }
    }

    /// <summary>
    /// Closes the socket; the next request opens a new one.
    /// </summary>
    public void disconnectServer()
    {
        lock (instanceLock)
        {
            if (client != null)
            {
                // Closing makes the blocked Receive throw, and because client is null afterwards,
                // the receive thread returns.
                client.Close();
                client = null;
            }
            isLogged = false;
        }
    }
}
