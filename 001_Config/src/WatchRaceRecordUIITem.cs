/*
 * BaseItemUI gives item wrappers helpers that add or fetch components and find children, returning
 * null for null input. WatchRaceRecordUIITem builds on it to cache the labels of
 * "Item_<index>/Info" under a parent and fill them from one match record. A null record hides the
 * row.
 */
using System;
using UnityEngine;

public class BaseItemUI
{
	public virtual T Add<T>(GameObject obj)where T:Component
	{
		// Each helper returns null for a null object or transform instead of calling into Unity.
		if(obj==null)
		{
			return null;
		}
		T t=obj.AddComponent<T>();

		return t;
	}

	public virtual T Add<T>(Transform trans)where T:Component
	{
		if(trans==null)
		{
			return null;
		}
		T t=trans.gameObject.AddComponent<T>();
		
		return t;
	}

	public virtual T Get<T>(GameObject obj)where T:Component
	{
		if(obj==null)
		{
			return null;
		}

		T t=obj.GetComponent<T>();

		return t;
	}

	public virtual T Get<T>(Transform trans)where T:Component
	{
		if(trans==null)
		{
			return null;
		}
		
		T t=trans.GetComponent<T>();
		
		return t;
	}

	public Transform Get(Transform trans,string name)
	{
		if(trans==null)
		{
			return null;
		}

		// Transform.Find accepts a slash-separated path, which the row constructor uses for
		// "Item_<index>/Info".
		Transform target=trans.Find(name);

		return target;
	}
}

public class WatchRaceRecordUIITem:BaseItemUI
{

	public UILabel UserName;
	public UISprite Icon;
	public UITexture NIcon;
	public UILabel Data;
	public UILabel Time;
	public UILabel Rank;
	public UILabel MaxWight;
	public UILabel EateNum;
	public UILabel AliveTime;
	public UILabel DouNum;
    public Transform DouObj;
    public Transform Info;
    public GameObject SelfGo;

    public WatchRaceRecordUIITem(Transform parentTrans,int index)
    {
        Info=Get(parentTrans,"Item_"+index+"/Info");
        // SelfGo is the Info object, so ShowHide and the null branch of SetRaceRecord toggle the
        // same object.
        SelfGo = Info.gameObject;
        DouObj=Get(Info,"DouNum/Dou");

        UserName = Get<UILabel>(Get(Info, "UserName"));
        Data = Get<UILabel>(Get(Info, "Data"));
        Time=Get<UILabel>(Get(Info, "Time"));
        Rank=Get<UILabel>(Get(Info, "Rank"));
        MaxWight = Get<UILabel>(Get(Info, "Maxwight"));
        EateNum = Get<UILabel>(Get(Info, "EatNum")); 
        AliveTime = Get<UILabel>(Get(Info, "AliveTime"));
        DouNum = Get<UILabel>(Get(Info, "DouNum"));
    }

    public virtual void SetRaceRecord(usercmd.RetMatchList.MatchData matchData)
    {
        if (matchData == null)
        {
            Info.gameObject.SetActive(false);
        }
        else
        {
            Info.gameObject.SetActive(true);

            UserName.text = UICenter.Trim(matchData.NickName,true);
            // Times above 1000000000 are Unix timestamps, shown as a date plus hour and minute.
            // Smaller values go through GetOldTime, and the time label is left empty.
            if (matchData.Time > 1000000000)
            {
                Data.text = QQMath.FormatUnixTime(matchData.Time.ToString());
                Time.text = QQMath.FormatUnixTimeHourAndMin(matchData.Time.ToString());
            }
            else
            {
                Data.text = QQMath.GetOldTime(matchData.Time);
                Time.text = string.Empty;
            }

            // A zero rank shows "--".
            Rank.text = matchData.Rank == 0 ? "--" : matchData.Rank.ToString();
            MaxWight.text = QQMath.GetWight(matchData.Weight);
            EateNum.text = matchData.EatNum.ToString();
            AliveTime.text = QQMath.GetTime(matchData.LiveTime);
            // Zero money shows "--" and hides DouObj.
            DouNum.text = matchData.Money == 0 ? "--" : matchData.Money.ToString();
            DouObj.gameObject.SetActive(matchData.Money == 0 ? false : true);
        }
    
    }

    public void ShowHide(bool isshow)
    {
        SelfGo.SetActive(isshow);
    }

}
