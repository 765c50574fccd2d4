/*
 * Lists key-name skins for the icon held in the static IconID, which must be set before Open. Open
 * builds ShopIDList with one entry per shop ID in the icon config. The entry is the first owned
 * level variant, or shopID*10+1 when none is owned but it can be bought; for example, shop ID 42
 * gives 421. Refresh keeps a pool of KeySkinItem objects where slot 0 is the default entry and
 * slots 1 onward follow ShopIDList. ItemClick applies a selection and stores it through
 * LocalDataManager.
 */
using UnityEngine;
using System.Collections.Generic;
using Config.ConfigObj;
using usercmd;

public class KeySkinUIPanel : BaseUIPopPanel
{
	public static KeySkinUIPanel instance { get; private set; }

	public override void Awake()
	{
		KeySkinUIPanel.instance = this;
		base.curPanel = UIPopPanelType.KeyNameSkinPop;
		base.Awake();
		UIReference component = base.GetComponent<UIReference>();
		if (component != null)
		{
			component.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
			{
				UICenter.instance.OpenPopPanel(UIPopPanelType.None);
			};
			component.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
			{
				UICenter.instance.OpenPopPanel(UIPopPanelType.None);
			};
			this.Item = component.ObjectList[1];
			this.ScrollView = component.ObjectList[2].GetComponent<UIScrollView>();
			// The template object itself becomes slot 0, the default entry filled by SetOldInfo.
			this.ItemList.Add(this.Item.AddComponent<KeySkinItem>());
			this.Title = component.ObjectList[3].GetComponent<UILabel>();
			// The original title text is cached so that each Open rebuilds the title instead of
			// appending to the previous one.
			this.titleBase = this.Title.text;
		}
	}

	public override void Open()
	{
		base.Open();
		this.ShopIDList = new List<int>();
		foreach (int shopID in IconConfig.Get(KeySkinUIPanel.IconID).ShopIDList)
		{
			bool owned = false;
			foreach (ShopConfig shopConfig in ShopConfig.EquipLevelDic[shopID].Values)
			{
				// A variant counts as owned when its own Id is a key in MyWidgetDic. That Id, not
				// the base shop ID, is what gets listed.
				if (UINetData.Instance.MyWidgetDic.ContainsKey(shopConfig.Id))
				{
					this.ShopIDList.Add(shopConfig.Id);
					owned = true;
					break;
				}
			}
			if (!owned && ShopUIPanel.CheckStartBuy(ShopConfig.getEquip(shopID)))
			{
				this.ShopIDList.Add(shopID * 10 + 1);
			}
		}
		// The title comes from the first entry's KeyName, which requires ShopIDList to be
		// non-empty; an empty list makes this index throw.
		int index = this.ShopIDList[0];
		ShopConfig firstConfig = ShopConfig.getEquip(index);
		string keyName = firstConfig.KeyName;
		this.Title.text = this.titleBase + ":" + LanguageManager.GetLanguage(keyName, new object[0]);
		this.Refresh();
	}

	private void Refresh()
	{
		foreach (KeySkinItem keySkinItem in this.ItemList)
		{
			keySkinItem.SelfGO.SetActive(true);
		}
		// The extra slot is the default entry. For example, 3 shop IDs need 4 items.
		int itemCount = this.ShopIDList.Count + 1;
		if (itemCount > this.ItemList.Count)
		{
			for (int i = this.ItemList.Count; i < itemCount; i++)
			{
				GameObject go = Object.Instantiate(this.Item) as GameObject;
				go.SetActive(true);
				go.transform.parent = this.ScrollView.transform;
				// Each clone is placed 235 units to the right of the previous last item, so the
				// pool grows as a horizontal row.
				go.transform.localPosition = this.ItemList[this.ItemList.Count - 1].transform.localPosition + Vector3.right * 235f;
				go.transform.localScale = Vector3.one;
				this.ItemList.Add(go.GetComponent<KeySkinItem>());
			}
		}
		else if (itemCount < this.ItemList.Count)
		{
			for (int j = itemCount; j < this.ItemList.Count; j++)
			{
				// Surplus items stay in the pool hidden rather than being destroyed, so a later
				// larger list reuses them.
				this.ItemList[j].SelfGO.SetActive(false);
			}
		}
		int itemIndex = 1;
		KeySkinItem.UsedItem = null;
		int usedKeyNameID = LocalDataManager.GetUsedKeyNameID(KeySkinUIPanel.IconID);
		foreach (int id in this.ShopIDList)
		{
			this.ItemList[itemIndex].SetInfo(id, usedKeyNameID);
			itemIndex++;
		}
		this.ItemList[0].SetOldInfo(KeySkinUIPanel.IconID);
	}

	public void ItemClick(ShopConfig config, int state)
	{
		if (config != null)
		{
			switch (state)
			{
			// For a shop entry, -1 only shows a message, 0 or 1 asks the server to use the widget,
			// and any other state does nothing.
			case -1:
				PopMessageUIItem.Show(1954);
				break;
			case 0:
			case 1:
				NetworkUpdater.instance.RetUseWidget(delegate(RetErrorMsg err)
				{
					if (err.RetCode == 0u)
					{
						PopMessageUIItem.Show(4447);
						// The chosen ID is saved locally and the list redrawn only after the
						// server returns RetCode 0.
						LocalDataManager.SetUsedKeyNameID(KeySkinUIPanel.IconID, config.Id);
						this.Refresh();
					}
				}, config.Id);
				break;
			}
		}
		else
		{
			// For the default entry, states 0 and 1 store 0 as the used ID with no server call; -1
			// and any other state return without change.
			switch (state)
			{
			case -1:
				return;
			default:
				if (state != 1)
				{
					return;
				}
				break;
			case 0:
				break;
			}
			LocalDataManager.SetUsedKeyNameID(KeySkinUIPanel.IconID, 0);
			this.Refresh();
		}
	}

	public override void Close()
	{
		base.Close();
	}

	public static int IconID;

	public UIScrollView ScrollView;

	public GameObject Item;

	public UILabel Title;

	private List<int> ShopIDList = new List<int>();

	private List<KeySkinItem> ItemList = new List<KeySkinItem>();

	private string titleBase;
}
