// Stands in for UnityEngine.WWW: a real HTTP GET with HttpClient, through HTTP_PROXY when it is set.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW
    {
        static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();
        volatile bool done;
        string err;
        string body = "";

        public WWW(string url)
        {
            HttpClient client = Client();
            System.Threading.Tasks.Task.Run(async () => {
                try {
                    using (HttpResponseMessage res = await client.GetAsync(url)) {
                        body = await res.Content.ReadAsStringAsync();
                        if (!res.IsSuccessStatusCode)
                            err = "HTTP " + (int)res.StatusCode;
                    }
                } catch (Exception e) {
                    err = e.Message;
                }
                done = true;
            });
        }

        public bool isDone { get { return done; } }

        public string error { get { return done ? err : null; } }

        public string text { get { return done ? body : ""; } }

        static HttpClient Client()
        {
            string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy") ?? "";
            lock (clients) {
                HttpClient client;
                if (!clients.TryGetValue(proxy, out client)) {
                    HttpClientHandler handler = new HttpClientHandler();
                    if (proxy == "")
                        handler.UseProxy = false;
                    else
                        handler.Proxy = new WebProxy(proxy);
                    // Requests give up after 10 seconds, and error then holds the exception's
                    // message; UnityEngine.WWW sets no timeout of its own.
                    client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
                    clients[proxy] = client;
                }
                return client;
            }
        }
    }
}
