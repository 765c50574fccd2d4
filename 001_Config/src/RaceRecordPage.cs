/*
 * Lists the player's recent matches in a fixed pool of 20 row views under a scroll view, built
 * once in Awake. Open sorts the match list in UINetData newest first, fills as many rows as there
 * are matches up to 20, and clears the rest by passing null.
 */
using UnityEngine;
using usercmd;
using System.Collections.Generic;

public class RaceRecordPage : BaseUIPanel
{
    private RaceRecordUIItem[] raceRecordItems;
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
        raceRecordItems = new RaceRecordUIItem[Max_RaceRecord];
        for (int i = 0; i < Max_RaceRecord; i++)
        {
            raceRecordItems[i] = new RaceRecordUIItem(scrollview, i);
        }
    }

    /// <summary>
    /// Sorts in descending order of Time: for times 5 and 3, 3.CompareTo(5) is negative, so the
    /// match at 5 comes first.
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
            // Sorts the shared list in place, so anything else reading MatchList.Datas sees it
            // newest first too.
            list.Sort(Compare);
            // Loops over all 20 rows so rows filled by an earlier Open are cleared. With 3
            // matches, rows 3 to 19 get null; with 25 matches, only the newest 20 show.
            for (int i = 0; i < Max_RaceRecord; i++)
            {
                if (i < count)
                    raceRecordItems[i].SetRaceRecord(list[i]);
                else raceRecordItems[i].SetRaceRecord(null);
            }
            if (ScrollView != null)
            {
                ScrollView.ResetPosition();
            }
        }
        else
        {
            // With no list loaded, every row is cleared.
            for (int i = 0; i < Max_RaceRecord; i++)
            {
                raceRecordItems[i].SetRaceRecord(null);
            }
        }
    }
}
