/*
 * Shows another player's recent matches in a fixed pool of 20 row views built once in Awake. Open
 * sorts the shared match list newest first, shows and fills one row per match up to 20, and hides
 * the rest. If no list is loaded the rows are not touched and keep their earlier state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using usercmd;

public class WatchRaceRecordPage : BaseUIPanel
{
    private WatchRaceRecordUIITem[] raceRecordItems;
    private UIScrollView ScrollView;
    private int Max_RaceRecord = 20;

    public override void Awake()
    {
        base.Awake();
        AddScript();
    }

    public void AddScript()
    {
        var scrollview = Get("ScrollGroup/Scroll");
        ScrollView = scrollview.GetComponent<UIScrollView>();
        raceRecordItems = new WatchRaceRecordUIITem[Max_RaceRecord];
        for (int i = 0; i < Max_RaceRecord; i++)
        {
            raceRecordItems[i] = new WatchRaceRecordUIITem(scrollview, i);
        }
    }

    /// <summary>
    /// Descending by Time: the match with the larger Time sorts first.
    /// </summary>
    private int Compare(RetMatchList.MatchData one, RetMatchList.MatchData two)
    {
        return two.Time.CompareTo(one.Time);
    }

    public override void Open()
    {
        base.Open();
        if (UINetData.Instance.MatchList != null && UINetData.Instance.MatchList.Datas != null)
        {
            int count = Mathf.Min(UINetData.Instance.MatchList.Datas.Count, Max_RaceRecord);
            List<RetMatchList.MatchData> list = UINetData.Instance.MatchList.Datas;
            // Sorts UINetData's list in place, changing its order for every other reader.
            list.Sort(Compare);
            // Example: with 7 matches, rows 0 to 6 are shown and filled and rows 7 to 19 are
            // hidden; with 30 matches, only the newest 20 appear.
            for (int i = 0; i < Max_RaceRecord; i++)
            {
                if (i < count)
                {
                    raceRecordItems[i].ShowHide(true);
                    raceRecordItems[i].SetRaceRecord(list[i]);
                }
                else
                {
                    raceRecordItems[i].ShowHide(false);
                }
            }
            if (ScrollView != null)
            {
                ScrollView.ResetPosition();
            }
        }
    }
}
