/*
 * Popup listing the local player and their friends, ordered by ladder floor. Show requests the
 * friend list and opens the popup from the OnFriendLadderOk callback; Open then rebuilds the rows
 * and fills the pinned own-row. RefreshList must run before SelfItem.SetInfo, because filling the
 * list is what stores the player's position in LadderRankItem.SelfRank.
 */
using UnityEngine;
using System.Collections.Generic;

public class LadderRankPop : BaseUIPopPanel
{
    UIScrollView ScrollView;
    LadderRankItem SelfItem;

    List<LadderRankItem> ItemList = new List<LadderRankItem>();

    public override void Awake()
    {
        base.Awake();
        UIReference r = GetComponent<UIReference>();
        if(r != null)
        {
            ScrollView = r.ObjectList[0].GetComponent<UIScrollView>();
            SelfItem = r.ObjectList[1].AddComponent<LadderRankItem>();
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                CloseClick();
            };
        }
    }

    public static void Show()
    {
        NetworkUpdater.instance.HttpRetFriendsList(UINetData.OnFriendList);
        UINetData.OnFriendLadderOk = () =>
        {
            UICenter.instance.OpenPopPanel(UIPopPanelType.LadderRankPop);
        };
    }

    public static void Hide()
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }

    public override void Open()
    {
        base.Open();

        RefreshList();
        SelfItem.SetInfo(UINetData.SelfLadderInfo, LadderRankItem.SelfRank);
    }


    void RefreshList()
    {
        List<usercmd.RLadderInfo> infoList = new List<usercmd.RLadderInfo>();
        infoList.Add(UINetData.SelfLadderInfo);
        infoList.AddRange(UINetData.FriendLadderInfoDic.Values);
        if (infoList.Count > 1)
        {
            // Highest floor first, and the rank is the list position plus one, so ties keep
            // whatever order Sort leaves them in, since List.Sort is not stable.
            infoList.Sort((a,b)=> {
                return (int)(b.Floor - a.Floor);
            }
            );
        }


        int infoCount = infoList.Count;

        // Existing rows are reused and surplus ones hidden; new rows are created only for entries
        // beyond the current pool.
        for (int i = 0; i < ItemList.Count; i++)
        {
            if (i < infoCount)
            {
                ItemList[i].gameObject.SetActive(true);
                ItemList[i].SetInfo(infoList[i],i+1);
            }
            else
            {
                ItemList[i].gameObject.SetActive(false);
            }
        }

        for (int i = ItemList.Count; i < infoCount; i++)
        {
            // New rows clone the own-row object, and the clone's LadderRankItem runs Awake again
            // to find its own widgets. Rows stack 77 units apart from y=186: the first at 186, the
            // second at 109, the third at 32.
            GameObject go = GameObject.Instantiate((SelfItem as MonoBehaviour).gameObject) as GameObject;
            go.transform.parent = ScrollView.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.up * (186 - 77 * ItemList.Count);
            ItemList.Add(go.GetComponent<LadderRankItem>());
            go.SetActive(true);
            ItemList[ItemList.Count - 1].SetInfo(infoList[ItemList.Count - 1], ItemList.Count);
        }

        ScrollView.ResetPosition();
    }

    public override void Close()
    {
        base.Close();
    }

    public void CloseClick()
    {
        PlayTween.Play(false);
        Loom.QueueOnMainThread(() =>
        {
            if (UICenter.instance.CurUIPopPanel == UIPopPanelType.LadderRankPop)
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            }
        }, 0.5f);
    }

}
