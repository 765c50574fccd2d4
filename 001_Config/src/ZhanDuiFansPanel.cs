/*
 * A fan list panel built once from the ZhanDuiFansPanel resource under the UI root and destroyed
 * on Close, so the next Show builds it again. Awake wires the controls and loads the first page;
 * each press of the end button loads the next seven entries through NetworkUpdater.CorpFansList,
 * cloning the hidden template row 71 units below the previous one. Update hides rows outside a
 * band around the view each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZhanDuiFansPanel : BasePanel
{
    private static ZhanDuiFansPanel instance;
    public static void Show()
    {
        Init();
        instance.Open();
    }
    public UIScrollView ScrollView;
    GameObject EndBtn;
    public UITweener NoDatasTween;
    public UILabel NextLable;
    /// <summary>
    /// Counts pages loaded; the request starts at curpage * 7, so the third request starts at 14.
    /// </summary>
    uint curpage = 0;
    bool isLoading = false;
    float lastY = 0;
    GameObject Item;
    string LoadingText = LanguageManager.GetLanguage(1792);
    string NoMoreText = LanguageManager.GetLanguage(1791);
    string GetMoreText = LanguageManager.GetLanguage(1838);

    public List<ZhanDuiFansItem> NearItemList = new List<ZhanDuiFansItem>();
    private static void Init()
    {
        if (null == instance)
        {
            GameObject go = ResManager.GetGameObj("ZhanDuiFansPanel");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<ZhanDuiFansPanel>();
            LanguageManager.FilterUILable(go.transform);
        }
    }
    public override void Awake()
    {
        base.Awake();
        UIReference reference = this.gameObject.GetComponent<UIReference>();
        if (null != reference)
        {
            NoDatasTween = reference.ObjectList[0].GetComponent<UITweener>();
            Item = reference.ObjectList[1];
            Item.SetActive(false);
            // lastY starts 71 above the template so the first clone lands on the template's own
            // position.
            lastY = Item.transform.localPosition.y + 71;
            reference.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = RandomNearClick;
            EndBtn = reference.ObjectList[2];
            NextLable = reference.ObjectList[3].GetComponent<UILabel>();
            ScrollView = reference.ObjectList[4].GetComponent<UIScrollView>();
            curpage = 0;
            reference.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = (GameObject go) => this.Close();
            reference.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = (GameObject go) => this.Close();
            RandomNearClick(null);

        }
    }
    public override void Open()
    {
        base.Open();
        BasePanel.curTempPanel = this;
    }
    public override void Update()
    {
        //scrollView 滚动过程中计算可视化区域 若不可视化item则隐藏 优化drawcall
        for (int i = 0; i < NearItemList.Count; i++)
        {
            float localY = NearItemList[i].transform.localPosition.y + ScrollView.transform.localPosition.y;
            // Visible means y plus the scroll offset lies strictly between -400 and 400.
            bool active = localY < 400 && localY > -400;
            if (NearItemList[i].gameObject.activeInHierarchy != active)
                NearItemList[i].gameObject.SetActive(active);

        }

    }
    public void RandomNearClick(GameObject BtnGO)
    {
        // Blocks new presses until the reply arrives.
        if (isLoading)
            return;
        isLoading = true;
        // A null sender marks the load from Awake, which also stops PersonalHomePage audio and
        // resets the scroll.
        if (BtnGO == null)
        {
            PersonalHomePage.StopAudio();
            ScrollView.ResetPosition();
        }
        this.NoDatasTween.ResetToBeginning();
        this.NoDatasTween.enabled = false;
        this.NextLable.text = LoadingText;
        NetworkUpdater.instance.CorpFansList((list, err) =>
        {
            // Close may have destroyed the panel before the reply; Unity's overloaded == treats a
            // destroyed object as null.
            if (this == null)
                return;
            isLoading = false;
            if (list != null && list.players.Count > 0)
            {
                foreach (var item in list.players)
                {
                    GameObject obj = GameObject.Instantiate(Item) as GameObject;
                    obj.transform.parent = Item.transform.parent;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = Vector3.up * (lastY - 71);
                    lastY = obj.transform.localPosition.y;
                    obj.SetActive(true);
                    ZhanDuiFansItem dynamicInfo = obj.AddComponent<ZhanDuiFansItem>();
                    dynamicInfo.SetInfo(item);
                    NearItemList.Add(dynamicInfo);
                }
                curpage++;
                NextLable.text = GetMoreText;
                // The end button sits 60 units below the last row, and a reply with fewer than
                // seven entries shows the no-more text.
                EndBtn.transform.localPosition = new Vector3(EndBtn.transform.localPosition.x, lastY - 60, EndBtn.transform.localPosition.z);
                if (list.players.Count < 7)
                    NextLable.text = NoMoreText;
            }
            else
                NextLable.text = NoMoreText;

        }, curpage * 7, 7);
    }

    public override void Close()
    {
        base.Close();
        GameObject.Destroy(this.gameObject);
    }
}
