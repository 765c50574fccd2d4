/*
 * Loads Unity asset bundles through WWW and caches them per URL in a static dictionary, with
 * helpers that pull objects out of a loaded bundle. The first request for a URL creates a cache
 * entry and starts a coroutine on Driver.Instance, so Driver must already exist. Later requests
 * for the same URL only attach their callbacks to that entry until the bundle arrives.
 * CacheLoadingDic_ResetCount zeroes every use count, so calling it before CacheLoadingDic_Clear
 * makes Clear unload every loaded bundle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class AbResMgr
{
    /// <summary>
    /// Private by default, so only Instance() constructs it. It builds a URL-form base directory
    /// for each platform: inside the APK on Android, the Raw folder on iOS and StreamingAssets/pc
    /// elsewhere.
    /// </summary>
    AbResMgr()
    {
        //init paths
        if (Application.platform == RuntimePlatform.Android)
        {
            DirAbRes = "jar:file://" + Application.dataPath + "!/assets/android";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            DirAbRes = "file:///" + Application.dataPath + "/Raw/ios";
        }
        else
        {
            DirAbRes = "file://" + Application.dataPath + "/StreamingAssets/pc";
        }
    }

    static AbResMgr _instance = null;

    /// <summary>
    /// Inserts and lookups use the requested URL, while removals use the entry's resName, so an
    /// entry is only dropped when the two match.
    /// </summary>
    static private Dictionary<string, AbCacheInfo> m_dictCacheLoading = new Dictionary<string, AbCacheInfo>();


    static public void CacheLoadingDic_Clear()
    {
        List<AbCacheInfo> toUnload = new List<AbCacheInfo>();
        // Entries are gathered first and removed afterwards because removing from a Dictionary
        // while enumerating it throws.
        foreach (KeyValuePair<string, AbCacheInfo> kv in m_dictCacheLoading)
        {
            AbCacheInfo ac = kv.Value;
            if (ac.ab != null)
            {
                if (ac.usedNum == 0)    //清除所有缓存AssetBundle
                {
                    toUnload.Add(kv.Value);
                    // Unload(false) frees the bundle but keeps objects already loaded from it.
                    ac.ab.Unload(false);
                }
            }
            else
            {
                // Entries without a bundle, such as loads still in flight, are dropped as well.
                toUnload.Add(kv.Value);
            }
        }

        for (int i = 0; i < toUnload.Count; i++)
        {
            m_dictCacheLoading.Remove(toUnload[i].resName);
            toUnload[i].Release();
        }

        toUnload.Clear();

        Resources.UnloadUnusedAssets();
    }

    static public void CacheLoadingDic_ResetCount()
    {
        foreach (KeyValuePair<string, AbCacheInfo> kv in m_dictCacheLoading)
        {
            AbCacheInfo ac = kv.Value;
            ac.usedNum = 0;
        }
    }

    public void ClearCache()
    {
        Resources.UnloadUnusedAssets();
        Debug.Log("UnloadUnusedAssets!!!");
        System.GC.Collect();
        Debug.Log("System.GC.Collect!!!");
    }

    private static void ClearCacheImp()
    {
        Caching.CleanCache();
    }

    static public AbResMgr Instance()
    {
        if (_instance == null)
        {
            _instance = new AbResMgr();
        }

        return _instance;
    }

    static public string m_dirRes;

    public string DirAbRes
    {
        set
        {
            m_dirRes = value;
        }

        get
        {
            return m_dirRes;
        }
    }

    //唯一缓存控制接口
    public AssetBundle LoadCacheAb(string url, NotifyHandlerString callBackFun)
    {
        // Returns the bundle when it is already loaded, otherwise null. Example: the first call
        // starts the coroutine and returns null; a second call during loading only adds its
        // callback and returns null; a call after loading returns the bundle and does not invoke
        // the callback.
        AbCacheInfo ac = null;
        m_dictCacheLoading.TryGetValue(url, out ac);

        if (ac != null)
        {
            if (ac.ab == null) //添加外加通知
            {
                ac.addCB(callBackFun);
            }
        }
        else
        {
            ac = AbCacheInfo.NewCacheAb(url, callBackFun, null);
            m_dictCacheLoading.Add(url, ac);

            Driver.Instance.StartCoroutine(LoadCacheAB(ac, callBackFun, null));
        }

        return ac.ab;
    }

    //唯一缓存控制接口UnityAction<AssetBundle>
    public int LoadCacheAb(string url, UnityEngine.Events.UnityAction<AssetBundle> OnFinished)
    {
        // Unlike the overload above, a cached bundle is handed to OnFinished at once, and the
        // return value is always 1.
        AbCacheInfo ac = null;
        m_dictCacheLoading.TryGetValue(url, out ac);

        if (ac != null)
        {
            if (ac.ab == null)
            {
                ac.addAction(OnFinished);
            }
            else
            {
                OnFinished(ac.ab);
            }
        }
        else
        {
            ac = AbCacheInfo.NewCacheAb(url, null, OnFinished);
            m_dictCacheLoading.Add(url, ac);

            Driver.Instance.StartCoroutine(LoadCacheAB(ac, null, OnFinished));
        }

        return 1;
    }

    /// <summary>
    /// On failure the entry is removed so a later request retries, and callbacks are still notified
    /// with a null bundle.
    /// </summary>
    private IEnumerator LoadCacheAB(AbCacheInfo ac, NotifyHandlerString callBackFun, UnityEngine.Events.UnityAction<AssetBundle> actionCB)
    {
        WWW pwww = new WWW(ac.path);

        yield return pwww;

        if (pwww != null)
        {
            if (pwww.assetBundle == null || pwww.error != null)
            {
                Debug.LogError("loadAssetBundle error path:" + ac.path);
                m_dictCacheLoading.Remove(ac.resName);
                ac.doPostLoad(ac.resName, null);
            }
            else
            {
                ac.doPostLoad(ac.resName, pwww.assetBundle);
            }
            pwww.Dispose();
        }
        else
        {
            Debug.LogError("www error path:" + ac.path);
            m_dictCacheLoading.Remove(ac.resName);
            ac.doPostLoad(ac.resName, null);
        }
    }

    /// <summary>
    /// Reads the whole file into a buffer sized from the stream length, using one Read call.
    /// </summary>
    private byte[] LoadDirect(string filePath)
    {
        using (Stream s = File.OpenRead(filePath))
        {
            var data = new byte[s.Length];
            s.Read(data, 0, (int)s.Length);
            return data;
        }
    }

    public delegate void NotifyHandlerString(string text);

    /// <summary>
    /// Returns a fresh instance, never the bundle's own object; a null bundle or a missing asset
    /// logs a warning and gives null.
    /// </summary>
    static public GameObject GetGameObj(AssetBundle ab, string resName)
    {
        if (ab == null)
        {
            Debug.LogWarning("AssetBunlde resource failed: " + resName);

            return null;
        }

        UnityEngine.Object pbj = ab.Load(resName, typeof(GameObject));

        if (pbj == null)
        {
            Debug.LogWarning("AssetBunlde Instantiate resource failed: " + resName);

            return null;
        }

        return (GameObject)UnityEngine.Object.Instantiate(pbj);
    }

    static public T GetResouse<T>(AssetBundle ab, string resName) where T : UnityEngine.Object
    {
        if (ab == null)
        {
            Debug.LogWarning("AssetBunlde resource failed: " + resName);

            return null;
        }

        // Because of the as cast, an asset of another type comes back null, and the asset itself
        // is returned rather than a copy.
        T pbj = ab.Load(resName, typeof(T)) as T;

        if (pbj == null)
        {
            Debug.LogWarning("AssetBunlde Instantiate resource failed: " + resName);

            return null;
        }

        return pbj;
    }

    static public Texture2D GetTexture(AssetBundle ab, string resName)
    {
        // There is no null check here, so the caller must pass a loaded bundle.
        return ab.Load(resName) as Texture2D;
    }
}
