/*
 * Lists the players of a finished match in ascending Rank order. Show ignores a null or empty
 * list, copies it into a lazily created single instance and opens that instance. Open first sends
 * every other player's id to ChatUtils.PrepareFollow, and builds the rows only in its callback,
 * whatever the success flag says. Each row is a clone of a hidden template item that
 * PlayerInfoItem fills. Closing destroys the panel, so the next Show builds it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayerInfoPanel : BaseUIPanel
{
    private static GamePlayerInfoPanel instance;
    public static GamePlayerInfoPanel Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = ResManager.GetGameObj("GamePlayerInfoPanel");
                go.transform.parent = UICenter.instance.Root;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                LanguageManager.FilterUILable(go.transform);
                instance = go.AddComponent<GamePlayerInfoPanel>();
            }
            return instance;
        }
    }

    public PlayerInfoItem mPlayerInfoItem;
    public UIGrid mGrid;

    List<usercmd.RetRoomMatchList.RoomMatchData> InfoList;

    public static void Show(List<usercmd.RetRoomMatchList.RoomMatchData> list)
    {
        if (list == null || list.Count <= 0)
            return;

        // The list is copied, so sorting it later leaves the caller's list unchanged.
        Instance.InfoList = new List<usercmd.RetRoomMatchList.RoomMatchData>(list);
        Instance.Open();
    }

    public static void Hide()
    {
        if (instance != null)
        {
            instance.Close();
        }
    }

    public override void Awake()
    {
        base.Awake();
        var reference = GetComponent<UIReference>();
        if (reference != null)
        {
            // Both buttons only close the panel.
            reference.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject obj)
            {
                Close();
            };
            reference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject obj)
            {
                Close();
            };

            mGrid = reference.Get<UIGrid>(3);

            mPlayerInfoItem = reference.ObjectList[4].AddComponent<PlayerInfoItem>();
            // The template row stays hidden and is only cloned.
            mPlayerInfoItem.gameObject.SetActive(false);
        }
    }

    public override void Open()
    {
        base.Open();
        PrepareFollow();
    }

    public override void Close()
    {
        base.Close();
        Destroy(gameObject);
    }

    void RefreshPanel()
    {
        InfoList.Sort(Compare);
        PlayerInfoItem item;
        for (int i = 0; i < InfoList.Count; i++)
        {
            // Rows are added to the grid without clearing existing children, so each call adds a
            // full set of rows.
            item = NGUITools.AddChild(mGrid.gameObject, mPlayerInfoItem.gameObject).GetComponent<PlayerInfoItem>();
            item.gameObject.SetActive(true);
            item.SetInfo(InfoList[i]);
        }
        mGrid.Reposition();
    }

    private int Compare(usercmd.RetRoomMatchList.RoomMatchData a, usercmd.RetRoomMatchList.RoomMatchData b)
    {
        // Lower Rank sorts first.
        return (int)(a.Rank - b.Rank);
    }

    private void PrepareFollow()
    {
        string follows = string.Empty;

        foreach (var item in InfoList)
        {
            if (item.Id != LocalDataManager.ID)
            {
                // Ids are joined with a trailing comma. For example, players 7, 5 and 9 with local
                // id 5 give "7,9,".
                follows += item.Id + ",";
            }
        }

        chatspace.ChatUtils.PrepareFollow(follows, (succ) => RefreshPanel());

    }
}
