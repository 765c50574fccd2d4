using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UnityNetwork
{
    // The HTTP side of NetManager: POSTs a body and keeps the session cookie (wire format in NetManager.cs).
    public class HttpClient
    {
        public static bool HaveCookie = false;
        // "Cookie" -> "name=value" of the session, also appended to upload URLs.
        public static Dictionary<string, string> SelfCookie = new Dictionary<string, string> { { "Cookie", string.Empty } };
        // Key of the encrypted channel; null when no key resource ships, and bodies travel plain.
        public static byte[] defaultEnKey;

        static readonly System.Net.Http.HttpClient client = new System.Net.Http.HttpClient(new HttpClientHandler { UseCookies = false })
        {
            Timeout = TimeSpan.FromSeconds(10)
        };

        public class Reply
        {
            public byte[] Body;
            public string Cookie;
        }

        // Throws HttpRequestException when there is no answer or its status is not a success.
        public static async Task<Reply> Post(string url, byte[] body, string cookie)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(body) };
            request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            if (!string.IsNullOrEmpty(cookie))
            {
                request.Headers.Add("Cookie", cookie);
            }
            using (var response = await client.SendAsync(request))
            {
                response.EnsureSuccessStatusCode();
                var reply = new Reply { Body = await response.Content.ReadAsByteArrayAsync() };
                IEnumerable<string> cookies;
                if (response.Headers.TryGetValues("Set-Cookie", out cookies))
                {
                    reply.Cookie = cookies.First().Split(';')[0].Trim();
                }
                return reply;
            }
        }
    }
}
