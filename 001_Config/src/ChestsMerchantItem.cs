/*
 * Drives one chest slot in the merchant shop UI. Awake caches widgets from the UIReference list by
 * fixed index. SetInfo fills the icon, name, price and currency from ShopConfig. SetType picks the
 * locked or open look and which click handler the button uses. For the type-2 chest, the server's
 * RetBlackShopList drives a ten-cell progress grid, and SetProgress later advances it, plays
 * effects and, after a delay, switches the chest to its full state. SetType must run before
 * SetProgress, since SetProgress writes into the stored progress object.
 */
using UnityEngine;
using usercmd;
using System.Collections.Generic;
using LitJson;
using Config.ConfigObj;

public class ChestsMerchantItem : MonoBehaviour
{
    UITexture Icon;
    UILabel Cost;
    UILabel Name;
    UISprite Money;
    GameObject CostObj;
    GameObject ZhenObj;
    UILabel State;

    GameObject ProgressObj;
    UIGrid ProgressGrid;
    UILabel ProgressLabel;

    MyUIButtonListener mButton;
    GameObject IsFullObj;
    UILabel DescribeLabel;

    UISprite Back;

    public GameObject IsOpenObj;

    /// <summary>
    /// Awake uses its null state to cache the widgets only once.
    /// </summary>
    UIReference r;
    /// <summary>
    /// Stays 0 until SetInfo finds a config; the click handlers ignore taps while it is 0.
    /// </summary>
    int id;
    /// <summary>
    /// Shared with ChestsResultPanel, and SetProgress writes ZhenBoxSt back into it, so this object
    /// and the UI stay in step.
    /// </summary>
    public RetBlackShopList progress;
    VIPConfig.VIPLevelConfig VIPLevel;
    /// <summary>
    /// When false, SetType still applies the locked or open look but skips the per-type layout,
    /// leaving what SetProgress drew.
    /// </summary>
    public bool canSet = true;
	GameObject KKBFX; //垦垦宝箱
	GameObject CDQMFX;//存点壳子
	public GameObject AddExpFx;
	public GameObject AddExpOverFx;
	public GameObject AddSliderFx;//滑块增加
	public GameObject TipsGO;
	public UILabel TipsLable;
    public UILabel ShopLevel;
	

	/// <summary>
	/// Last count shown; SetProgress compares new counts against it to decide whether to animate
	/// and whether the chest has just become full.
	/// </summary>
	public int curCount;

	static Dictionary<string, int> vp;

    void Awake()
    {
        // Indexes 0 to 21 must match the order of the prefab's UIReference list.
        if (r == null)
        {
            r = GetComponent<UIReference>();
            Icon = r.Get<UITexture>(0);
            Cost = r.Get<UILabel>(1);
            Name = r.Get<UILabel>(2);
            Money = r.Get<UISprite>(3);
            CostObj = r.ObjectList[4];
            ProgressGrid = r.Get<UIGrid>(5);
           
            State = r.Get<UILabel>(6);
            mButton = gameObject.AddMissingComponent<MyUIButtonListener>();
            ProgressLabel = r.Get<UILabel>(7);
            ZhenObj       = r.ObjectList[8];
            IsFullObj     = r.ObjectList[9];
            DescribeLabel = r.Get<UILabel>(10);
            Back          = r.Get<UISprite>(11);
            ProgressObj   = r.ObjectList[12];
            IsOpenObj     = r.ObjectList[13];
			LanguageManager.FilterUILable(this.transform);
		    KKBFX = r.ObjectList[14];
            CDQMFX = r.ObjectList[15];
			AddExpFx = r.ObjectList[16];
			AddExpOverFx = r.ObjectList[17];
			TipsGO = r.ObjectList[18];
			TipsLable = r.ObjectList[19].GetComponent<UILabel>();
			TipsLable.text  = LanguageManager.GetLanguage(7990);
			AddSliderFx = r.ObjectList[20];
            ShopLevel = r.ObjectList[21].GetComponent<UILabel>();
            ShopLevel.text = string.Empty;
        }
    }

	/// <summary>
	/// Hides the one-shot effects each time the item is shown, so effects left on by an earlier
	/// SetProgress don't replay.
	/// </summary>
	void OnEnable()
	{
        AddSliderFx.SetActive(false);
		AddExpFx.SetActive(false);
		AddExpOverFx.SetActive(false);
    }
    public void SetInfo(int id)
    {
		// An unknown id returns before this.id is set, so the item keeps its previous id and
		// visuals.
		ShopConfig Info = ShopConfig.getEquip(id);
        if (Info == null)
        {
            return;
        }
		KKBFX.SetActive (false);
        CDQMFX.SetActive(false);
        this.id = id;
        Icon.mainTexture = ResManager.GetResouse<Texture2D>(Info.Icon);
		TipsGO.SetActive (false);
		// Both extra effects were switched off above, so only these two cases turn one on. Other
		// icons keep the widget's current size.
		switch (Info.Icon) {    // 部分素材高度压缩
			case "chests_1":
				Icon.height = 235;
                Icon.width=235;
                break;
			case "chests_2":
				Icon.height = 240;
                Icon.width=240;  
                break;
			case "chests_3":
				Icon.height = 245;
                Icon.width=245;
                break;
			case "chests_4":
                CDQMFX.SetActive(true);
                Icon.height=240;
                Icon.width=240;
                break;
			case "chests_5":
				KKBFX.SetActive(true);
				Icon.height = 245;
                Icon.width=245;
                break;
		}
		Name.text = LanguageManager.GetLanguage(Info.Name);
		Cost.text = Info.Money.ToString();
		// Money types other than 1, 2 and 7 leave the previous currency sprite in place.
		switch (Info.MoneyType) {
			case 1:
				Money.spriteName = "caidou";
				break;
			case 2:
				Money.spriteName = "bbtang";
				break;
			case 7:
				Money.spriteName = "mogu";
				break;
		}
    }

    public void SetType(int type, RetBlackShopList progress)
    {
        this.progress = progress;
        // On the locked path the button still gets a handler, so a tap can show why the chest is
        // unavailable. The method returns before canSet or progress are used.
        if (!ShopBoxUIPage.IsMerchantOpen || UINetData.Instance.WidgetShop.Level < VIPConfig.openlevel)
        {
            switch (type)
            {
                case 1:
                    mButton.onClick = ChestsItemClick1;
                    break;
                case 2:
                    mButton.onClick = ChestsItemClick2;
                    break;
            }
            GameUtils.SetTextureGray(Icon, true);
            IsOpenObj.SetActive(true);
            ShopLevel.text = string.Empty;
            return;
        }
        else
        {

            GameUtils.SetTextureGray(Icon, false);
            IsOpenObj.SetActive(false);
            ShopLevel.text = LanguageManager.GetLanguage(4968,UINetData.Instance.ShopLevel);
        }
        if (!canSet)
        {
            return;
        }
        if (UINetData.Instance.WidgetShop.Level >= VIPConfig.openlevel)
        {
            switch (type)
            {
                case 1:
                    mButton.onClick = ChestsItemClick1;
                    VIPLevel = VIPConfig.GetVIPLevel(UINetData.Instance.SelfPlayerDetailInfo.VipLevel);
                    ZhenObj.SetActive(false);
                    Back.spriteName = "mfwbaoxiang_2";
                    IsFullObj.SetActive(false);
                    CostObj.SetActive(true);
                    DescribeLabel.text = string.Empty;
                    break;
                case 2:
                    ZhenObj.SetActive(true);
                    CostObj.SetActive(false);
                    DescribeLabel.text = string.Empty;
                    mButton.onClick = ChestsItemClick2;
                    // ZhenBoxSt 0 and 2 both show the progress grid, and 1 shows the full state
                    // without it. Any other value changes only what was set above.
                    switch (progress.ZhenBoxSt)
                    {
                        case 0:
                        case 2:
                            Back.spriteName = "mfwbaoxiang_1";
                            State.text = string.Empty;
                            ProgressObj.SetActive(true);
                            // Seeding curCount from the server means later SetProgress calls
                            // animate only real increases.
                            curCount = (int)progress.BuyStoneNum;
                            CommonUtil.ShowHideChildrenProgress(ProgressGrid.transform, curCount);
                            ProgressLabel.text = LanguageManager.GetLanguage(4908, progress.BuyStoneNum, VIPConfig.getextratimes);
                            break;
                        case 1:
                            Back.spriteName = "mfwbaoxiang_2";
                            State.text = LanguageManager.GetLanguage(4729);
                            ProgressObj.SetActive(false);
                            State.color = State.effectColor = new Color32(135, 114, 16, 255);
                            curCount = (int)progress.BuyStoneNum;
                            break;
                    }
                    break;
            }

        }
    }
	/// <summary>
	/// Indexes below 10 map to grid cells, and the clamp only affects negatives. Any index of 10 or
	/// more falls back to the item's own position.
	/// </summary>
	public Vector3 GetProgressPos(int index)
	{
		if (index < 10) {
			index = Mathf.Clamp(index, 0, 9);
			return this.ProgressGrid.GetChild (index).position;
		} else {
			return this.transform.position;
		}
	}
    public void SetProgress(int count)
    {
        if (count < 0)
        {
            count = 0;
        }
        // Redraws the partial layout while fewer than ten cells are shown. For example, curCount 4
        // and count 6 shows six filled cells.
        if (count <= 10 && curCount<10)
        {
			ZhenObj.SetActive(true);
			CostObj.SetActive(false);
			DescribeLabel.text = string.Empty;
			mButton.onClick = ChestsItemClick2;
			Back.spriteName = "mfwbaoxiang_1";
			State.text = string.Empty;
			ProgressObj.SetActive(true);
			CommonUtil.ShowHideChildrenProgress(ProgressGrid.transform, count);
			ProgressLabel.text = LanguageManager.GetLanguage(4908, count, VIPConfig.getextratimes);
            progress.ZhenBoxSt = 0;
        }
        // Crossing into full: with curCount 9 and count 10, both this block and the one above run.
        // The grid first shows ten cells, then after 0.5 s switches to the full state. The null
        // check covers the item being destroyed during that delay.
        if (count >= 10 && count > curCount)
        {
            Loom.QueueOnMainThread(( ) =>
            {
				if(ZhenObj==null)
				{
					return;
				}
                ZhenObj.SetActive(true);
                CostObj.SetActive(false);
                DescribeLabel.text = string.Empty;
                mButton.onClick = ChestsItemClick2;
                Back.spriteName = "mfwbaoxiang_2";
                State.text = LanguageManager.GetLanguage(4729);
                ProgressObj.SetActive(false);
                State.color = State.effectColor = new Color32(135, 114, 16, 255);
                AddExpOverFx.SetActive(true);
                progress.ZhenBoxSt = 1;
            }, 0.5f);

        }
		// Only increases move the slider effect and update curCount. A count above 10 updates
		// curCount without moving the effect.
		if (count > curCount) 
		{
			if (count <= 10) {
				// count - 1 is the zero-based cell just filled, so count 3 places the effect on
				// the third child.
				AddSliderFx.transform.position = ProgressGrid.GetChild (count - 1).position;
				AddSliderFx.SetActive (true);
            }
            curCount = count;
		}
    }

    /// <summary>
    /// Both handlers repeat the checks from SetType because the shop state may have changed since
    /// the handler was assigned. They differ only in the type passed to ChestsResultPanel.
    /// </summary>
    void ChestsItemClick1(GameObject obj)
    {
		if (id == 0) {
			return;
		}
        if (!ShopBoxUIPage.IsMerchantOpen)
        {
            PopMessageUIItem.Show(4055);
            return;
        }
        if (UINetData.Instance.WidgetShop.Level < VIPConfig.openlevel)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(7984, VIPConfig.openlevel), PopMessageUIItem.PopType.Success, false);
            return;
        }
        ChestsResultPanel.Show(1, this.id, this.progress);
		if (ShopBoxUIPage.Instance != null) {
			ShopBoxUIPage.Instance.SetChestsTarget (this.id, obj.transform);
		}
    }
    void ChestsItemClick2(GameObject obj)
    {
		if (id == 0) {
			return;
		}
        if (!ShopBoxUIPage.IsMerchantOpen)
        {
            PopMessageUIItem.Show(4055);
            return;
        }
        if (UINetData.Instance.WidgetShop.Level < VIPConfig.openlevel)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(7984, VIPConfig.openlevel), PopMessageUIItem.PopType.Success, false);
            return;
        }
        ChestsResultPanel.Show(2, this.id,this.progress);
		if (ShopBoxUIPage.Instance != null) {
			ShopBoxUIPage.Instance.SetChestsTarget (this.id, obj.transform);
		}
    }

}
