// Stand-in for Unity's WWW (UnityEngine): file:// read at once; http(s) through HttpClient, hosts pointed at loopback by STANDIN_HOSTS.
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        byte[] data = new byte[0];
        string err;
        Task task;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Hashtable headers)
        {
            if (url.StartsWith("file://"))
            {
                var path = url.Substring(7);
                try { data = File.ReadAllBytes(path); } catch { err = "Couldn't open file " + path; }
                return;
            }
            string target = null;
            try
            {
                var u = new Uri(url);
                foreach (var e in (Environment.GetEnvironmentVariable("STANDIN_HOSTS") ?? "").Split(','))
                {
                    var kv = e.Split('=');
                    if (kv.Length == 2 && (kv[0].Trim() == u.Host || kv[0].Trim() == u.Authority)) target = "http://" + kv[1].Trim() + u.PathAndQuery;
                }
                if (target == null && u.IsLoopback) target = url;
                if (target == null) { err = "Could not resolve host: " + u.Host; return; }
            }
            catch (UriFormatException) { err = "Malformed URL: " + url; return; }
            var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
            if (postData != null)
            {
                req.Content = new ByteArrayContent(postData);
                req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            if (headers != null)
                foreach (DictionaryEntry h in headers)
                {
                    string k = h.Key.ToString(), v = h.Value?.ToString();
                    if (req.Content != null && k.StartsWith("Content-", StringComparison.OrdinalIgnoreCase)) { req.Content.Headers.Remove(k); req.Content.Headers.TryAddWithoutValidation(k, v); }
                    else req.Headers.TryAddWithoutValidation(k, v);
                }
            task = Task.Run(async () =>
            {
                try
                {
                    var r = await http.SendAsync(req);
                    data = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception x) { err = x.Message; data = new byte[0]; }
            });
        }

        // The request finishes before anything reads it, so frame stepping stays deterministic.
        void Wait() { try { task?.Wait(); } catch { } }
        public bool isDone { get { Wait(); return true; } }
        public string error { get { Wait(); return err; } }
        public byte[] bytes { get { Wait(); return data; } }
        public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(bytes);
        public void Dispose() { }
    }
}
