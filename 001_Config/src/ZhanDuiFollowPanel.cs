/*
 * Shows a scrolling list of team cards, filled from HttpFansCorpList or from CorpSearch results,
 * fetched ten at a time. ZhanDuiFollowedPage keeps the current fetch in RequestAction, so a drag
 * past the last card can repeat it with a larger StartIndex. Refresh fills one card per returned
 * CorpInfo and places each 109 units below the previous one. Cards are reused: a reset parks them
 * in DesItemQueue, and GetItem takes from that queue first, then recycles the top card once more
 * than 40 exist, and only then clones the hidden template. Tapping a card's icon opens that team
 * in ZhanDuiMainPanel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZhanDuiFollowItem : MonoBehaviour
{

	private UITexture Icon;
	private UITexture IconBox;
	private UILabel Name;
	private UILabel Des;

	private UILabel Rank;
	private UILabel Cup;
	private UILabel Fans;
	private UILabel Member;
	/// <summary>
	/// Read by the icon click handler, which does nothing until SetInfo has stored a team here.
	/// </summary>
	private usercmd.CorpInfo curinfo;

    public int Index;

	public void Awake()
	{
		UIReference re = GetComponent<UIReference>();
		if (re != null)
		{
			Icon = re.ObjectList[0].GetComponent<UITexture>();
			re.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (go) =>
				{
					if (curinfo != null)
					{
						ZhanDuiMainPanel.Show(curinfo.CorpId);
					}
				};
			IconBox = re.ObjectList[1].GetComponent<UITexture>();
			Name = re.ObjectList[2].GetComponent<UILabel>();
			Des = re.ObjectList[3].GetComponent<UILabel>();
			Rank = re.ObjectList[4].GetComponent<UILabel>();
			Cup = re.ObjectList[5].GetComponent<UILabel>();
			Fans = re.ObjectList[6].GetComponent<UILabel>();
			Member = re.ObjectList[7].GetComponent<UILabel>();
		}
	}

	public void SetInfo(usercmd.CorpInfo info,string searched,int index)
	{
        Index = index;
		curinfo = info;

		DXLoad.instance.DownLoadZhanDuiIcon(info.ClassicLogo,info.Logo,(tex) =>
			{
				Icon.mainTexture = tex;
			});

		IconBox.mainTexture = ResManager.GetResouse<Texture2D>("zdbox_" + info.Level);

		if (!string.IsNullOrEmpty(searched))
		{
			// This overwrites Name on the passed object, so the highlighted text also sits in the
			// entry Refresh added to GetedCorpList.
			info.Name = ResNameTool.SearchWordLight(searched, info.Name);
		}
		Name.text = info.Name;
		// A rank of 0 or below shows a text entry instead of a number.
		Rank.text = info.Rank > 0? info.Rank.ToString() : LanguageManager.GetLanguage(1681);
		Cup.text = info.CupNum.ToString();
		Fans.text = info.FansNum.ToString();
		Des.text = info.Desc;
		Member.text = info.MemCnt.ToString();
	}
}

public class ZhanDuiFollowedPage : BasePanel
{
	/// <summary>
	/// Page size for every request, and the step StartIndex moves by on each drag.
	/// </summary>
	private const int offset = 10;
	
	private System.Collections.Generic.List<ZhanDuiFollowItem> ItemList = new System.Collections.Generic.List<ZhanDuiFollowItem>();
    private System.Collections.Generic.List<usercmd.CorpInfo> GetedCorpList = new List<usercmd.CorpInfo>();
	private UIScrollView ScrollView;

	private TweenAlpha TextNullTween;
	private UILabel TextNullLable;

	private ZhanDuiFollowItem Item;
    private string SearchValue = string.Empty;
    private int StartIndex = 0;
    private System.Action RequestAction;
    /// <summary>
    /// 0 means a fresh load that replaces every card; OnDragEnd sets 1, which appends the next page
    /// below the existing cards.
    /// </summary>
    private int RequestType = 0;
    private GameObject ScrollContainerGO;
    private Queue<ZhanDuiFollowItem> DesItemQueue = new Queue<ZhanDuiFollowItem>();

	public override void Awake()
	{
		base.Awake();
		UIReference re = GetComponent<UIReference>();
		if (re != null)
		{
			ScrollView = re.ObjectList[0].GetComponent<UIScrollView>();
			Item = re.ObjectList[1].AddComponent<ZhanDuiFollowItem>();
			Item.gameObject.SetActive(false);
            TextNullTween = re.ObjectList[2].GetComponent<TweenAlpha>();
            TextNullLable = re.ObjectList[2].GetComponent<UILabel>();
            NGUITools.AddMissingComponent<MyUIButtonListener>(re.ObjectList[5]).onDragEnd = OnDragEnd;
            ScrollContainerGO = re.ObjectList[6];
		}
	}

	public override void Open()
	{
		base.Open();
        // Refresh(null) hides and parks every card, whatever RequestType is, so the list is empty
        // while the first request is pending.
        Refresh(null);

        SearchValue = string.Empty;
        StartIndex = 0;
        TextNullLable.text = LanguageManager.GetLanguage(4484);
        GetedCorpList.Clear();
        RequestType = 0;

        // The lambda reads StartIndex when it runs, not when it is built, so OnDragEnd can advance
        // the index and call it again.
        RequestAction = () =>
        {
            NetworkUpdater.instance.HttpFansCorpList((list, err) =>
            {
                if (list != null)
                {
                    Refresh(list.CorpInfoList);
                }
            }, StartIndex,offset);
        };

        RequestAction();


	}
    public void OnSearchInputOver(string value)
    {
        base.Open();

        Refresh(null);

        SearchValue = value;
        StartIndex = 0;
        GetedCorpList.Clear();
        TextNullLable.text = LanguageManager.GetLanguage(4970, "\"" + value + "\"");
        RequestType = 0;

        RequestAction = () =>
        {
            NetworkUpdater.instance.CorpSearch((list, err) =>
            {
                if (list != null)
                {
                    Refresh(list.CorpInfoList);
                }
            }, StartIndex, offset,SearchValue);
        };

        RequestAction();
    }
    public void OnDragEnd(GameObject go)
    {
        if (ItemList.Count > 0)
        {
            // The last card's local position plus the scroll view's offset gives its height inside
            // the panel. Above -110 means the end of the list is in view, so the next page is
            // requested.
            if ((ItemList[ItemList.Count - 1].transform.localPosition + ScrollView.transform.localPosition).y > -110f)
            {
                RequestType = 1;
                StartIndex += offset;
                RequestAction();
            }
        }
    }
    ZhanDuiFollowItem GetItem()
    {
        if (DesItemQueue.Count > 0)
        {
            return DesItemQueue.Dequeue();
        }

        if (ItemList.Count > 40)
        {
            // With RequestType 0 or 1 this takes index 0, the top card, which Refresh then places
            // at the bottom.
            int index = RequestType >= 0 ? 0 : ItemList.Count - 1;
            ZhanDuiFollowItem item1 = ItemList[index];
            ItemList.RemoveAt(index);
            return item1;
        }
        GameObject go = UnityEngine.GameObject.Instantiate(Item.gameObject) as GameObject;
        go.transform.parent = ScrollView.transform;
        go.transform.localScale = Vector3.one;
        return go.GetComponent<ZhanDuiFollowItem>();
    }
    void Refresh(List<usercmd.CorpInfo> corplist)
    {
        // With RequestType 1 and a real page, the existing cards stay and the new ones are added
        // after them.
        if (RequestType == 0 || corplist == null)
        {
            foreach (var item in ItemList)
            {
                item.gameObject.SetActive(false);
                DesItemQueue.Enqueue(item);
            }
            ItemList.Clear();

        }

        // Rewinds the empty-list tween, so it only plays again if this refresh leaves no cards.
        TextNullTween.ResetToBeginning();
        if (corplist == null)
        {
            return;
        }
        if (RequestType >= 0)
        {
            GetedCorpList.AddRange(corplist);
        }
        for (int i = 0; i < corplist.Count; i++)
        {
            ZhanDuiFollowItem item = GetItem();
            item.gameObject.SetActive(true);
            // For a forward page this is StartIndex + i; for example, StartIndex 10 gives indexes
            // 10 to 19.
            item.SetInfo(corplist[i], SearchValue, (int)(StartIndex + i * Mathf.Sign(RequestType)));
            // The first card takes the template's position, and each later one sits 109 units
            // below the current last card.
            item.transform.localPosition = ItemList.Count > 0 ? ItemList[RequestType < 0 ? 0 : ItemList.Count - 1].transform.localPosition - Vector3.up * 109 * Mathf.Sign(RequestType) : Item.transform.localPosition;
            if (RequestType >= 0)
            {
                ItemList.Add(item);
            }
            else
            {
                ItemList.Insert(0, item);
            }
        }
        if (RequestType == 0)
        {
            ScrollView.ResetPosition();
        }
        if (ItemList.Count == 0)
        {
            TextNullTween.PlayForward();
            
        }

        if (corplist.Count < offset && RequestType >= 0)
        {
            // After a short page, StartIndex is moved back so the next drag asks for the first
            // entry not yet received. Example: StartIndex 10 with 4 results becomes 4, and the
            // next drag adds 10 to request from 14.
            StartIndex -= (offset - corplist.Count);
        }
        // ScrollContainerGO is active only while fewer than six cards are shown.
        ScrollContainerGO.SetActive(ItemList.Count < 6);
    }
}
