// Stand-in for the resource manager's RemoteVersion: the version list of the resource server.
using System;
using System.Collections.Generic;

public class RemoteVersion
{
    public int ver;
    public Dictionary<string, Group> groups = new Dictionary<string, Group>();

    public class Group
    {
        public string name;
        public Dictionary<string, FileInfo> files = new Dictionary<string, FileInfo>();

        public class FileInfo
        {
            public string name;
            public int length;
            public string hash;
        }
    }

    // Reads a version list (format in ResmgrNative.cs), keeping the wanted groups (all when wanted is null).
    public void Parse(string text, string[] wanted)
    {
        groups.Clear();
        foreach (string line in text.Split('\n'))
        {
            string[] f = line.Trim().Split(' ');
            if (f.Length == 2 && f[0] == "ver")
            {
                ver = int.Parse(f[1]);
            }
            if (f.Length < 3 || f[^1].Length == 0)
            {
                continue;
            }
            string path = string.Join(" ", f, 0, f.Length - 2);
            int slash = path.IndexOf('/');
            string name = path.Substring(0, slash);
            if (wanted != null && Array.IndexOf(wanted, name) < 0)
            {
                continue;
            }
            Group group;
            if (!groups.TryGetValue(name, out group))
            {
                groups[name] = group = new Group { name = name };
            }
            string file = path.Substring(slash + 1);
            group.files[file] = new Group.FileInfo { name = file, length = int.Parse(f[^2]), hash = f[^1] };
        }
    }
}
