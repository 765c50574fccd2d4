/*
 * Lists the player's materials in a popup. Open keeps the entries in ShopUIPanel's widget
 * dictionary whose config equip type is 7, sets the title and passes them to Refresh. Refresh
 * hides every cell, then fills existing cells by index. For entries beyond the pool it queues work
 * through Loom that clones the first cell into a five-column grid. An empty list plays the
 * empty-list tween. Awake has to run before Open, because it sets Title, the tween and the
 * template cell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Config;
using ConfigObj = Config.ConfigObj;

using usercmd;

public class ShopMaterialBoxPop : BaseUIPopPanel {
	public UILabel Title;

	public UIScrollView ScrollView;

	private TweenAlpha NullListTween;

	public List<ShopMaterialBoxItem> ItemList = new List<ShopMaterialBoxItem>();

	public ShopMaterialBoxPop() {
	}

	public override void Awake() {
		base.Awake();

		UIReference reference = this.GetComponent<UIReference>();

		if (reference != null) {
			this.Title = reference.ObjectList[0].GetComponent<UILabel>();
			reference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go) {
				UICenter.instance.OpenPopPanel(UIPopPanelType.None);
			};
			reference.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go) {
				UICenter.instance.OpenPopPanel(UIPopPanelType.None);
			};
			this.ScrollView = reference.ObjectList[3].GetComponent<UIScrollView>();
			this.ItemList.Add(reference.ObjectList[4].AddComponent<ShopMaterialBoxItem>());
			this.NullListTween = reference.ObjectList[5].GetComponent<TweenAlpha>();
		}
	}

	public override void Start() {
		base.Start();

		this.transform.localPosition = new Vector3(0f, 0f, -50);
	}


	public override void Open() {
		base.Open();

		uint totalCount = 0;
		List<usercmd.RetWidgetShop.WidNode> ItemInfo = new List<usercmd.RetWidgetShop.WidNode>();
		foreach (usercmd.RetWidgetShop.WidNode entry in ShopUIPanel.instance.MyWidgetDic.Values) {
			if (ConfigObj.ShopConfig.getEquip((int)entry.Id).EquipType == 7) {
				totalCount += entry.Num;
				ItemInfo.Add(entry);
			}
		}

		this.Title.text = LanguageManager.GetLanguage(4722);

		this.Refresh(ItemInfo);
	}

	public void Refresh(List<usercmd.RetWidgetShop.WidNode> list) {
		foreach (ShopMaterialBoxItem item in this.ItemList) {
			item.gameObject.SetActive(false);
		}

		// The tween is reset on every refresh, so the empty notice only plays again when the new
		// list is empty.
		this.NullListTween.ResetToBeginning();

		for (int k = 0; k < list.Count; k++) {
			usercmd.RetWidgetShop.WidNode node = list[k];

			if (k < this.ItemList.Count) {
				this.ItemList[k].gameObject.SetActive(true);
				this.ItemList[k].Set(node.Id, node.Num);
			} else {
				// Each queued action reads ItemList.Count when it runs and uses it as the new
				// slot. For example, with one pooled cell and three nodes, nodes 1 and 2 become
				// slots 1 and 2.
				Loom.QueueOnOneAction(() => {
					if (this.ItemList == null) return;

					GameObject item = Instantiate(this.ItemList[0].gameObject) as GameObject;
					item.transform.parent = this.ScrollView.transform;
					item.transform.localScale = Vector3.one;
					int num = this.ItemList.Count;
					// Slot 7 falls in column 7 % 5 = 2 and row 7 / 5 = 1, which gives x = -291.875
					// + 290.625 = -1.25 and y = 109.9875 - 170 = -60.0125.
					item.transform.localPosition = new Vector3(-291.875f + num % 5 * 145.3125f, 109.9875f - num / 5 * (float)(170), 0f);
					item.SetActive(true);
					this.ItemList.Add(item.GetComponent<ShopMaterialBoxItem>());
					this.ItemList[num].Set(node.Id, node.Num);
				}, false);
			}
		}

		if (list.Count == 0) {
			this.NullListTween.PlayForward();
		}
	}

	public override void Close() {
		base.Close();
	}
}
