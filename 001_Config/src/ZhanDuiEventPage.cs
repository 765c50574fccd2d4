/*
 * Shows a feed of event rows for ZhanDuiMainInfoPage.curCorpInfo in a scroll view, fetched in
 * batches through NetworkUpdater.GetCorpRoutine. Open reloads it with GetTop; the button at
 * ObjectList[4] runs GetNew to add rows under row 0, and ending a drag runs GetOld to append rows
 * above the last one. ItemList holds the shown rows from bottom to top, DesQueue the hidden rows
 * kept for reuse, and GetItem draws from both. The leader also sees a join-request button with a
 * pending count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZhanDuiEventPage : BasePanel
{
    public static ZhanDuiEventPage instance { get; private set; }

    public override void Awake()
    {
        base.Awake();
        instance = this;
        UIReference reference = this.gameObject.GetComponent<UIReference>();
        if (reference != null)
        {
            ScrollView = reference.ObjectList[1].GetComponent<UIScrollView>();
            Item = reference.ObjectList[0];
            // The template row becomes the first pooled row, because GetItem clones ItemList[0]
            // when the queue is empty and 25 or fewer rows are shown.
            ItemList.Add(reference.ObjectList[0].AddComponent<ZhanDuiEventItem>());

            ScrollContainerTF = reference.ObjectList[2].transform;
            EndTF = reference.ObjectList[3].transform;

            reference.ObjectList[4].AddMissingComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                GetNew();
            };
            EndLable = reference.ObjectList[5].GetComponent<UILabel>();

            // Both the load button and ObjectList[6] report drag end, so releasing a drag on
            // either can trigger GetOld.
            reference.ObjectList[4].AddMissingComponent<MyUIButtonListener>().onDragEnd = OnDragEnd;
            reference.ObjectList[6].AddMissingComponent<MyUIButtonListener>().onDragEnd = OnDragEnd;

            //申请入队
            RequstBtn = reference.ObjectList[8];
            RequstBtn.AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                ZhanDuiRequstPop.Show(RefreshRequst);
            };
            RequstRedCount = reference.ObjectList[7].GetComponent<UILabel>();
        }
    }

    UIScrollView ScrollView;
    GameObject Item;
    Transform ScrollContainerTF;
    Transform EndTF;
    UILabel EndLable;
    GameObject RequstBtn;
    UILabel RequstRedCount;

    string LoadingText = LanguageManager.GetLanguage(1792);
    string NoMoreText = LanguageManager.GetLanguage(7841);
    string GetMoreText = LanguageManager.GetLanguage(7840);

    List<ZhanDuiEventItem> ItemList = new List<ZhanDuiEventItem>();
    Queue<ZhanDuiEventItem> DesQueue = new Queue<ZhanDuiEventItem>();
    /// <summary>
    /// True while a GetOld reply is pending, so OnDragEnd cannot stack requests; GetTop clears it.
    /// </summary>
    bool LoadingOld = false;
    /// <summary>
    /// Returns a row the caller must add back into ItemList. A queued row comes first. Past 25
    /// rows, it removes whichever end row lies farther from the scroll origin, by the absolute y of
    /// its local position plus the view offset: first row at -145 and last at 2000 with the view at
    /// -1500 give 1645 against 500, so the first row is reused. Otherwise it clones ItemList[0].
    /// </summary>
    ZhanDuiEventItem GetItem()
    {
        if (DesQueue.Count > 0)
        {
            return DesQueue.Dequeue();
        }
        if (ItemList.Count > 25)
        {
            ZhanDuiEventItem FirstItem = ItemList[0];
            ZhanDuiEventItem LastItem = ItemList[ItemList.Count - 1];
            Vector3 firstPos = FirstItem.transform.localPosition + ScrollView.transform.localPosition;
            Vector3 lastPos = LastItem.transform.localPosition + ScrollView.transform.localPosition;
            if (Mathf.Abs(firstPos.y) > Mathf.Abs(lastPos.y))
            {
                var itemrt = FirstItem;
                ItemList.RemoveAt(0);
                return itemrt;
            }
            else
            {
                var itemrt = LastItem;
                ItemList.RemoveAt(ItemList.Count - 1);
                return itemrt;
            }
        }
        var obj = GameObject.Instantiate(ItemList[0].gameObject) as GameObject;
        obj.transform.parent = ScrollView.transform;
        obj.transform.localScale = Vector3.one;
        return obj.GetComponent<ZhanDuiEventItem>();
    }
    public override void Open()
    {
        base.Open();
        RefreshRequst();
        GetTop();
    }
    /// <summary>
    /// Deactivates every row and queues it, leaving ItemList empty so the next GetItem calls reuse
    /// rows.
    /// </summary>
    void HideAll()
    {
        foreach (var item in ItemList)
        {
            item.gameObject.SetActive(false);
            DesQueue.Enqueue(item);
        }
        ItemList.Clear();
    }
    void GetTop()
    {
        HideAll();
        LoadingOld = false;
        //进入面板更新为默认值
        EndTF.transform.localPosition = -Vector3.up * 145f;
        EndLable.text = LoadingText;
        NetworkUpdater.instance.GetCorpRoutine((list, err) =>
        {
            if (list != null && list.CorpRoutine.Count > 0)
            {
                ItemList.Add(GetItem());
                ItemList[0].gameObject.SetActive(true);
                ItemList[0].SetInfo(list.CorpRoutine[0]);
                // Row 0 rests at y -145; each later DownPos is the previous UpPos plus 3, stacking
                // rows upward with a 3-unit gap.
                ItemList[0].DownPos = -Vector3.up * 145f;
                for (int i = 1; i < list.CorpRoutine.Count; i++)
                {
                    ItemList.Add(GetItem());
                    ItemList[i].gameObject.SetActive(true);
                    ItemList[i].SetInfo(list.CorpRoutine[i]);
                    ItemList[i].DownPos = ItemList[i - 1].UpPos + Vector3.up * 3f;
                }
                // Height from the -145 base: a top UpPos.y of 400 gives 545, above 445, so the
                // content is pinned to the bottom.
                float scrollSize = ItemList[list.CorpRoutine.Count - 1].UpPos.y + 145f;
                ScrollContainerTF.localPosition = ItemList[list.CorpRoutine.Count - 1].UpPos + Vector3.up * 3f;
                //若内容高度小于面板高度设置内容偏移
                if (scrollSize > 445f)
                {
                    ScrollView.contentPivot = UIWidget.Pivot.Bottom;

                }
                else
                {
                    ScrollView.contentPivot = UIWidget.Pivot.Top;
                }
                ScrollView.ResetPosition();
                EndTF.transform.localPosition = ItemList[0].DownPos;
                EndLable.text = GetMoreText;
            }
            else
                EndLable.text = NoMoreText;
        }, 0, 5, ZhanDuiMainInfoPage.curCorpInfo.CorpId);
    }

    void GetNew()
    {
        if (ItemList.Count == 0)
        {
            GetTop();
            return;
        }
        EndLable.text = LoadingText;
        NetworkUpdater.instance.GetCorpRoutine((list, err) =>
        {
            if (list != null && list.CorpRoutine.Count > 0)
            {
                for (int i = 0; i < list.CorpRoutine.Count; i++)
                {
                    // Each record goes in at index 0, 3 units below the former row 0, so the last
                    // record returned ends up lowest.
                    ItemList.Insert(0, GetItem());
                    ItemList[0].gameObject.SetActive(true);
                    ItemList[0].SetInfo(list.CorpRoutine[i]);
                    ItemList[0].UpPos = ItemList[1].DownPos - Vector3.up * 3f;
                }
                EndTF.transform.localPosition = ItemList[0].DownPos;
                EndLable.text = GetMoreText;
            }
            else
                EndLable.text = NoMoreText;
        }, ItemList[0].curRountine.RoutineId, 5, ZhanDuiMainInfoPage.curCorpInfo.CorpId);
    }

    void GetOld()
    {
        if (ItemList.Count == 0)
        {
            GetTop();
            return;
        }
        EndLable.text = LoadingText;
        LoadingOld = true;
        NetworkUpdater.instance.GetCorpRoutine((list, err) =>
        {
            LoadingOld = false;
            if (list != null && list.CorpRoutine.Count > 0)
            {
                for (int i = 0; i < list.CorpRoutine.Count; i++)
                {
                    // ItemList[Count - 2] is the row that was last before this append.
                    ItemList.Add(GetItem());
                    ItemList[ItemList.Count - 1].gameObject.SetActive(true);
                    ItemList[ItemList.Count - 1].SetInfo(list.CorpRoutine[i]);
                    ItemList[ItemList.Count - 1].DownPos = ItemList[ItemList.Count - 2].UpPos + Vector3.up * 3f;
                }
                EndTF.transform.localPosition = ItemList[0].DownPos;
                EndLable.text = GetMoreText;
            }
            else
                EndLable.text = NoMoreText;
        }, ItemList[ItemList.Count - 1].curRountine.RoutineId, -5, ZhanDuiMainInfoPage.curCorpInfo.CorpId);

    }
    /// <summary>
    /// Requests with routine's RoutineId + 1 and -1 and writes the first record returned into that
    /// row, dropping the reply if the row is no longer listed. Above row 0, each active row from it
    /// upward is re-stacked on the row below, so a height change shifts the rows above. A returned
    /// State of 0 reloads everything through GetTop.
    /// </summary>
    public void RefreshCurrent(ZhanDuiEventItem routine)
    {
        NetworkUpdater.instance.GetCorpRoutine((list, err) =>
        {
            if (list != null && list.CorpRoutine.Count > 0)
            {
                int index = ItemList.IndexOf(routine);
                if (index < 0)
                    return;
                ItemList[index].SetInfo(list.CorpRoutine[0]);
                if (index > 0)
                {
                    for (; index < ItemList.Count; index++)
                    {
                        if (ItemList[index].gameObject.activeInHierarchy)
                            ItemList[index].DownPos = ItemList[index - 1].UpPos + Vector3.up * 3f;
                    }
                }
                if (list.CorpRoutine[0].State == 0)
                    GetTop();
            }
        }, routine.curRountine.RoutineId + 1, -1, ZhanDuiMainInfoPage.curCorpInfo.CorpId);
    }
    /// <summary>
    /// Adds the view offset to the top row's position, or to EndTF when no rows exist; below 110
    /// (330 - 220), GetOld runs. A top row at 300 with the view at -200 gives 100, so more load.
    /// </summary>
    public void OnDragEnd(GameObject go)
    {
        Vector3 endPos = Vector3.zero;
        if (ItemList.Count > 0)
        {
            endPos = ItemList[ItemList.Count - 1].transform.localPosition;
        }
        else
            endPos = EndTF.localPosition;

        endPos += ScrollView.transform.localPosition;
        if (endPos.y < 330f - 220 && !LoadingOld)
            GetOld();
    }

    void RefreshRequst()
    {
        //只有队长能进入
        RequstBtn.SetActive(LocalDataManager.ID == ZhanDuiMainInfoPage.curCorpInfo.Leader);
        RequstRedCount.gameObject.SetActive(false);
        // activeInHierarchy is false under an inactive parent too, so the count is requested only
        // while the button is really shown.
        if (RequstBtn.activeInHierarchy)
        {
            NetworkUpdater.instance.AskJoinCorpNum((count, err) =>
            {
                if (count != null)
                {
                    // The count label is shown only for a nonzero number.
                    RequstRedCount.gameObject.SetActive(count.Num != 0);
                    RequstRedCount.text = count.Num.ToString();
                }
            });
        }

    }
}
