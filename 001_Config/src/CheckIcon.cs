/*
 * Maps icon ids to keyword lists from the icon configuration and returns the id whose keywords
 * appear in a given name. Init fills keyDic by splitting each entry's Key field on '|'.
 * CheckIconWithName lower-cases the name once and scans ids in dictionary order. It returns the
 * first hit, or -1 for empty input, an empty map or no match.
 */
using System;
using System.Collections.Generic;
using Config.ConfigObj;

public class CheckIcon {
    private Dictionary<int, List<string>> keyDic;

    private CheckIcon()
    {
       keyDic=new Dictionary<int, List<string>>();
    }
    private static CheckIcon _instance = null;
    public static CheckIcon Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CheckIcon();
            }
            return _instance;
        }
    }
    //初始化数据
    public void Init() 
    {
       Dictionary<int, IconConfig> mDic= IconConfig.Get();
       if(mDic==null)
       {
           return;
       }
       foreach (KeyValuePair<int,IconConfig> mValue in mDic)
       {
          string[] keyList= mValue.Value.Key.Split('|');
          // A repeated Init throws here because Add rejects keys that are already loaded.
          keyDic.Add(mValue.Key,new List<string>(keyList));
       }
    }

    public int CheckIconWithName(string pname) 
    {
        if(string.IsNullOrEmpty(pname)||keyDic==null||keyDic.Count==0)
        {
            return -1;
        }
		pname=pname.ToLower();
        foreach (KeyValuePair<int, List<string>> mValue in keyDic)
        {
            if(CheckSingleIcon(mValue.Value,pname))
            {
                return mValue.Key;
            }
        }
        return -1;
    }
    private bool CheckSingleIcon(List<string> curlist,string pname) 
    {
        if(curlist==null||curlist.Count==0)
        {
            return false;
        }
        foreach (string mFirstValue in curlist)
        {
            // This substring test is case-sensitive, so keywords must be lower-case, and an empty
            // keyword matches every name.
            if(pname.Contains(mFirstValue))
            {
                return true;
            }
        }
        return false;
    }
}
