/*
 * Shows the cup history of ZhanDuiMainInfoPage.curCorpInfo as a horizontal row of
 * ZhanDuiHonourItem cards, each with a reward icon by cup level, the season, the rank and the cup
 * count. Open hides the cards, then fills them from NetworkUpdater.GetCorpHonour. Cards are cloned
 * from the first one 318 units apart as needed and are only hidden, never removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZhanDuiHonourItem : MonoBehaviour
{
    UITexture RewardIcon;
    UILabel SeasionLable;
    UILabel Rank;
    UILabel CupCount;

    public void Awake()
    {
        UIReference reference = this.gameObject.GetComponent<UIReference>();
        if (null != reference)
        {
            RewardIcon = reference.ObjectList[0].GetComponent<UITexture>();
            SeasionLable = reference.ObjectList[1].GetComponent<UILabel>();
            Rank = reference.ObjectList[2].GetComponent<UILabel>();
            CupCount = reference.ObjectList[3].GetComponent<UILabel>();
        }
    }
    public void SetInfo(usercmd.CorpCupsHistory.Cup cup)
    {
        // The texture is looked up by name, so level 3 loads zdrongyu_3.
        RewardIcon.mainTexture = ResManager.GetResouse<Texture2D>("zdrongyu_" + cup.Level);
        SeasionLable.text = LanguageManager.GetLanguage(1635, cup.Season);
        Rank.text = LanguageManager.GetLanguage(118) + ":" + cup.Rank;
        CupCount.text = cup.CupNum.ToString();
    }
}

public class ZhanDuiHonourPage : BasePanel
{
    UIScrollView ScrollView;
    TweenAlpha TextNullTween;
    List<ZhanDuiHonourItem> ItemList = new List<ZhanDuiHonourItem>();
    public override void Awake()
    {
        base.Awake();
        UIReference reference = this.gameObject.GetComponent<UIReference>();
        if (null != reference)
        {
            ScrollView = reference.ObjectList[0].GetComponent<UIScrollView>();
            ItemList.Add(reference.ObjectList[1].AddComponent<ZhanDuiHonourItem>());
            TextNullTween = reference.ObjectList[2].GetComponent<TweenAlpha>();
        }
    }

    public override void Open()
    {
        base.Open();
        // Null hides the old cards while the request runs.
        Refresh(null);
        NetworkUpdater.instance.GetCorpHonour((his, err) =>
        {
            if (his != null)
            {
                Refresh(his.Cups);
            }
        }, ZhanDuiMainInfoPage.curCorpInfo.CorpId);

    }

    void Refresh(List<usercmd.CorpCupsHistory.Cup> cuplist)
    {
        foreach (var item in ItemList)
            item.gameObject.SetActive(false);
        TextNullTween.ResetToBeginning();
        if (cuplist == null)
            return;
        // Only the shortfall is cloned: 1 card and 5 cups make cards 1 to 4.
        for (int i = ItemList.Count; i < cuplist.Count; i++)
        {
            GameObject item = GameObject.Instantiate(ItemList[0].gameObject) as GameObject;
            item.transform.parent = ScrollView.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = ItemList[i - 1].transform.localPosition + Vector3.right * 318;
            ItemList.Add(item.GetComponent<ZhanDuiHonourItem>());
        }
        // Reversed in place, so the caller's list changes too and the last cup received fills the
        // first card.
        cuplist.Reverse();
        for (int i = 0; i < cuplist.Count; i++)
        {
            ItemList[i].gameObject.SetActive(true);
            ItemList[i].SetInfo(cuplist[i]);
        }
        // Fewer than four cards are centred; four or more start from the left edge.
        if (cuplist.Count < 4)
        {
            ScrollView.contentPivot = UIWidget.Pivot.Center;

        }
        else
        {
            ScrollView.contentPivot = UIWidget.Pivot.Left;
        }
        ScrollView.ResetPosition();

        // An empty history plays the empty-state tween forward, which ResetToBeginning rewound
        // above.
        if (cuplist.Count == 0)
            TextNullTween.PlayForward();
    }
}
