/*
 * Caches loaded asset bundles by resource name in one shared dictionary, with one entry per name.
 * NewCacheAb finds or creates an entry and queues callbacks on it. doPostLoad stores the bundle,
 * runs each queued callback once and empties the queues. Release counts down; when it frees, it
 * unloads the bundle, disposes the download and removes the entry through the manager, whose
 * Remove releases once more.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

using UnityEngine.Events;

public partial class AbCacheInfo
{
	public string resName;

	public AssetBundle ab;

	public WWW pWWW;

	public short usedNum;

	public string path
	{
		get
		{
			// Rebuilt on every read from the cache location and resName plus the ".unity3d"
			// suffix.
			return Path.Combine(ResmgrNative.Instance.cacheurl , resName + ".unity3d");
		}
	}

	private UnityAction<AssetBundle> actionCB;

	public List<AbResMgr.NotifyHandlerString> listCallBack;

	public void addAction(UnityAction<AssetBundle> act)
	{
		if (actionCB == null)
		{
			actionCB = act;
		}
		else
		{
			actionCB += act;
		}
	}

	public void doPostLoad(string path, AssetBundle src)
	{
		if (ab != src)
		{
			ab = src;
		}

		// String callbacks get the path argument, while the action gets the stored bundle; both
		// are emptied so a later load does not rerun them.
		if (listCallBack != null)
		{
			for (var i = 0; i < listCallBack.Count; i++)
			{
				if (listCallBack[i] != null)
				{
					listCallBack[i]((path));
				}
			}
			listCallBack.Clear();
		}

		if (actionCB != null)
		{
			actionCB(ab);
			actionCB = null;
		}
	}

	public static AbCacheInfo NewCacheAb(string resName, AbResMgr.NotifyHandlerString callBackFun, UnityAction<AssetBundle> act2)
	{
		var ac = AbCacheInfoMgr.Instance.Find(resName);
		if (ac == null)
		{
			ac = new AbCacheInfo()
			{
				resName = resName,
			};
			// Add retains the entry, so a new entry starts with refCount 1.
			AbCacheInfoMgr.Instance.Add(resName, ac);
		}
		if (callBackFun != null)
		{
			ac.addCB(callBackFun);
		}

		if (act2 != null)
		{
			ac.addAction(act2);
		}
		return ac;
	}

	short refCount;

	public void Release()
	{
		refCount--;
		// Example: a count of 1 drops to 0 and frees everything; Remove then releases again,
		// taking the count from 0 to -1, which skips this block and ends the chain.
		if (refCount == 0)
		{
			if (listCallBack != null)
			{
				listCallBack.Clear();
			}

			if (actionCB != null)
			{
				actionCB = null;
			}

			if (ab != null)
			{
				ab.Unload(false);
				ab = null;
			}

			if (pWWW != null)
			{
				pWWW.Dispose();
				pWWW = null;
			}
			AbCacheInfoMgr.Instance.Remove(resName);
		}
	}

	public int Retain()
	{
		refCount++;
		return refCount;
	}
}

public class AbCacheInfoMgr
{
	Dictionary<string, AbCacheInfo> m_dictABs = new Dictionary<string, AbCacheInfo>();

	public static AbCacheInfoMgr Instance = new AbCacheInfoMgr();

	public void Add(string key, AbCacheInfo ac)
	{
		ac.Retain();
		m_dictABs.Add(key, ac);
	}

	public void Clear()
	{
		if (m_dictABs.Count > 0)
		{
			// Copied into a list because Release can call Remove, which changes the dictionary
			// during enumeration.
			var abList = new List<AbCacheInfo>();
			foreach (var each in m_dictABs)
			{
				abList.Add(each.Value);
			}
			ClearListAbCacheInfo(abList);
		}
		Resources.UnloadUnusedAssets();
	}

	static void ClearListAbCacheInfo(List<AbCacheInfo> list)
	{
		for (int i = list.Count - 1; i >= 0; i--)
		{
			list[i].Release();
		}
		list.Clear();
	}

	public AbCacheInfo Find(string key)
	{
		AbCacheInfo ac = null;
		m_dictABs.TryGetValue(key,out ac);
		return ac;
	}

	public void Remove(string key)
	{
		var ac = Find(key);
		if (ac != null)
		{
			m_dictABs.Remove(key);
			ac.Release();
		}
	}
}
