// Stand-in for the resource manager's ResmgrNative: version check, download and cache of resource groups.
//
// Version list (plain UTF-8 text), the same on the resource server (<base>ver.txt) and in the cache (<cacheurl>/ver.txt):
//   ver <n>
//   <group>/<name> <size> <hash>      one line a file; <name> may hold sub-folders; <hash> = base64 SHA-1 of the bytes
// A file is fetched from <base><group>/<name>_<ver>?<ms> (the form BaseCheckDownLoad builds) and cached at
// <cacheurl>/<group>/<name>. Requests go through WWW; their callbacks run in Update, on the main thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class ResmgrNative
{
    public const string ListName = "ver.txt";

    public static ResmgrNative Instance { get; } = new ResmgrNative();

    public class TaskState
    {
        public int taskcount;
        public int downloadcount;
        public float currProcess;

        public void Clear()
        {
            taskcount = 0;
            downloadcount = 0;
            currProcess = 0;
        }
    }

    private class Pending
    {
        public WWW www;
        public bool task;
        public Action<WWW> done;
    }

    public LocalVersion verLocal = new LocalVersion();
    public RemoteVersion verRemote = new RemoteVersion();
    public TaskState taskState = new TaskState();
    public SHA1 sha1 = SHA1.Create();

    private string baseUrl = string.Empty;
    private bool checkCache;
    private readonly List<Pending> pending = new List<Pending>();
    private Action onTasksFinish;

    public string cacheurl
    {
        get { return Path.Combine(Application.persistentDataPath, "cache"); }
    }

    // Fetches the version list from url, keeps the wanted groups in verRemote and reloads verLocal from the cache.
    // checkCache: a file whose cached copy is missing is downloaded again.
    public void BeginInit(string url, Action<Exception> onFinish, string[] groups, int threads, bool checkCache)
    {
        baseUrl = url;
        this.checkCache = checkCache;
        verLocal.Load();
        verRemote = new RemoteVersion();
        Debug.Log("[Resmgr] version check: " + url + ListName + " (local ver " + verLocal.ver + ")");
        Fetch(url + ListName + "?" + Stamp(), false, www =>
        {
            if (www.error != null)
            {
                Debug.LogWarning("[Resmgr] version list failed: " + www.error);
                onFinish(new Exception(www.error));
                return;
            }
            verRemote.Parse(www.text, groups);
            foreach (RemoteVersion.Group g in verRemote.groups.Values)
            {
                Debug.Log("[Resmgr] remote ver " + verRemote.ver + ", group " + g.name + ": " + g.files.Count + " files");
            }
            onFinish(null);
        });
    }

    public IList<LocalVersion.ResInfo> GetNeedDownloadRes(string[] groups)
    {
        return Compare(verRemote, groups);
    }

    // Files of the groups packed with the program (Application.streamingAssetsPath: ver.txt and the files) that
    // the cache lacks; ResInfo.Download(cb, update, true) copies them.
    public IList<LocalVersion.ResInfo> GetLocaloadRes(string[] groups)
    {
        RemoteVersion packed = new RemoteVersion();
        string list = Path.Combine(Application.streamingAssetsPath, ListName);
        if (File.Exists(list))
        {
            packed.Parse(File.ReadAllText(list), groups);
        }
        verLocal.Load();
        return Compare(packed, groups);
    }

    private List<LocalVersion.ResInfo> Compare(RemoteVersion source, string[] groups)
    {
        List<LocalVersion.ResInfo> list = new List<LocalVersion.ResInfo>();
        foreach (string name in groups)
        {
            RemoteVersion.Group group;
            if (!source.groups.TryGetValue(name, out group))
            {
                continue;
            }
            LocalVersion.VerInfo local = verLocal.GetGroup(name);
            foreach (RemoteVersion.Group.FileInfo file in group.files.Values)
            {
                LocalVersion.ResInfo info;
                if (!local.listfiles.TryGetValue(file.name, out info))
                {
                    info = new LocalVersion.ResInfo { group = name, name = file.name };
                    local.listfiles[file.name] = info;
                }
                if (info.hash != file.hash || info.size != file.length || (checkCache && !File.Exists(Path.Combine(cacheurl, name + "/" + file.name))))
                {
                    info.needupdate = true;
                    list.Add(info);
                }
            }
            Debug.Log("[Resmgr] group " + name + ": " + list.Count + " of " + group.files.Count + " files to fetch");
        }
        return list;
    }

    public void LoadFromRemote(string path, string tag, Action<WWW, string> onLoad, string version)
    {
        Debug.Log("[Resmgr] download " + baseUrl + path);
        Fetch(baseUrl + path, true, www => onLoad(www, tag));
    }

    internal void Fetch(string url, bool task, Action<WWW> done)
    {
        if (task)
        {
            taskState.taskcount++;
        }
        pending.Add(new Pending { www = new WWW(url), task = task, done = done });
    }

    internal static string Stamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
    }

    public void SaveToCache(string path, byte[] bytes)
    {
        string file = Path.Combine(cacheurl, path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, bytes);
        Debug.Log("[Resmgr] cached " + path + " (" + bytes.Length + " bytes, sha1 " + Convert.ToBase64String(sha1.ComputeHash(bytes)) + ")");
    }

    public void LoadBytesFromCache(string path, string name, Action<byte[], string> onLoad)
    {
        string file = Path.Combine(cacheurl, path);
        if (!File.Exists(file))
        {
            Debug.LogWarning("[Resmgr] not in the cache: " + file);
            return;
        }
        byte[] bytes = File.ReadAllBytes(file);
        Debug.Log("[Resmgr] read from the cache: " + file + " (" + bytes.Length + " bytes)");
        onLoad(bytes, Encoding.UTF8.GetString(bytes));
    }

    // Calls onFinish on the main thread once no download is in flight.
    public void WaitForTaskFinish(Action onFinish)
    {
        onTasksFinish = onFinish;
    }

    public void Update()
    {
        float process = 0;
        foreach (Pending p in pending.ToArray())
        {
            if (!pending.Contains(p))
            {
                continue;
            }
            if (!p.www.isDone)
            {
                process += p.task ? p.www.progress : 0;
                continue;
            }
            pending.Remove(p);
            if (p.task)
            {
                taskState.downloadcount++;
            }
            p.done(p.www);
        }
        taskState.currProcess = process;
        if (onTasksFinish != null && !pending.Exists(p => p.task))
        {
            Action finish = onTasksFinish;
            onTasksFinish = null;
            finish();
        }
    }

    // Drops the requests in flight and their callbacks.
    public void Clear()
    {
        foreach (Pending p in pending)
        {
            p.www.Dispose();
        }
        pending.Clear();
        taskState.Clear();
        onTasksFinish = null;
    }
}
