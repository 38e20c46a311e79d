// Stand-in for Unity's UnityEngine.WWW and WWWForm (engine stand-in; plain, draws nothing). file:// URLs read the local
// file, http URLs make a real request with HttpClient (which honours http_proxy) in the background; EngineHost.Step waits
// for the requests in flight before each frame, and their replies show from that frame on.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        internal static readonly List<WWW> inFlight = new List<WWW>();

        Task task;
        byte[] resultBytes;
        string resultError;
        Dictionary<string, string> resultHeaders;
        AssetBundle bundle;

        public string url { get; }
        /// <summary>
        /// isDone turns true for http and https requests only when WaitForRequests runs before a
        /// frame, not as soon as the download ends as in Unity.
        /// </summary>
        public bool isDone { get; private set; }
        /// <summary>
        /// Only 0 or 1, unlike Unity, where progress climbs through fractions while the download
        /// runs.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, null, null) { }

        public WWW(string url, WWWForm form)
            : this(url, null, null, new FormUrlEncodedContent(form.fields)) { }

        // A body makes a POST (with those headers), no body a GET.
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
            : this(url, postData, headers, postData == null ? null : new ByteArrayContent(postData)) { }

        WWW(string url, byte[] postData, Dictionary<string, string> headers, HttpContent content)
        {
            this.url = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = url.Substring(7);
                try { bytes = File.ReadAllBytes(path); }
                catch (Exception e) { error = e is FileNotFoundException || e is DirectoryNotFoundException ? "Cannot open file " + path : e.Message; }
                isDone = true;
            }
            else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                task = Fetch(url, content, headers);
                inFlight.Add(this);
            }
            else
            {
                error = "Cannot connect to destination host (unsupported URL " + url + ")";
                isDone = true;
            }
        }

        async Task Fetch(string url, HttpContent content, Dictionary<string, string> headers)
        {
            try
            {
                using var req = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = content };
                if (headers != null)
                    foreach (var h in headers)
                    {
                        if (string.IsNullOrEmpty(h.Key) || string.IsNullOrEmpty(h.Value)) continue;
                        try
                        {
                            if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                        catch (Exception) { }
                    }
                using HttpResponseMessage resp = await client.SendAsync(req).ConfigureAwait(false);
                resultBytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                var hs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var h in resp.Headers.Concat(resp.Content.Headers)) hs[h.Key] = string.Join(", ", h.Value);
                hs["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                resultHeaders = hs;
                if (!resp.IsSuccessStatusCode) resultError = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (Exception e)
            {
                resultError = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message;
            }
        }

        // Before each frame: waits (up to 15 s in all) for the requests in flight, and shows the replies of those done.
        internal static void WaitForRequests()
        {
            var clock = Stopwatch.StartNew();
            foreach (WWW w in inFlight.ToArray())
            {
                int left = 15000 - (int)clock.ElapsedMilliseconds;
                if (!w.task.IsCompleted && (left <= 0 || !w.task.Wait(left))) continue;
                w.bytes = w.resultBytes ?? new byte[0];
                w.error = w.resultError;
                if (w.resultHeaders != null) w.responseHeaders = w.resultHeaders;
                w.isDone = true;
                inFlight.Remove(w);
            }
        }

        // The downloaded bytes opened as a bundle (a zip of assets).
        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && isDone && error == null)
                {
                    try { bundle = new AssetBundle(bytes); }
                    catch (Exception e) { Debug.LogError("WWW.assetBundle: " + url + " is not a bundle: " + e.Message); }
                }
                return bundle;
            }
        }

        /// <summary>
        /// Does nothing here, unlike Unity, where Dispose aborts a download in progress; a disposed
        /// request stays in inFlight until it completes.
        /// </summary>
        public void Dispose() { }

        public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s);
    }
}
