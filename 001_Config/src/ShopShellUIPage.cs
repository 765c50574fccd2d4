/*
 * Runs the shop's shell tab, which lists type-6 shell groups as ShopShellItem cards in a
 * horizontal scroll view with two sub-tabs. Tab 0 lists groups whose ID/100 equals Compare and tab
 * 1 lists all others. Refresh collects the distinct group IDs, reuses existing cards, and builds
 * missing ones one per queued Loom action, 1136 units apart. While ChestsInfo reports not open,
 * the second tab is blocked with a message. CheckRed sums owned counts of items 8001-8003 into a
 * badge.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ShopShellUIPage : BasePanel
{
	public UIScrollView ScrollView;
	public Transform CenterTF;
	public UILabel MagicRedCount;
	public List<ShopShellItem> ShellList = new List<ShopShellItem>();
	public List<EquipTapItem> TapItemList = new List<EquipTapItem>();
    private GameObject jiesuoSp;
	
	/// <summary>
	/// Compared with ID/100, e.g. ID 6012 gives 60, which lands in tab 0.
	/// </summary>
	private int Compare = 60;

	private int State = -1;
	private ShopShellItem Item;

    public override void Awake()
	{
		base.Awake ();
		UIReference mUIReference = this.GetComponent<UIReference>();
		if(mUIReference != null)
		{
			this.ScrollView = mUIReference.ObjectList[0].GetComponent<UIScrollView>();
			this.CenterTF = mUIReference.ObjectList[1].transform;
			for(int i = 0; i < 2; i ++)
			{
				TapItemList.Add(mUIReference.ObjectList[i + 4].AddComponent<EquipTapItem>());
			}
			mUIReference.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
			{
				this.Tap1Click();
			};
			mUIReference.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
			{
				this.Tap2Click();
			};
			mUIReference.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = this.TipsClick;

			mUIReference.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
			{
				UICenter.instance.OpenPopPanel(UIPopPanelType.ShopMaterialBoxPop);
			};
			mUIReference.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
			{
				UICenter.instance.OpenPopPanel(UIPopPanelType.MagicBoxPopUIPanel);
			};

			this.MagicRedCount = mUIReference.ObjectList[7].GetComponent<UILabel>();
            jiesuoSp = mUIReference.ObjectList[8];
            jiesuoSp.SetActive(false);
            // One card is created up front; Refresh adds the rest as needed.
            Item = GameUtils.LoadShopItem<ShopShellItem>(CenterTF.gameObject, "ShopShellItem");
            ShellList.Add(Item);

		}
	}

    public override void Open()
    {
        // Open always starts on tab 0, which also runs base.Open.
        Tap1Click();
		this.CheckRed();

        if (UINetData.Instance.ChestsInfo != null && UINetData.Instance.ChestsInfo.IsOpen == false)
        {
            jiesuoSp.SetActive(true);
        }
        else
        {
            jiesuoSp.SetActive(false);            
        }

	}

	public void RefreshTap()
	{
		for(int i = 0; i < TapItemList.Count; i ++)
		{
			TapItemList[i].Set(i == this.State);
		}
	}

	public void Tap1Click()
	{
        base.Open();
		this.State = 0;
		RefreshTap ();
		Refresh ();
		this.ScrollView.ResetPosition();
	}

	public void Tap2Click()
	{
        if (UINetData.Instance.ChestsInfo != null && UINetData.Instance.ChestsInfo.IsOpen == false)
        {
            PopMessageUIItem.Show(7814);
            return;
        }
        base.Open();
		this.State = 1;
		RefreshTap ();
		Refresh ();
		this.ScrollView.ResetPosition();
	}

    private List<int> curList = new List<int>();
	public void Refresh()
	{
        curList.Clear();

		// Every card is first parked at y 2000 under the scroll view; cards not placed below stay
		// there.
		foreach(ShopShellItem mItem in this.ShellList)
		{
			mItem.transform.parent = this.ScrollView.transform;
			mItem.transform.localPosition = Vector3.up*2000;
		}

		foreach(Config.ConfigObj.ShopConfig wItemInfo in Config.ConfigObj.ShopConfig.getDicByType(6).Values)
		{
            if(State == 0 && wItemInfo.Id / 100 == Compare || State != 0 && wItemInfo.Id / 100 != Compare)
            {
                // Each group has several level entries, so the group ID (ID/10) is added only
                // once.
                int curHID = wItemInfo.Id / 10;
                if (!curList.Contains(curHID))
                {
                    curList.Add(curHID);
                }
            }
		}

        for (int i = 0; i < curList.Count; i++)
		{
            if (i >= ShellList.Count)
			{
                int index = i;

				int curstate = State;
                // Deferred creation only acts if the page still exists, the tab is unchanged, and
                // the card count equals index, so cards are added in order and stale actions do
                // nothing.
                Loom.QueueOnOneAction(() => 
                {
					if(ScrollView != null && curstate == State && ShellList.Count == index)
					{
	                    ShopShellItem curItem = GameUtils.LoadShopItem<ShopShellItem>(CenterTF.gameObject, "ShopShellItem");
	                    ShellList.Add(curItem);
	                    CreateShell(index);
					}
                });
            }
			else
			{
                CreateShell(i);
            }
		}

        // One page per group, each 1100 units wide.
        ShopUIPanel.instance.curUIPage.CheckPage(curList.Count, 1, this.ScrollView.transform, 1100);
	}
    /// <summary>
    /// 创建
    /// </summary>
    /// <param name="j"></param>
    private void CreateShell(int j)
    {
        ShellList[j].transform.parent = CenterTF;
        // Cards are spaced 1136 units apart (1100 + 36).
        ShellList[j].transform.localPosition = Vector3.right * (1100 + 36) * j;
        if (!ShellList[j].gameObject.activeInHierarchy)
        {
            ShellList[j].gameObject.SetActive(true);
        }

        ShellList[j].curHID = curList[j];
        ShellList[j].Refresh();
    }

	public void TipsClick(GameObject go)
	{   
        HowTipsItem.Show(LanguageManager.GetLanguage(1721), LanguageManager.GetLanguage(1756), false);
	}

    public void CheckRed()
	{
        int curCount = 0;
        curCount += ShopUIPanel.instance.GetMyWidgetCountByID(8001);
        curCount += ShopUIPanel.instance.GetMyWidgetCountByID(8002);
        curCount += ShopUIPanel.instance.GetMyWidgetCountByID(8003);

        // The badge hides when the total is zero.
        MagicRedCount.gameObject.SetActive(curCount > 0);
        MagicRedCount.text = curCount.ToString();
	}

}
