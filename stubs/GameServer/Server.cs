// Stand-in for the game's servers: a small HTTP/1.1 server on loopback with a route table keyed by path prefix.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
    public class HttpRequest
    {
        public string Method;
        public string Path;
        public string Query = string.Empty;
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Body = new byte[0];
    }

    public class HttpResponse
    {
        public int Status = 200;
        public string ContentType = "application/octet-stream";
        public Dictionary<string, string> Headers = new Dictionary<string, string>();
        public byte[] Body = new byte[0];

        public static HttpResponse Text(string text, int status = 200)
        {
            return new HttpResponse { Status = status, ContentType = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(text) };
        }
    }

    public class Server : IDisposable
    {
        private TcpListener listener;
        private readonly List<KeyValuePair<string, Func<HttpRequest, HttpResponse>>> routes = new List<KeyValuePair<string, Func<HttpRequest, HttpResponse>>>();
        private readonly List<string> requests = new List<string>();

        public int Port { get; private set; }

        public string BaseUrl
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        // "METHOD /path?query" of every request received, in order.
        public List<string> Requests
        {
            get { lock (requests) { return new List<string>(requests); } }
        }

        public void ClearRequests()
        {
            lock (requests) { requests.Clear(); }
        }

        // The longest matching prefix answers a request.
        public void Route(string pathPrefix, Func<HttpRequest, HttpResponse> handler)
        {
            lock (routes)
            {
                routes.Add(new KeyValuePair<string, Func<HttpRequest, HttpResponse>>(pathPrefix, handler));
                routes.Sort((a, b) => b.Key.Length.CompareTo(a.Key.Length));
            }
        }

        // port 0: any free port. A fixed port is taken again at once after a stop (its closed connections wait).
        public void Start(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            TcpListener l = listener;
            Task.Run(() => AcceptLoop(l));
        }

        public void Stop()
        {
            if (listener != null)
            {
                listener.Stop();
                listener = null;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private async Task AcceptLoop(TcpListener l)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await l.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    HttpRequest req = ReadRequest(stream);
                    if (req == null)
                    {
                        return;
                    }
                    lock (requests) { requests.Add(req.Method + " " + req.Path + (req.Query.Length > 0 ? "?" + req.Query : string.Empty)); }
                    WriteResponse(stream, Handle(req));
                }
                catch (IOException)
                {
                }
            }
        }

        private HttpResponse Handle(HttpRequest req)
        {
            Func<HttpRequest, HttpResponse> handler = null;
            lock (routes)
            {
                foreach (var route in routes)
                {
                    if (req.Path.StartsWith(route.Key, StringComparison.Ordinal))
                    {
                        handler = route.Value;
                        break;
                    }
                }
            }
            if (handler == null)
            {
                return HttpResponse.Text("not found", 404);
            }
            try
            {
                return handler(req) ?? HttpResponse.Text("not found", 404);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[server] " + req.Path + ": " + e);
                return HttpResponse.Text(e.Message, 500);
            }
        }

        private static HttpRequest ReadRequest(Stream stream)
        {
            string line = ReadLine(stream);
            if (string.IsNullOrEmpty(line))
            {
                return null;
            }
            string[] parts = line.Split(' ');
            HttpRequest req = new HttpRequest { Method = parts[0] };
            string target = parts.Length > 1 ? parts[1] : "/";
            int q = target.IndexOf('?');
            req.Path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q));
            req.Query = q < 0 ? string.Empty : target.Substring(q + 1);
            while (!string.IsNullOrEmpty(line = ReadLine(stream)))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    req.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
            }
            string length;
            if (req.Headers.TryGetValue("Content-Length", out length) && int.Parse(length) > 0)
            {
                req.Body = new byte[int.Parse(length)];
                stream.ReadExactly(req.Body, 0, req.Body.Length);
            }
            return req;
        }

        private static string ReadLine(Stream stream)
        {
            List<byte> bytes = new List<byte>();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                if (b != '\r')
                {
                    bytes.Add((byte)b);
                }
            }
            return b < 0 && bytes.Count == 0 ? null : Encoding.UTF8.GetString(bytes.ToArray());
        }

        private static void WriteResponse(Stream stream, HttpResponse res)
        {
            StringBuilder head = new StringBuilder();
            head.Append("HTTP/1.1 ").Append(res.Status).Append(res.Status == 200 ? " OK" : " Error").Append("\r\n");
            head.Append("Content-Type: ").Append(res.ContentType).Append("\r\n");
            head.Append("Content-Length: ").Append(res.Body.Length).Append("\r\n");
            foreach (var h in res.Headers)
            {
                head.Append(h.Key).Append(": ").Append(h.Value).Append("\r\n");
            }
            head.Append("Connection: close\r\n\r\n");
            byte[] bytes = Encoding.ASCII.GetBytes(head.ToString());
            stream.Write(bytes, 0, bytes.Length);
            stream.Write(res.Body, 0, res.Body.Length);
            stream.Flush();
        }
    }
}
