/*
 * Shows one material entry in the popup grid. Awake finds the icon, name and count widgets at
 * positions 0, 1 and 2 of the UIReference list and adds a click handler. Set looks up the id in
 * the shop equip config for the texture and localized name, and stores the id so a click can open
 * its equip tips.
 */
using UnityEngine;
using Config;
using ConfigObj = Config.ConfigObj;

public class ShopMaterialBoxItem : BaseUIItem {
	private UITexture Icon;
	private UILabel Name;
	private UILabel Count;

	private uint curid;

	public ShopMaterialBoxItem() {
	}

	public override void Awake() {
		base.Awake();

		UIReference reference = this.GetComponent<UIReference>();

		this.gameObject.AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go) {
			// curid is 0 until Set runs, so clicks on a cell that was never filled do nothing.
			if (this.curid > 0) {
				EquipInfoTips.instance.Show((int)this.curid);
			}
		};

		if (reference != null) {
			this.Icon = reference.ObjectList[0].GetComponent<UITexture>();
			this.Name = reference.ObjectList[1].GetComponent<UILabel>();
			this.Count = reference.ObjectList[2].GetComponent<UILabel>();
		}
	}

	public void Set(uint id, uint count) {
		this.curid = id;

		this.Icon.mainTexture = ResManager.GetResouse<Texture2D>(ConfigObj.ShopConfig.getEquip((int)id).Icon, null);
		this.Name.text = LanguageManager.GetLanguage(ConfigObj.ShopConfig.getEquip((int)id).Name);
		this.Count.text = count.ToString();
	}
}
