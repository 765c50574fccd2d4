/*
 * Builds a keyword list per id from the champion configuration and finds which id a name belongs
 * to. Init must run before CheckIconWithName. It splits each entry's Content on '|' into the
 * shared keyDic. Lookups then scan that map and return the first id whose list has a keyword
 * contained in the lower-cased name, or -1.
 */
using System;
using System.Collections.Generic;
using Config.ConfigObj;

public class ChampinTool  {
    private Dictionary<int, List<string>> keyDic;
    private ChampinTool()
    {
       keyDic=new Dictionary<int, List<string>>();
    }
    private static ChampinTool _instance = null;
    public static ChampinTool Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ChampinTool();
            }
            return _instance;
        }
    }
    //初始化数据
    public void Init() 
    {
       Dictionary<int, ChampinConfig> mDic= ChampinConfig.Get();
       if(mDic==null)
       {
           return;
       }
       foreach (KeyValuePair<int, ChampinConfig> mValue in mDic)
       {
           string[] keyList = mValue.Value.Content.Split('|');
           // Add throws on a key that is already present, so Init should run only once on the
           // instance. For example, Content "fire|ice" stores ["fire","ice"].
           keyDic.Add(mValue.Key,new List<string>(keyList));
       }
    }

    public string GetRanom(int key) 
    {
        if (keyDic.Count > 0 && keyDic.ContainsKey(key))
        {
        }
        return string.Empty;
    }

    //核对icon
    public int CheckIconWithName(string name) 
    {
        if(string.IsNullOrEmpty(name)||keyDic==null||keyDic.Count==0)
        {
            return -1;
        }
        // Returns the first matching id in the dictionary's enumeration order, so overlapping
        // keywords resolve by that order. For example, "IceMage" becomes "icemage", which contains
        // "ice".
        foreach (KeyValuePair<int, List<string>> mValue in keyDic)
        {
            if(CheckSingleIcon(mValue.Value,name.ToLower()))
            {
                return mValue.Key;
            }
        }
        return -1;
    }
    private bool CheckSingleIcon(List<string> curlist,string name) 
    {
        if(curlist==null||curlist.Count==0)
        {
            return false;
        }
        foreach (string mFirstValue in curlist)
        {
            // Contains is case-sensitive, so only lower-case keywords can match, and an empty
            // keyword left by "a||b" matches any name.
            if(name.Contains(mFirstValue))
            {
                return true;
            }
        }
        return false;
    }
}
