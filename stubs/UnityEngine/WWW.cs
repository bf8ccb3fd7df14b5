// Stand-in for Unity's WWW: not Unity. A real GET (http and https by HttpClient, file: URLs and
// paths from disk). The environment variable WWW_MAP ("PREFIX=REPLACEMENT", several joined by ';')
// points an address prefix elsewhere, e.g. the game's switch server at stubs/game-switch/ here.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string url { get; }
        public string text { get; private set; } = "";
        public string error { get; private set; }
        public bool isDone { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            foreach (var rule in (Environment.GetEnvironmentVariable("WWW_MAP") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = rule.IndexOf('=');
                if (eq > 0 && url.StartsWith(rule.Substring(0, eq))) { url = rule.Substring(eq + 1) + url.Substring(eq); break; }
            }
            try
            {
                if (url.StartsWith("http://") || url.StartsWith("https://"))
                {
                    var response = client.GetAsync(url).GetAwaiter().GetResult();
                    text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                else
                {
                    string path = url.StartsWith("file://") ? url.Substring(7) : url;
                    int q = path.IndexOf('?');
                    text = File.ReadAllText(q >= 0 ? path.Substring(0, q) : path);
                }
            }
            catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
            isDone = true;
        }
    }
}
