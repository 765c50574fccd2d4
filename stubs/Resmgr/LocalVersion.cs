// Stand-in for the resource manager's LocalVersion: the version list of the cached files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class LocalVersion
{
    public enum ResState
    {
        ResState_None,
        ResState_UseDownloaded,
    }

    public class ResInfo
    {
        public string group;
        public string name;
        public int size;
        public string hash = string.Empty;
        public float progress;
        public ResState state;
        public bool needupdate;

        // Fetches the file (from the resource server, or from the packed files when fromLocal), caches it and
        // records its size and hash; updateVerInfo saves the local list.
        public void Download(Action<ResInfo, Exception> onDown, bool updateVerInfo, bool fromLocal)
        {
            ResmgrNative mgr = ResmgrNative.Instance;
            Action<WWW, string> done = (www, tag) =>
            {
                Exception err = www.error != null ? new Exception(www.error + " " + www.url) : null;
                if (err == null)
                {
                    byte[] bytes = www.bytes;
                    mgr.SaveToCache(group + "/" + name, bytes);
                    size = bytes.Length;
                    hash = Convert.ToBase64String(mgr.sha1.ComputeHash(bytes));
                    progress = 1;
                    state = ResState.ResState_UseDownloaded;
                    needupdate = false;
                    if (updateVerInfo)
                    {
                        mgr.verLocal.SaveGroup(group);
                    }
                }
                onDown(this, err);
            };
            if (fromLocal)
            {
                mgr.Fetch("file://" + Path.Combine(Application.streamingAssetsPath, group, name), true, www => done(www, string.Empty));
            }
            else
            {
                mgr.LoadFromRemote(group + "/" + name + "_" + mgr.verLocal.ver + "?" + ResmgrNative.Stamp(), string.Empty, done, string.Empty);
            }
        }
    }

    public class VerInfo
    {
        public string group;
        public Dictionary<string, ResInfo> listfiles = new Dictionary<string, ResInfo>();
    }

    public int ver;
    public Dictionary<string, VerInfo> groups = new Dictionary<string, VerInfo>();

    private string ListPath
    {
        get { return Path.Combine(ResmgrNative.Instance.cacheurl, ResmgrNative.ListName); }
    }

    public void Load()
    {
        RemoteVersion list = new RemoteVersion();
        if (File.Exists(ListPath))
        {
            list.Parse(File.ReadAllText(ListPath), null);
        }
        ver = list.ver;
        groups.Clear();
        foreach (RemoteVersion.Group g in list.groups.Values)
        {
            VerInfo info = GetGroup(g.name);
            foreach (RemoteVersion.Group.FileInfo f in g.files.Values)
            {
                info.listfiles[f.name] = new ResInfo { group = g.name, name = f.name, size = f.length, hash = f.hash, state = ResState.ResState_UseDownloaded };
            }
        }
    }

    public VerInfo GetGroup(string group)
    {
        VerInfo info;
        if (!groups.TryGetValue(group, out info))
        {
            groups[group] = info = new VerInfo { group = group };
        }
        return info;
    }

    // The groups are up to date with the remote list: take its version number and save.
    public void Save(string[] saveGroups)
    {
        if (Array.TrueForAll(saveGroups, g => ResmgrNative.Instance.verRemote.groups.ContainsKey(g)))
        {
            ver = ResmgrNative.Instance.verRemote.ver;
        }
        SaveGroup(null);
    }

    // Writes the whole list (all groups live in one file); a file not yet fetched has no hash and is left out.
    public void SaveGroup(string group)
    {
        StringBuilder text = new StringBuilder("ver " + ver + "\n");
        foreach (VerInfo g in groups.Values)
        {
            foreach (ResInfo f in g.listfiles.Values)
            {
                if (f.hash.Length > 0)
                {
                    text.Append(g.group).Append('/').Append(f.name).Append(' ').Append(f.size).Append(' ').Append(f.hash).Append('\n');
                }
            }
        }
        Directory.CreateDirectory(Path.GetDirectoryName(ListPath));
        File.WriteAllText(ListPath, text.ToString());
    }
}
