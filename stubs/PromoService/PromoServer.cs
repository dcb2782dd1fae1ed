// Stand-in for the studio's promotion web service: a loopback HTTP server answering the promotion list, the start popup and
// placeholder images for the image URLs in its data file (setting STANDIN_PROMOTIONS, default promotions.json beside it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

namespace PromoService
{
    public sealed class PromoServer : IDisposable
    {
        static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mP4DwQACfsD/Wj6HMwAAAAASUVORK5CYII=");
        static readonly string[] Hosts = { "promo-service.example", "promo.example" };
        readonly HttpListener listener = new HttpListener();
        readonly string promotions, popup;
        readonly HashSet<string> images = new HashSet<string>();

        public int Port { get; private set; }

        public string HostsSetting
        {
            get { return string.Join(",", Hosts.Select(h => h + "=127.0.0.1:" + Port)); }
        }

        PromoServer(string dataFile)
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(dataFile)))
            {
                JsonElement list = doc.RootElement.GetProperty("promotions");
                promotions = list.GetRawText();
                popup = doc.RootElement.GetProperty("popup").GetRawText();
                foreach (JsonElement p in list.EnumerateArray())
                    foreach (JsonProperty f in p.EnumerateObject())
                        if (f.Value.ValueKind == JsonValueKind.String && Uri.TryCreate(f.Value.GetString(), UriKind.Absolute, out Uri u) && u.AbsolutePath.EndsWith(".png"))
                            images.Add(u.AbsolutePath);
            }
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        public static PromoServer Start(string dataFile = null)
        {
            return new PromoServer(dataFile ?? Environment.GetEnvironmentVariable("STANDIN_PROMOTIONS") ?? Path.Combine(AppContext.BaseDirectory, "PromoService", "promotions.json"));
        }

        public void PointHosts()
        {
            string old = Environment.GetEnvironmentVariable("STANDIN_HOSTS") ?? "";
            var kept = old.Split(',').Where(e => e.Length > 0 && !Hosts.Contains(e.Split('=')[0]));
            Environment.SetEnvironmentVariable("STANDIN_HOSTS", string.Join(",", kept.Append(HostsSetting)));
        }

        void OnRequest(IAsyncResult ar)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = listener.EndGetContext(ar);
                listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return;
            }
            string method = ctx.Request.HttpMethod, path = ctx.Request.Url.AbsolutePath;
            Console.WriteLine("[promo] " + method + " " + path);
            byte[] body = null;
            if (method == "POST" && path == "/PromoService.asmx")
                body = Encoding.UTF8.GetBytes(promotions);
            else if (method == "GET" && path == "/PromoService.aspx")
                body = Encoding.UTF8.GetBytes(popup);
            else if (method == "GET" && images.Contains(path))
                body = Png;
            HttpListenerResponse res = ctx.Response;
            if (body == null)
                res.StatusCode = 404;
            else
            {
                res.ContentType = body == Png ? "image/png" : "application/json; charset=utf-8";
                res.ContentLength64 = body.Length;
                res.OutputStream.Write(body, 0, body.Length);
            }
            res.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
