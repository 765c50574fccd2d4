using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Opens the bundles of the resource group "common" that the launcher cached: the config tables
/// (AbResType.CONFIG) and the prefab bundle (AbResType.UI_Prefab). Assets asked for without a
/// bundle come from the prefab bundle, else from Resources.
/// </summary>
public class ResManager
{
    public static AssetBundle ConfigAssetBundle;
    public static AssetBundle PrefabAssetBundle;

    private static AssetBundle Open(string name)
    {
        string path = Path.Combine(ResmgrNative.Instance.cacheurl, name);
        return Directory.Exists(path) || File.Exists(path) ? AssetBundle.CreateFromFile(path) : null;
    }

    /// <summary>
    /// Opens the config bundle and hands over to onConfigReady, then opens the prefab bundle and
    /// reports onResOk.
    /// </summary>
    public static void LoadRes(Action onResOk, Action onConfigReady)
    {
        ConfigAssetBundle = Open(AbResType.CONFIG.TrimEnd('/'));
        if (ConfigAssetBundle == null)
        {
            throw new FileNotFoundException("config bundle missing", AbResType.CONFIG);
        }
        onConfigReady();
        PrefabAssetBundle = Open(AbResType.UI_Prefab);
        onResOk();
    }

    public static T GetResouse<T>(string name, AssetBundle ab = null) where T : UnityEngine.Object
    {
        T res = null;
        AssetBundle bundle = ab ?? PrefabAssetBundle;
        if (bundle != null)
        {
            res = bundle.Load(name, typeof(T)) as T;
        }
        if (res == null && ab == null)
        {
            res = Resources.Load<T>(name);
        }
        return res;
    }

    public static GameObject GetGameObj(string name, AssetBundle ab = null)
    {
        GameObject prefab = GetResouse<GameObject>(name, ab);
        return prefab != null ? (GameObject)UnityEngine.Object.Instantiate(prefab) : null;
    }

    /// <summary>
    /// The config tables are parsed once; their bundle is let go.
    /// </summary>
    public static void UnloadAssetBundle()
    {
        if (ConfigAssetBundle != null)
        {
            ConfigAssetBundle.Unload(false);
            ConfigAssetBundle = null;
        }
    }

    public static void Unload()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
}
