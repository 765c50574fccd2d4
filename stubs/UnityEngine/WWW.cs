// Stand-in for the Unity engine's WWW and WWWForm: real HTTP to loopback hosts only, and file:// reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    // A request started in one frame is finished (done or error) when the next frame begins: Engine.Frame waits for
    // requests in flight (10 s at most) and publishes their results. Hosts other than loopback fail at once.
    public sealed class WWW : IDisposable
    {
        sealed class Result
        {
            public byte[] bytes;
            public string error;
            public Dictionary<string, string> headers = new Dictionary<string, string>();
        }

        static readonly HttpClient http = new HttpClient(new HttpClientHandler { UseCookies = false });
        static readonly List<WWW> inFlight = new List<WWW>();

        readonly string url_;
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        Task<Result> task;
        volatile bool done;
        byte[] bytes_;
        string error_;
        Dictionary<string, string> responseHeaders_ = new Dictionary<string, string>();
        AssetBundle bundle;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            url_ = url;
            Uri uri;
            if (url != null && Path.IsPathRooted(url) && !url.Contains("://"))
            {
                url = "file://" + url;
            }
            if (url == null || !Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                Finish(new Result { error = "<url> malformed" });
                return;
            }
            if (uri.Scheme == "file")
            {
                string path = FilePath(url);
                task = Task.FromResult(ReadFile(path));
            }
            else if (uri.Scheme != "http" && uri.Scheme != "https")
            {
                Finish(new Result { error = "Unsupported URL" });
                return;
            }
            else if (!uri.IsLoopback)
            {
                Finish(new Result { error = "Cannot connect to destination host (only loopback is reached here)" });
                return;
            }
            else
            {
                task = Send(uri, postData, headers, cancel.Token);
            }
            lock (inFlight)
            {
                inFlight.Add(this);
            }
        }

        static string FilePath(string url)
        {
            string path = Uri.UnescapeDataString(url.Substring("file://".Length));
            while (path.StartsWith("//"))
            {
                path = path.Substring(1);
            }
            return path;
        }

        static Result ReadFile(string path)
        {
            if (Directory.Exists(path))
            {
                return new Result { bytes = new byte[0] };
            }
            try
            {
                return new Result { bytes = File.ReadAllBytes(path) };
            }
            catch (Exception e)
            {
                return new Result { error = "Couldn't open file " + path + ": " + e.Message };
            }
        }

        static async Task<Result> Send(Uri uri, byte[] postData, Dictionary<string, string> headers, CancellationToken token)
        {
            Result r = new Result();
            try
            {
                HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                }
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                        {
                            req.Content.Headers.Remove(h.Key);
                            req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                }
                if (req.Content != null && req.Content.Headers.ContentType == null)
                {
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                using (HttpResponseMessage resp = await http.SendAsync(req, token).ConfigureAwait(false))
                {
                    r.bytes = await resp.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                    r.headers["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    foreach (var h in resp.Headers)
                    {
                        r.headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    }
                    foreach (var h in resp.Content.Headers)
                    {
                        r.headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    }
                    if ((int)resp.StatusCode >= 400)
                    {
                        r.error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                r.error = e is OperationCanceledException ? "Request timeout" : "Cannot connect to destination host: " + e.Message;
            }
            return r;
        }

        void Finish(Result r)
        {
            bytes_ = r.bytes ?? new byte[0];
            error_ = r.error;
            responseHeaders_ = r.headers;
            done = true;
        }

        // Waits (10 s at most in all) for the requests in flight and publishes their results.
        internal static void FinishInFlight()
        {
            WWW[] pending;
            lock (inFlight)
            {
                pending = inFlight.ToArray();
                inFlight.Clear();
            }
            DateTime deadline = DateTime.UtcNow.AddSeconds(10);
            foreach (WWW w in pending)
            {
                TimeSpan left = deadline - DateTime.UtcNow;
                if (w.task.Wait(left > TimeSpan.Zero ? left : TimeSpan.Zero))
                {
                    w.Finish(w.task.Result);
                }
                else
                {
                    w.cancel.Cancel();
                    w.Finish(new Result { error = "Request timeout" });
                }
            }
        }

        internal static void CancelAll()
        {
            lock (inFlight)
            {
                foreach (WWW w in inFlight)
                {
                    w.cancel.Cancel();
                }
                inFlight.Clear();
            }
        }

        public string url
        {
            get { return url_; }
        }

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            get { return done ? 1f : 0f; }
        }

        public string error
        {
            get { return error_; }
        }

        public byte[] bytes
        {
            get { return bytes_; }
        }

        public string text
        {
            get
            {
                if (bytes_ == null)
                {
                    return null;
                }
                int skip = bytes_.Length >= 3 && bytes_[0] == 0xEF && bytes_[1] == 0xBB && bytes_[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(bytes_, skip, bytes_.Length - skip);
            }
        }

        public Dictionary<string, string> responseHeaders
        {
            get { return responseHeaders_; }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                if (bytes_ != null)
                {
                    t.LoadImage(bytes_);
                }
                return t;
            }
        }

        // A bundle is a folder or a zip file: a file:// URL opens the path, a downloaded body is read as a zip.
        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && done && error_ == null)
                {
                    bundle = url_.StartsWith("file://") || Path.IsPathRooted(url_)
                        ? AssetBundle.CreateFromFile(url_.StartsWith("file://") ? FilePath(url_) : url_)
                        : AssetBundle.FromZipBytes(bytes_);
                }
                return bundle;
            }
        }

        public void Dispose()
        {
            cancel.Cancel();
        }
    }


    public sealed class WWWForm
    {
        sealed class Part
        {
            public string name;
            public byte[] data;
            public string fileName;
            public string mimeType;
        }

        readonly List<Part> parts = new List<Part>();
        readonly string boundary = "----StandInBoundary" + Guid.NewGuid().ToString("N");
        bool binary;

        public void AddField(string fieldName, string value)
        {
            parts.Add(new Part { name = fieldName, data = Encoding.UTF8.GetBytes(value ?? string.Empty) });
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            binary = true;
            parts.Add(new Part { name = fieldName, data = contents, fileName = fileName ?? "file.dat", mimeType = mimeType ?? "application/octet-stream" });
        }

        // Plain fields are sent url-encoded; with binary data the form is multipart.
        public byte[] data
        {
            get
            {
                if (!binary)
                {
                    List<string> pairs = parts.ConvertAll(p => Uri.EscapeDataString(p.name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(p.data)));
                    return Encoding.UTF8.GetBytes(string.Join("&", pairs));
                }
                MemoryStream ms = new MemoryStream();
                foreach (Part p in parts)
                {
                    StringBuilder head = new StringBuilder();
                    head.Append("--").Append(boundary).Append("\r\n");
                    if (p.fileName == null)
                    {
                        head.Append("Content-Type: text/plain; charset=\"utf-8\"\r\n");
                        head.Append("Content-disposition: form-data; name=\"").Append(p.name).Append("\"\r\n\r\n");
                    }
                    else
                    {
                        head.Append("Content-Type: ").Append(p.mimeType).Append("\r\n");
                        head.Append("Content-disposition: form-data; name=\"").Append(p.name).Append("\"; filename=\"").Append(p.fileName).Append("\"\r\n\r\n");
                    }
                    byte[] h = Encoding.UTF8.GetBytes(head.ToString());
                    ms.Write(h, 0, h.Length);
                    ms.Write(p.data, 0, p.data.Length);
                    ms.Write(Encoding.ASCII.GetBytes("\r\n"), 0, 2);
                }
                byte[] end = Encoding.ASCII.GetBytes("--" + boundary + "--\r\n");
                ms.Write(end, 0, end.Length);
                return ms.ToArray();
            }
        }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Content-Type", binary ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded" }
                };
            }
        }
    }
}
