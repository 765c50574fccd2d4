/*
 * Shows every level of one shell group side by side in a scrolling pop-up, one ShellPopItem per
 * level, spaced 855 units apart. Callers set the static curHID and curLevel before opening.
 * Refresh reads them, grows the item pool as needed, gives each item the ID group*10+level and
 * scrolls to curLevel. Each item rebuilds its model and star row from the config entry for its ID.
 * While the pop-up is open, the shop shell page's scroll view is hidden; Close shows it again.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Config.ConfigObj;

public class ShellPopItem : BasePanel
{
	public int ID = 0;
	public UILabel NameLable;
	public GameObject ShellItem;
	public UILabel StateLable;
	private ShellControll curShellControll;
    public List<UISprite> Stars = new List<UISprite>();

    public override void Awake()
    {
        base.Awake();
        UIReference mUIReference = this.GetComponent<UIReference>();
        if (mUIReference != null)
        {
            this.NameLable = mUIReference.ObjectList[5].GetComponent<UILabel>();
            this.StateLable = mUIReference.ObjectList[6].GetComponent<UILabel>();
            
            Stars.Clear();
            // ObjectList slots 0-4 hold the five star sprites; slots 5 and 6 hold the name and
            // state labels.
            for (int i = 0; i < 5; i++)
            {
                Stars.Add(mUIReference.ObjectList[i].GetComponent<UISprite>());
            }
        }
    }

    public void Refresh()
    {
        if (this.ShellItem != null)
        {
            // The previous model is destroyed on every Refresh rather than reused, so ShellItem
            // always matches the current ID.
            Destroy(this.ShellItem);
        }

        // offset is the number of levels in this item's group (ID/10), and temp (ID%10) is this
        // item's own level.
        int offset = Config.ConfigObj.ShopConfig.EquipLevelDic[ID / 10].Count;
        ShellItem = ResManager.GetGameObj(ShopConfig.getEquip(ID).Icon);
		ShellItem.transform.parent = this.transform;
		ShellItem.transform.localPosition = new Vector3 (0, 0, -60);

        int temp = ID % 10;
		switch (ShopConfig.getEquip (ID).EquipType) 
		{
		case 6:
			ShellItem.transform.localScale = new Vector3 (1000, 1000, 40);
			// Type 6 centres offset-1 stars in the five slots: with 4 levels, 5/2-3/2 = 1 and
			// limit = 4, so slots 1-3 show; at temp 2 only slot 1 gets xing_2.
			int offset6 = Stars.Count / 2 - (offset - 1)/ 2;
			int limit = offset6 + offset - 1;
            for (int i = 0; i < Stars.Count; i++)
            {
                if (i >= offset6 && i < limit)
                {
					Stars[i].enabled = true;
					Stars [i].spriteName = (i - offset6) < temp - 1 ? "xing_2" : "xing_1";
                }
                else
                {
                    Stars[i].enabled = false;
                }
            }
			// Only type 6 models get a ShellControll, so ItemClick animates only those.
			curShellControll = ShellItem.AddComponent<ShellControll> ();
			break;
		case 11:
			ShellItem.transform.localScale = new Vector3 (130, 130, 20);
			// Type 11 centres offset stars and fills temp of them: with 3 levels, slots 1-3 show,
			// and at temp 3 all three are xing_2.
			int offset11 = Stars.Count / 2 - offset / 2;
			int limit1 = offset11 + offset;
            for (int i = 0; i < Stars.Count; i++)
            {
                if (i >= offset11 && i < limit1)
                {
					Stars[i].enabled = true;
					Stars [i].spriteName = (i - offset11) < temp ? "xing_2" : "xing_1";
                }
                else
                {
                    Stars[i].enabled = false;
                }
            }
			curShellControll = null;
			break;
		}

		ShellItem.SetActive (true);

		// Below the group's top level the name shows text 1757 with the level; the top level shows
		// text 1758.
		this.NameLable.text = temp < offset ? LanguageManager.GetLanguage("1757", temp) : LanguageManager.GetLanguage(1758);

        UICenter.ChangeLayer(ShellItem, 0);
    }

		public void ItemClick(GameObject go)
		{
			if (curShellControll != null)
			{
				// Picks toOut or toSplit with roughly even odds on each click.
				if(UnityEngine.Random.Range(0,1.0f) > 0.5f)
				{
					curShellControll.toOut ();
				}
				else
				{
					curShellControll.toSplit ();
				}
			}
		}

		public void OnClick()
		{
			this.ItemClick (this.gameObject);
		}
}

public class ShellPopUIPanel : BaseUIPopPanel
{
	/// <summary>
	/// Shell group ID (full ID / 10) that Refresh lists; set by the caller before opening.
	/// </summary>
	public static int curHID = 0;
	public static int curLevel;
	private GameObject Item;

	private UIPage curPage;
	private UIScrollView ScrollView;
	private Transform CenterRoot;

	private Transform GridTF;

    private List<ShellPopItem> ItemList = new List<ShellPopItem>();

	private UIPanel DragPanel;
	private UILabel Title;
    public override void Awake()
    {
        base.Awake();
        UIReference mUIReference = this.GetComponent<UIReference>();
        if (mUIReference != null)
        {
            // The UIPage added here is updated by CheckPage at the end of Refresh.
            this.curPage = mUIReference.ObjectList[0].AddComponent<UIPage>();
            this.ScrollView = mUIReference.ObjectList[1].GetComponent<UIScrollView>();
            this.CenterRoot = mUIReference.ObjectList[2].transform;
            this.Item = mUIReference.ObjectList[3];
            this.Item.SetActive(false);

            mUIReference.ObjectList[5].AddComponent<CameraUITexture>().mCamera = mUIReference.ObjectList[4].GetComponent<Camera>();


            // The buttons at slots 6 and 9 both switch the pop panel to UIPopPanelType.None.
            mUIReference.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            };
			mUIReference.ObjectList[9].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
			{
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
			};

			this.GridTF = mUIReference.ObjectList[7].transform;
            this.DragPanel = ScrollView.GetComponent<UIPanel>();
            this.Title = mUIReference.ObjectList[8].GetComponent<UILabel>();
        }
    }

    public override void Start()
    {
        base.Start();
		this.transform.localPosition = Vector3.forward * -250;
    }

    public override void Open()
    {
        base.Open();
        Refresh();

		if (ShopUIPanel.instance != null && ShopUIPanel.instance.ShellPageUI != null && ShopUIPanel.instance.ShellPageUI.ScrollView != null) 
		{
			ShopUIPanel.instance.ShellPageUI.ScrollView.gameObject.SetActive (false);
		}
    }

	public override void Close()
	{
		base.Close ();
		if (ShopUIPanel.instance != null && ShopUIPanel.instance.ShellPageUI != null && ShopUIPanel.instance.ShellPageUI.ScrollView != null) 
		{
			ShopUIPanel.instance.ShellPageUI.ScrollView.gameObject.SetActive (true);
		}
	}

	private void Refresh()
	{
		// The title comes from the type of the group's level-1 entry; other types leave the
		// previous title text.
		switch (Config.ConfigObj.ShopConfig.getEquip (curHID * 10 + 1).EquipType) 
		{
		case 6:
			this.Title.text = LanguageManager.GetLanguage (1766);
			break;
		case 11:
			this.Title.text = LanguageManager.GetLanguage (4768);
			break;
		}
		int offset = Config.ConfigObj.ShopConfig.EquipLevelDic[curHID].Count;
		// The pool only grows; items beyond the current group's level count are hidden below
		// rather than destroyed.
		for(int i = ItemList.Count; i < offset; i ++)
		{
			GameObject curObj = Instantiate(Item) as GameObject;
			curObj.transform.parent = CenterRoot;
			curObj.transform.localPosition = Vector3.right * 855 * i;
			curObj.transform.localScale = Vector3.one;
			curObj.SetActive(true);
			ShellPopItem curItem = curObj.AddComponent<ShellPopItem>();
			ItemList.Add(curItem);
		}

		// Keeps the target within the group's levels, e.g. 0 becomes 1 and 7 becomes 5 for a
		// five-level group.
		curLevel = Mathf.Clamp(curLevel, 1, offset);

		// The scroll view and its clip offset move by equal and opposite amounts, 855 per level,
		// so the content shifts while the clip region stays put.
		ScrollView.transform.localPosition = new Vector3 (-855 * curLevel, 10, 0);
		this.DragPanel.clipOffset = new Vector2 (855 * curLevel, 0);
		for(int i = 0; i < ItemList.Count; i ++)
		{
			if(i < offset)
			{
				ItemList[i].gameObject.SetActive(true);
				// Index 0 is level 1, so ID = group*10 + i + 1.
				ItemList[i].ID = curHID * 10 + i + 1;
				ItemList[i].Refresh();
			}
			else
			{
				ItemList[i].gameObject.SetActive(false);
			}
		}

		curPage.CheckPage(offset, 1, ScrollView.transform, 900);
	}
}
