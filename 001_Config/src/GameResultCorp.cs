/*
 * Shows the post-match team ranking. Show builds the panel from the "GameResultCorpRank" prefab on
 * first use, and Awake, which runs inside AddComponent, makes six rank rows from one template row.
 * Open fills the rows from the finished room's team list. Next and SkipAll close and destroy the
 * panel, then hand over to PlayerManager's game-over flow.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameResultCorp : BasePanel
{
    static GameResultCorp instance;
    UILabel TitleLable;

    List<GameResultCorpItem> ItemList = new List<GameResultCorpItem>();

    static void Init()
    {
        // After Close destroys the object, Unity's null check on the destroyed instance succeeds,
        // so the next Show rebuilds the panel.
        if (instance == null)
        {
            var pre = ResManager.GetGameObj("GameResultCorpRank");
            pre.transform.parent = UICenter.instance.Root;
            pre.transform.localPosition = Vector3.zero;
            pre.transform.localScale = Vector3.one;
            instance = pre.AddComponent<GameResultCorp>();
            LanguageManager.FilterUILable(pre.transform);
        }
    }

    public static void Show()
    {
        Init();
        instance.Open();
    }

    // Use this for initialization
    public override void Awake()
    {
        base.Awake();
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                Next();
            };
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                SkipAll();
            };
            TitleLable = r.ObjectList[2].GetComponent<UILabel>();
            ItemList.Add(r.ObjectList[3].AddComponent<GameResultCorpItem>());
            ItemList[0].SetRank(1);

            for (int i = 1; i < 6; i++)
            {
                // Cloning copies the template row together with its GameResultCorpItem, so
                // GetComponent finds it. Each clone sits 80.4 units below the previous row, giving
                // rows for ranks 1 to 6.
                GameObject go = GameObject.Instantiate(ItemList[0].gameObject) as GameObject;
                go.transform.parent = r.ObjectList[3].transform.parent;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = ItemList[i - 1].transform.localPosition - Vector3.up * 80.4f;
                ItemList.Add(go.GetComponent<GameResultCorpItem>());
                ItemList[i].SetRank(i + 1);
            }
        }
    }

    

    public override void Open()
    {
        base.Open();
        curTempPanel = this;
       
        for (int i = 0; i < 6; i++)
        {
            // Rows beyond the team count are hidden, so a room with 4 teams shows rows 1 to 4.
            if (i < PlayerManager.instance.CurEndRoom.BLevel.Teams.Count)
            {
                ItemList[i].gameObject.SetActive(true);
                // The title uses language entry 4644 with the rank of the row whose SetInfo
                // returns true.
                if (ItemList[i].SetInfo(PlayerManager.instance.CurEndRoom.BLevel.Teams[i]))
                {
                    TitleLable.text = LanguageManager.GetLanguage(4644, i + 1);
                }
            }
            else
            {
                ItemList[i].gameObject.SetActive(false);
            }
        }
    }

    

    public override void Close()
    {
        base.Close();
        Destroy(gameObject);
    }

    public void Next()
    {
        Close();
        PlayerManager.instance.GameOverPop();
    }

    public void SkipAll()
    {
        Close();
        PlayerManager.instance.GameOverSkipAll();
    }
}
