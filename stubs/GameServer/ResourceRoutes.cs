// Stand-in for the game's resource server (CDN): the version list and the files of each group folder.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace GameServer
{
    // Routes under /res/: "ver.txt" is the version list (format in stubs/Resmgr/ResmgrNative.cs), computed at start
    // from the files of each top folder (a group); "<group>/<name>_<ver>" is the file <folder>/<group>/<name>
    // (the "_<ver>" suffix and the query only keep caches from answering).
    public class ResourceRoutes
    {
        public const string Prefix = "/res/";
        public const string ListName = "ver.txt";

        private readonly string folder;
        private readonly Server server;

        public string VersionList { get; private set; }

        public string Url
        {
            get { return server.BaseUrl + Prefix.TrimStart('/'); }
        }

        public ResourceRoutes(Server server, string folder, int version = 1)
        {
            this.server = server;
            this.folder = Path.GetFullPath(folder);
            VersionList = BuildList(this.folder, version);
            server.Route(Prefix, Handle);
        }

        public static string BuildList(string folder, int version)
        {
            StringBuilder list = new StringBuilder("ver " + version + "\n");
            if (Directory.Exists(folder))
            {
                string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    string name = Path.GetRelativePath(folder, file).Replace('\\', '/');
                    if (name.Contains('/'))
                    {
                        byte[] bytes = File.ReadAllBytes(file);
                        list.Append(name).Append(' ').Append(bytes.Length).Append(' ').Append(Convert.ToBase64String(SHA1.HashData(bytes))).Append('\n');
                    }
                }
            }
            return list.ToString();
        }

        private HttpResponse Handle(HttpRequest req)
        {
            string name = req.Path.Substring(Prefix.Length);
            if (name == ListName)
            {
                return HttpResponse.Text(VersionList);
            }
            string file = Path.Combine(folder, Regex.Replace(name, "_[0-9]+$", string.Empty));
            return File.Exists(file) ? new HttpResponse { Body = File.ReadAllBytes(file) } : null;
        }
    }
}
