/*
 * Drives the shop screen: Awake wires its widgets from a UIReference slot list, Open asks the
 * server for the shop state, and OnRetShopList rebuilds the visible tab whenever a reply arrives.
 * The reply fills MyWidgetDic and MyShellDic, which CheckState and the time checks read to decide
 * whether each ShopConfig is owned, equipped, locked or hidden. For the skin tab, RefreshSkin
 * filters configs by equipment type and popup choice, one of the two sort methods splits them into
 * headed sections and records a grid position and lock flag per id, and ShopItem cards are then
 * filled through queued actions. Clicking a card opens the lazily built buy tips, whose buttons
 * buy, equip, unload or compose; each of those goes through StateChanged, which empties the
 * dictionaries and re-requests the shop so the same refresh path runs again. Static helpers
 * measure compose progress against owned widget counts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using usercmd;
using Config;
using Config.ConfigObj;

public class ShopUIPanel : BaseUIPanel {
	/// <summary>
	/// Prefab slot list; every widget below is taken from it by a fixed index, so the ObjectList
	/// order in the prefab must match these indices.
	/// </summary>
	private UIReference r;
	// 商店界面，1皮肤，2防具，3宝箱，4魔法雾，5VIP说明
	public static int FisrtType = 1;

	private UILabel SkinTap;
	private UILabel ShellTap;
	private UILabel BoxTap;
	private UILabel VipTap;

	private UnityEngine.GameObject EquipTypesGo;
	private UnityEngine.GameObject BoxPage;
	private UnityEngine.GameObject ShellPage;

	private UnityEngine.GameObject ShellPanel;

	private UILabel CaidouCount;
	private UILabel ShareCoinCount;
	private UILabel MoguCount;
	private UIScrollView SkinScroll;
	private UnityEngine.GameObject SkinScrollGrid;
	public UnityEngine.GameObject BuyTips;
	private int BuyConfigId;
	/// <summary>
	/// Static and cleared to 0 each time the panel closes.
	/// </summary>
	public static ulong CurPresentPlayer;
	private TweenAlpha centerScale;
	private UITexture ShopExpSp;
	private UILabel ShopLevelLabel;
	
	private UnityEngine.GameObject ShengXing;
	public  ShopShellUIPage ShellPageUI;
	public  UIPage curUIPage;
	public static ShopUIPanel instance {get; private set;}
	private UnityEngine.GameObject mFxBlendOkObj;

	public UIPopupList SelectList;
	public TweenAlpha NotFindTween;
	/// <summary>
	/// Obtained through ShopBoxUIPage.Init on every access rather than being stored in a field.
	/// </summary>
	private ShopBoxUIPage BoxPageUI {
		get {
			return ShopBoxUIPage.Init(this.transform);
		}
	}

	public int Shoplevel;
	
	private UITexture mofawudjBG;
	
	private UnityEngine.GameObject SkinRed;
	private UnityEngine.GameObject ShopExp;
	
	public UnityEngine.GameObject Mfwhand;					//魔法物小手

	private UnityEngine.GameObject jiesuoSp;
	private UnityEngine.GameObject BoxRed;
	private UnityEngine.GameObject ShellRed;

	/// <summary>
	/// Last successful shop reply; null after ClearData until OnRetShopList stores one.
	/// OnChsetsInfo reads its level and exp, and BuyAndUseBtn reads its balances.
	/// </summary>
	public RetWidgetShop curShopList;
	/// <summary>
	/// Popup filter value read from SelectList.data: 1 for the full list, 2 for owned items only.
	/// </summary>
	private int CurSelect;
	/// <summary>
	/// Active tab number, 1 to 5, or 0 after Close; each tab click returns early when it already
	/// matches.
	/// </summary>
	private int CurTitleType;

	/// <summary>
	/// Owned widgets keyed by config id, rebuilt from each reply. CheckState, GetMyWidgetCountByID
	/// and the buy tips read it; StateChanged empties it, so every item reads as unowned until the
	/// next reply arrives.
	/// </summary>
	public Dictionary<int, RetWidgetShop.WidNode> MyWidgetDic = new Dictionary<int, RetWidgetShop.WidNode>();
	/// <summary>
	/// Owned widgets whose config has EquipType 6, keyed by Id/10; in this class only its count and
	/// values are read, by the buy tips toggle.
	/// </summary>
	public Dictionary<int, RetWidgetShop.WidNode> MyShellDic = new Dictionary<int, RetWidgetShop.WidNode>();
	
	
	public override void Awake () {
		base.Awake ();
		instance = this;
		SelfTrans = transform;
		r = GetComponent<UIReference> ();
		// Without a UIReference the rest of Awake is skipped and no widget field is set.
		if (r == null)
			return;
		r.ObjectList [5].AddComponent<MyUIButtonListener> ().onClick += ReturnButton;

		SkinTap = r.ObjectList [0].GetComponent<UILabel> ();
		ShellTap = r.ObjectList [1].GetComponent<UILabel> ();
		r.ObjectList [0].AddComponent<MyUIButtonListener> ().onClick += SkinCenterClick;
		r.ObjectList [1].AddComponent<MyUIButtonListener> ().onClick += ShellClick;
		//皮肤tab

		for(int i=13;i<17;i++)
		{
			// Slots 13 to 16 are the equipment type buttons: SkinClick parses each one's
			// GameObject name as the type, RefreshSkinRed matches that name, and their sprites
			// make up equipTipSpriteList for highlighting.
			r.ObjectList [i].AddComponent<MyUIButtonListener> ().onClick += SkinClick;
			equipTipSpriteList.Add(r.ObjectList [i].GetComponent<UISprite> ());
		}
		CaidouCount = r.ObjectList [2].GetComponent<UILabel> ();
		ShareCoinCount = r.ObjectList [3].GetComponent<UILabel> ();
		SkinScroll = r.ObjectList [7].GetComponent<UIScrollView> ();
		curUIPage = r.ObjectList [8].AddComponent<UIPage> ();
		VipTap = r.ObjectList [11].GetComponent<UILabel> ();
		// The VIP tab is shown only when the OpenVip game config check passes.
		r.ObjectList [11].SetActive(Config.ConfigObj.GameConfig.Check("OpenVip",1));
		r.ObjectList [11].AddComponent<MyUIButtonListener> ().onClick += VipTapClick;
		centerScale = r.ObjectList [7].GetComponent<TweenAlpha> ();
		
		BoxTap = r.ObjectList [17].GetComponent<UILabel> ();
		r.ObjectList [17].AddComponent<MyUIButtonListener> ().onClick += BoxClick;
		BoxRed = r.ObjectList [18];
		
		EquipTypesGo = r.ObjectList [20];
		SelectList = r.ObjectList [21].GetComponent<UIPopupList>();
		
		ShellPage = r.ObjectList [19];
		ShellPageUI = ShellPage.AddComponent<ShopShellUIPage>();
		ShellRed = r.ObjectList[37];
		ShellRed.SetActive(false);
		
		// The blend effect is loaded once, parented under the panel, added to the render queue and
		// kept hidden until ShowBlendSuccesFx turns it on.
		mFxBlendOkObj = ResManager.GetGameObj ("ShellEffect_BlendOk");
		if (mFxBlendOkObj != null) {
			mFxBlendOkObj.transform.parent = this.transform;
			mFxBlendOkObj.transform.localPosition = Vector3.zero;
			mFxBlendOkObj.transform.localScale = Vector3.one;
			mFxBlendOkObj.transform.localEulerAngles=Vector3.zero;
			UICenter.AddRenderQueue(mFxBlendOkObj);
			mFxBlendOkObj.SetActive (false);
		}
		
		// Entries carry data 1 and 2 for RefreshSkin's filter. The value is set before the change
		// handler is added, so that first selection does not trigger SelectChange.
		SelectList.Clear();
		SelectList.AddItem (LanguageManager.GetLanguage (1952), 1);
		SelectList.AddItem (LanguageManager.GetLanguage (1953), 2);
		SelectList.value = LanguageManager.GetLanguage (1952);
		
		SelectList.onChange.Add(new EventDelegate(SelectChange));
		
		NotFindTween = r.ObjectList[22].GetComponent<TweenAlpha>();
		// Kept off until RefreshSkin finds no card to show.
		NotFindTween.enabled = false;

		MoguCount = r.ObjectList [23].GetComponent<UILabel>();

		r.ObjectList[23].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go) {
			EquipInfoTips.instance.Show(1010);	
		};

		// The recharge button is hidden only when the ON_ChongZhi config exists and its key is
		// "0"; a missing config leaves it shown.
		if (Config.ConfigManager.Instance.GetGameConfig ("ON_ChongZhi") != null && Config.ConfigManager.Instance.GetGameConfig ("ON_ChongZhi").Key == "0") {
			r.ObjectList[25].SetActive(false);
		} else {
			r.ObjectList[25].SetActive(true);
		}
		

		r.ObjectList[25].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go) {
			RechargeUIPanel.Show(1);
		};
		
		// TopList ends up with three section header objects: the prefab one at index 0 and two
		// hidden clones under the scroll view at 1 and 2, which the sort methods place above each
		// card group.
		GameObject go2 = r.ObjectList[26];
		TopList.Add(go2);
		
		for (int i=0; i<2; i++) {
			GameObject go = UnityEngine.Object.Instantiate(go2) as GameObject;
			go.SetActive(false);
			go.transform.parent = SkinScroll.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			TopList.Add(go);	
		}

		ShopExpSp = r.ObjectList[27].GetComponent<UITexture>();
		ShopLevelLabel = r.ObjectList[28].GetComponent<UILabel>();

		SkinScrollGrid = r.ObjectList[29];
		
		mofawudjBG = r.ObjectList[30].GetComponent<UITexture>();
		
		r.ObjectList[30].AddComponent<MyUIButtonListener>().onClick = ShopExpClick;


		// Slot 4 is hidden when GameData.IsWaiWangbobbeta is true and otherwise opens the
		// GetBBTPopPanel pop panel.
		r.ObjectList[4].SetActive(!GameData.IsWaiWangbobbeta);
		r.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go) {
			UICenter.instance.OpenPopPanel(UIPopPanelType.GetBBTPopPanel);
		};

		SkinRed = r.ObjectList[32];
		ShopExp = r.ObjectList[33];

		ShengXing = r.ObjectList[34];

		jiesuoSp = r.ObjectList[35];
		// Shown by OnChsetsInfo only while chests are not opened.
		jiesuoSp.SetActive(false);

		Mfwhand = r.ObjectList[36];
		Mfwhand.SetActive(false);
	}
	private Transform SelfTrans;
	public override void Open ()
	{
		// Clears the previous reply and shows the tab from FisrtType, but tab contents are filled
		// only when OnRetShopList runs, since RefreshSkin and the pages need curShopList and the
		// dictionaries.
		base.Open ();
		ClearData ();
		CurTitleType = FisrtType;										//点击种类
		titlefresh ();
		NetworkUpdater.instance.RequestShopItemsInfo (OnRetShopList);	//回调（都会到）一下方法
		if (mFxBlendOkObj != null) {
			mFxBlendOkObj.SetActive (false);
		}
		isForceRefresh = false;
	}

	public override void Update()
	{
		base.Update();
		// While the buy tips are open for a card, copies the card's time label every frame so the
		// tips stay in step with the card's countdown.
		if (BuyTips!=null&&BuyTips.activeInHierarchy&&curitem!=null) 
		{
			useTimeLable.text = curitem.TimeLable.text;
		}
	}
	private bool isForceRefresh = false;
	public override void Close ()
	{
		// Closes the tips and resets CurPresentPlayer, the equipment type back to 2 and the tab to
		// 0, so the next Open starts from FisrtType and the default type.
		base.Close ();
		CloseBuyTips (null);
		CurPresentPlayer = 0;
		CurType = 2;
		CurTitleType = 0;
		UICenter.instance.OpenPopPanel (UIPopPanelType.None);
	}
	
	public void ClearData()
	{
		// The dictionaries are replaced with new instances rather than cleared.
		curShopList = null;
		MyWidgetDic =new Dictionary<int, RetWidgetShop.WidNode>();
		MyShellDic =new Dictionary<int, RetWidgetShop.WidNode>();
	}
	/// <summary>
	/// One-shot callback from StateChanged; OnRetShopList runs it after the next successful reply,
	/// then drops it.
	/// </summary>
	private Action onChangedOk;
	
	public void OnRetShopList(RetWidgetShop list , RetErrorMsg msg)
	{
		// UINetData receives every reply first, whatever the outcome; the panel itself changes
		// only when there is no error and the list is present.
		UINetData.Instance.OnRetShopList (list ,msg);
		if (msg == null && list!=null) {
			curShopList = list;
			CaidouCount.text = list.Money.ToString ();
			ShareCoinCount.text = list.EMoney.ToString ();
			MoguCount.text = list.Mushroom.ToString ();
			MyWidgetDic.Clear ();
			MyShellDic.Clear ();
			// Duplicate ids keep their first entry and are only logged. Entries with EquipType 6
			// are also indexed by Id/10 in MyShellDic.
			foreach (var item in list.Objects) {
				if (!MyWidgetDic.ContainsKey((int)item.Id)) {
					MyWidgetDic.Add((int)item.Id, item);
					if(ShopConfig.getEquip((int)item.Id).EquipType==6)
					{
						MyShellDic.Add((int)item.Id/10, item);
					}
				} else {
					
					Debuger.Log("id已存在："+item.Id);
				}
			}
			// Only the visible tab is rebuilt from the list; tabs 4 and 5 are not refreshed here.
			switch (CurTitleType) {
			case 1:
				//换装
				RefreshSkin ();
				break;
			case 2:
				//道具
				ShellPageUI.Refresh();
				break;
			case 3:
				BoxPageUI.Open();
				break;
			}
			// Runs after the dictionaries and the tab were rebuilt, so the callback sees the new
			// ownership state.
			if(onChangedOk!=null)
			{
				onChangedOk();
				onChangedOk = null;
			}
			// The box red dot shows when chest info is missing or not opened; OnChsetsInfo then
			// repeats the update from the cached info and returns at once if it is null.
			ShowHideBoxRed(UINetData.Instance.ChestsInfo==null || !UINetData.Instance.ChestsInfo.IsOpen);
			OnChsetsInfo(UINetData.Instance.ChestsInfo , null);

			NetworkUpdater.instance.IOSPayLostReceipt();

			if(UICenter.instance.CurUIPopPanel == UIPopPanelType.ShopColorTipPanel 
			   && ShopColorTipPanel.Instance != null){
				ShopColorTipPanel.Instance.RefreshShopData();
			}

		}
	}
	public void OnChsetsInfo(RetNewBoxList Info , RetErrorMsg err)
	{
		// Stores the chest info in UINetData and then updates the box red dot, the mofawudjBG
		// background and the shop level display from it.
		if(Info == null){
			return;
		}
		UINetData.Instance.OnChsetsInfo (Info);
		if (BoxRed != null) {
			BoxRed.SetActive(!UINetData.Instance.ChestsInfo.IsOpen);
		}

		// Level bands: 3 or below uses mofawu_1, 4 to 6 uses mofawu_2, 7 and above mofawu_3; level
		// 5 gets mofawu_2.
		if(UINetData.Instance.ShopLevel <= 3)
		{
			mofawudjBG.mainTexture = ResManager.GetResouse<Texture2D>("mofawu_1");
		}
		else if(UINetData.Instance.ShopLevel <= 6 && UINetData.Instance.ShopLevel > 3)
		{
			mofawudjBG.mainTexture = ResManager.GetResouse<Texture2D>("mofawu_2");
		}
		else
		{
			mofawudjBG.mainTexture = ResManager.GetResouse<Texture2D>("mofawu_3");
		}
		
		// Open chests show curShopList's level and exp ratio, so this branch needs a stored reply;
		// Exp 30 of MaxExp 120 fills a quarter of the bar. Otherwise the jiesuo texture is shown
		// and the level is blanked.
		if(UINetData.Instance.ChestsInfo != null && UINetData.Instance.ChestsInfo.IsOpen)
		{
			if(ShopExpSp == null)
			{
				return;
			}
			ShopExpSp.mainTexture = ResManager.GetResouse<Texture2D>("mofawuyuan");
			ShopLevelLabel.text = curShopList.Level.ToString();
			
			ShopExpSp.fillAmount = ((float)curShopList.Exp / (float)curShopList.MaxExp);
			jiesuoSp.SetActive(false);
		}
		else
		{
			jiesuoSp.SetActive(true);
			ShopExpSp.mainTexture = ResManager.GetResouse<Texture2D>("jiesuo");
			ShopLevelLabel.text = string.Empty;
		}
		
	}

	public int GetMyWidgetCountByID(int id)
	{
		// Owned count for an id; 0 when the id is not owned or no reply has been handled yet.
		if (MyWidgetDic.ContainsKey (id)) {
			return (int)MyWidgetDic[id].Num;
		}
		return 0;
	}
	
	#region 1皮肤、2道具

	public void SelectChange()
	{
		// Hooked to the popup in Awake; re-filters the grid and resets the scroll position.
		RefreshSkin ();
		SkinScroll.ResetPosition();
	}


	public void SetShopLevel(uint level)
	{
		// Does nothing before Awake has found the level label.
		if(ShopLevelLabel == null)
		{
			return;
		}
		
		ShopLevelLabel.text = level.ToString();
		
	}

	//换装
	public void RefreshSkin()
	{
		// Rebuilds the skin grid for CurType and the popup filter; it does nothing without chest
		// info, a stored reply and a positive CurType.
		if (UINetData.Instance.ChestsInfo == null ) {
			return;
		}
		if(curShopList != null && CurType > 0){

			NotFindTween.gameObject.SetActive(false);
			//根据条件筛选出服装信息
			Dictionary<int, ShopConfig> dic = ShopConfig.getDicByType (CurType);
			//摆怪区特殊处理
			if(CurType == 11)
			{				
				// Type 11 groups configs by Id/10 and shows one card per group: the first met,
				// replaced by any later owned one. With 1101, 1102 and 1103 where only 1102 is
				// owned, group 110 shows 1102.
				List<ShopConfig> tempList1 = new List<ShopConfig> (dic.Values);
				dic = new Dictionary<int, ShopConfig>();
				foreach(ShopConfig item in tempList1)
				{
					int id = item.Id / 10;
					
					if(!dic.ContainsKey(id))
					{
						dic.Add(id, item);
					}
					else
					{
						if(CheckState(item.Id) != 0)
						{
							dic[id] = item;
						}
					}
				}
			}
			else if (CurType == 2) {
				// With chests open, type 2 items that follow a colour set are replaced by their
				// best owned variant.
				if (UINetData.Instance.ChestsInfo.IsOpen) {
					//开宝箱
					List<ShopConfig> tempList1 = new List<ShopConfig> (dic.Values);
					dic = new Dictionary<int, ShopConfig> ();
					foreach (ShopConfig item in tempList1) {
						if (item.ColorFollow != 0) {
							List<ShopConfig> tempList2 = new List<ShopConfig> (ShopConfig.getColorDicByType (item.ColorFollow).Values);
							// Squlity starts at 1, so an unowned variant (state 0) never replaces
							// the base item, while an owned (1) or equipped (2) one does, with
							// later variants winning ties. Variants A unowned, B owned and C
							// equipped give C.
							int Squlity = 1;
							ShopConfig shows = item;
							foreach (ShopConfig items in tempList2) {
								var squlitys = CheckState (items.Id);
								if (squlitys >= Squlity) {
									Squlity = squlitys;
									shows = items;
								}
							}
							dic.Add (shows.Id, shows);
						} else {
							dic.Add (item.Id, item);
						}
					}
				}
			}
			
			// Every pooled card is hidden first; the ones still needed are shown again in
			// CheckItemList.
			for (int i=0; i<ItemList.Count; i++) {
				ItemList[i].SelfGO.SetActive(false);
			}
			//展示ShopItem
			List<ShopConfig> list = new List<ShopConfig> ();
			int tempState = 0;
			CurSelect = (int)SelectList.data;
			switch (CurSelect) {
			case 1:
				//1可开启->拥有(已拥有的按装备品质排序/未拥有的按装备解锁品质排序)
				//2已开启了服装的用户，需要考虑已拥有的服装
				//未开宝箱前如果即为可开启状态也要显示
				foreach(ShopConfig config in dic.Values)
				{
					tempState = CheckState(config.Id);
					// Filter 1: with chests open every config is listed; before opening a config
					// needs CheckShow or ownership, and ShopLockVisiable 1 or 2.
					if(UINetData.Instance.ChestsInfo.IsOpen)
					{
						list.Add(config);

					}
					else
					{
						if(CheckShow(config)||tempState>0)
						{
							if(config.ShopLockVisiable == 1 || config.ShopLockVisiable == 2)  
							{
								list.Add(config);
							}
						}
					}
				}
				break;
			case 2:
				foreach(ShopConfig config in dic.Values)
				{
					tempState = CheckState(config.Id);
					if(tempState > 0)
					{
						list.Add(config);
					}
				}
				break;
			case 3:
				foreach(ShopConfig config in dic.Values)
				{
					tempState = CheckState(config.Id);
					if(tempState == 0)
					{
						list.Add(config);
					}
				}
				break;
			default:
				break;
			}

			List<ShopConfig> tempList = null;
			
			// Type 11 and unopened chests use SortShopItems, other cases use the open-chest
			// layout. Both rebuild shopItemPosDic and lockShopList, which the card callbacks below
			// read, and both leave out configs that fit no section.
			if (CurType==11 || !UINetData.Instance.ChestsInfo.IsOpen ) {
				tempList = SortShopItems(CurSelect,list);
			} else {
				tempList = SortGBCChestsOpenShopItems(CurSelect,list);
			}

			for (int i=0; i<tempList.Count; i++) {
				// State and config are copied into per-iteration locals so each queued callback
				// keeps its own values.
				int tstate = this.CheckState(tempList[i].Id);
				ShopConfig tsc = tempList[i];
				CheckItemList(CurType,CurSelect,i,delegate(ShopItem item) {
					item.SetInfo(tsc,tstate);
					item.transform.localPosition = shopItemPosDic[tsc.Id];
					
					if (lockShopList.IndexOf(tsc.Id) != -1) {
						item.SetLock();	
					}
				});
			}
			
			// An empty result plays the not-found hint from its start.
			if (tempList.Count == 0) {	
				NotFindTween.gameObject.SetActive(true);
				NotFindTween.ResetToBeginning();
				NotFindTween.PlayForward();
			}
			
			//购买后自动滚动到该装备并显示特效
			if(BuyConfigId != 0 && shopItemPosDic.ContainsKey(BuyConfigId))
			{
				// BuyAndUseBtn sets BuyConfigId after a purchase; the first refresh that lays that
				// item out scrolls to its row by moving the scroll to the row's depth and the clip
				// offset to its negative, plays the card effect and clears the id. A card at y
				// -615 moves the scroll to 615 and the clip offset to -615.
				Vector2 vector2 = shopItemPosDic[BuyConfigId];
				if(SkinScroll != null)
				{
					SkinScroll.transform.localPosition = new Vector3(SkinScroll.transform.localPosition.x, Math.Abs(vector2.y), 0);
					SkinScroll.panel.clipOffset = new Vector2(0, -Math.Abs(vector2.y));
				}
				
				ShowShopItemEffect(BuyConfigId);
				BuyConfigId = 0;
			}
		}
	}
	
	private void CheckItemList(int type,int select,int index,Action<ShopItem> onok = null)
	{	
		ShopItem Item;
		// The flag handed to Loom is true when a pooled card already exists at this index.
		bool Async = false;
		if (index<ItemList.Count) {
			Async = true;
		}
		Loom.QueueOnOneAction (delegate {
			// The queued action gives up if the panel has no UIReference, or if the filter or type
			// changed after queuing, so a stale refresh does not overwrite a newer one.
			if(r==null)
				return;
			if (select == CurSelect && type == CurType) {
				// Reuses and shows the pooled card at this index, or loads a new ShopItem under
				// the scroll view and adds it to the pool, then hands the card to onok.
				if (index >= ItemList.Count) {
					Item = GameUtils.LoadShopItem<ShopItem>(SkinScroll.gameObject,"ShopItem");
					ItemList.Add(Item);
				} else {
					ItemList[index].gameObject.SetActive(true);
				}
				
				if (onok!=null) {
					onok(ItemList[index]);
				}
			}
			
		},Async);
	}

	//对商品进行排序,按照UI设计图排序
	private float cardW = 276;
	/// <summary>
	/// Cards sit cardW apart across and cardH apart down, and the first row starts cardH/2 + topH,
	/// i.e. 235 units, below its header.
	/// </summary>
	private float cardH = 380;
	private float topH = 45;
	//按商店物品在表中id记录它点击购买后的位置
	Dictionary<int, Vector3> shopItemPosDic = new Dictionary< int, Vector3> ();
	/// <summary>
	/// Ids placed in a locked section by either sort method; RefreshSkin calls SetLock on their
	/// cards. This and shopItemPosDic are cleared and refilled on every sort.
	/// </summary>
	List<int> lockShopList = new List<int> ();
	/// <summary>
	/// 计算第index个商品在列表中的位置
	/// </summary>
	/// <returns>The shop item position.</returns>
	Vector3 SortShopItem (Vector3 startPos, int index)
	{
		
		// Four cards per row: index 5 is column 1, row 1, so the position is startPos moved 276
		// right and 380 down.
		float x = ((index % 4) * cardW);
		float y = ((index / 4) * cardH);
		
		Vector3 position = new Vector3 (startPos.x + x , startPos.y - y , 0f);
		
		return position;
	}
	
	/// <summary>
	/// Equipment type on show, parsed from the type button name; 2 is used on close and when no
	/// name parses, and 11 gets its own grouping and layout.
	/// </summary>
	private int CurType=2;

	//安排商品排序
	List<GameObject> TopList = new List<GameObject>();
	/// <summary>
	/// Layout for type 11 or unopened chests: hides all headers, puts owned and currently available
	/// configs under the first header, then configs not yet reachable under a second header 165
	/// below the last card, sorted by quality except for type 11. Returns the configs in display
	/// order.
	/// </summary>
	List<ShopConfig> SortShopItems (int select, List<ShopConfig> shopItemList)
	{
		lockShopList.Clear ();
		shopItemPosDic.Clear ();
		List<ShopConfig> SortList=new List<ShopConfig>();
		List<ShopConfig> ShowAbleList=new List<ShopConfig>();
		 
		foreach(var item in TopList)
		{
			if(item!=null)
				item.SetActive(false);
		}
		int itemCount = 0;
		Vector3 sortShopitemVec = Vector3.zero;
		GameObject displayGo = null;
		GameObject displayLockGo = null;
		GameObject displayNormalGo = null;
		displayGo = TopList[0];//顶部提示
		displayGo.SetActive (true);
		displayGo.transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetLanguage(4947);
		
		itemCount = 0;
		
		if (itemCount == 0) {
			displayLockGo = TopList[0];
		} else {
			displayLockGo = TopList [1];
			displayLockGo.transform.localPosition = new Vector3 (0, sortShopitemVec.y - 165, 0);
		}
		displayLockGo.SetActive (true);
		displayLockGo.transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetLanguage(4948);
		
		itemCount = 0;
		
		// First group: owned configs; with chests open, unowned ones within the shop level that
		// pass CheckShow; before opening, ones with ShopLockVisiable 1.
		foreach (ShopConfig config in shopItemList) {
			if(CheckState(config.Id) > 0)
			{
				ShowAbleList.Add(config);
			}
			else if(UINetData.Instance.ChestsInfo.IsOpen)
			{//可开启
				if(config.ShopLevel<=UINetData.Instance.ShopLevel && CheckShow(config))
					ShowAbleList.Add(config);

			}
			else
			{//未开启
				if(config.ShopLockVisiable==1)
					ShowAbleList.Add(config);
				
			}
		}
		
		// Positions start at x -415 and header y minus 235 and step by SortShopItem; an id already
		// placed keeps its first slot.
		foreach (ShopConfig configItem in ShowAbleList) {
			if (!shopItemPosDic.ContainsKey (configItem.Id)) {
				sortShopitemVec = this.SortShopItem (new Vector3 (-415, displayLockGo.transform.localPosition.y - cardH / 2f - topH), itemCount);
				shopItemPosDic.Add (configItem.Id, sortShopitemVec);
				itemCount++;
			}
		}
		SortList.AddRange(ShowAbleList);
		ShowAbleList.Clear();
		
		// If the first group placed nothing, the second group reuses that header object instead of
		// TopList[2], so no empty band is left.
		if (itemCount == 0) {
			displayNormalGo = displayLockGo;
		} else {
			displayNormalGo = TopList [2];
			displayNormalGo.transform.localPosition = new Vector3 (0, sortShopitemVec.y - 165, 0);
		}
		displayNormalGo.SetActive (true);
		
		// The second header's caption depends on whether chests are open.
		if(UINetData.Instance.ChestsInfo.IsOpen)
		{
			displayNormalGo.transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetLanguage(4949);
		}
		else
		{
			displayNormalGo.transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetLanguage(7814);
		}
		
		itemCount = 0;
		
		foreach (ShopConfig config in shopItemList) {
			if(CheckState(config.Id) == 0)
			{
				// Second group, unowned only: with chests open, ShopLevel above the current shop
				// level, or CheckJueBan true with IsVisiableJueBan 1; before opening,
				// ShopLockVisiable 2.
				if(UINetData.Instance.ChestsInfo.IsOpen)
				{
					//开宝箱之后
					if(config.ShopLevel >= (UINetData.Instance.ShopLevel+1) || (CheckJueBan(config) && config.IsVisiableJueBan == 1))//（商城等级需要大于等于商城等级+1）或者（IsVisiableJueBan为1时才显示）
					{
						ShowAbleList.Add(config);
					}
				}
				else
				{
					//未开宝箱之前
					if(config.ShopLockVisiable == 2)
					{
						ShowAbleList.Add(config);
					}
				}
			}
		}
		if(CurType!=11)
		{
			// Ascending by Quality through subtraction, so quality 3 comes before 5.
			ShowAbleList.Sort (delegate(ShopConfig a, ShopConfig b) {
				return a.Quality - b.Quality;
			});
		}
		foreach (ShopConfig configItem in ShowAbleList) {
			if (!shopItemPosDic.ContainsKey (configItem.Id)) {
				// Every card of this group is drawn locked.
				lockShopList.Add (configItem.Id);
				sortShopitemVec = this.SortShopItem (new Vector3 (-415, displayNormalGo.transform.localPosition.y - cardH / 2f - topH), itemCount);
				shopItemPosDic.Add (configItem.Id, sortShopitemVec);
				itemCount++;
			}
		}
		SortList.AddRange(ShowAbleList);
		ShowAbleList.Clear();
		if (itemCount == 0) {
			// A second group with no cards hides its header.
			displayNormalGo.SetActive(false);
		}
		
		// With filter 2 every header is hidden, while the computed card positions stay unchanged.
		if (select == 2) {
			if (displayGo != null) {
				displayGo.SetActive(false);
			}
			
			if(displayLockGo!=null)
			{
				displayLockGo.SetActive(false);
			}
			if(displayNormalGo!=null)
			{
				displayNormalGo.SetActive(false);
			}
		}
		
		return SortList;
	}




	List<ShopConfig> SortGBCChestsOpenShopItems (int select, List<ShopConfig> shopItemList)
	{
		// Open-chest layout: the first section (caption 8076) holds unowned configs that pass
		// CheckShow, have FeaturePos 1 and fit the shop level; the second (caption 8077) lists
		// every other owned config and then the other unowned ones, each part sorted by quality.
		lockShopList.Clear ();
		shopItemPosDic.Clear ();
		List<ShopConfig> SortList=new List<ShopConfig>();
		List<ShopConfig> ShowAbleList=new List<ShopConfig>();
		List<ShopConfig> HaveList = new List<ShopConfig> ();
		foreach(var item in TopList)
		{
			if(item!=null)
				item.SetActive(false);
		}
		int itemCount = 0;
		
		Vector3 sortShopitemVec = Vector3.zero;
		GameObject displayGo = null;
		GameObject displayLockGo = null;
		GameObject displayNormalGo = null;
		
		displayLockGo = TopList[0];//顶部提示
		displayLockGo.SetActive (true);
		displayLockGo.transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetLanguage(4947);
		
		
		itemCount = 0;
		
		if (itemCount == 0) {
			displayNormalGo = TopList[0];
		} else {
			displayNormalGo = TopList [1];
			displayNormalGo.transform.localPosition = new Vector3 (0, sortShopitemVec.y - 165, 0);
		}
		displayNormalGo.SetActive (true);
		displayNormalGo.transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetLanguage(8076);
		
		
		itemCount = 0;
		
		// Everything that does not qualify for the first section goes to HaveList, whether owned
		// or not.
		foreach (ShopConfig config in shopItemList) {
			if(CheckState(config.Id) == 0 
			   && CheckShow(config) 
			   && (config.FeaturePos == 1) 
			   && config.ShopLevel <= UINetData.Instance.ShopLevel
			   )
			{
				ShowAbleList.Add(config);
			}
			else
			{
				HaveList.Add(config);
			}
		}
		
		foreach (ShopConfig configItem in ShowAbleList) {
			
			if (!shopItemPosDic.ContainsKey (configItem.Id)) {
				sortShopitemVec = this.SortShopItem (new Vector3 (-415, displayNormalGo.transform.localPosition.y - cardH / 2f - topH), itemCount);
		
				shopItemPosDic.Add (configItem.Id, sortShopitemVec);
				itemCount++;
			}
			
		}
		
		SortList.AddRange(ShowAbleList);
		ShowAbleList.Clear();
		// With an empty first section the second caption goes on the same header object; otherwise
		// TopList[2] is placed 165 below the last card.
		if (itemCount == 0) {
			displayLockGo = displayNormalGo;
		} else {
			displayLockGo = TopList [2];
			displayLockGo.transform.localPosition = new Vector3 (0, sortShopitemVec.y - 165, 0);
		}
		displayLockGo.SetActive (true);
		displayLockGo.transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetLanguage(8077);
		
		itemCount = 0;
		
		// Owned configs come first in the second section.
		List<ShopConfig> haves = new List<ShopConfig> ();
		foreach (var h in HaveList) {
			if(CheckState(h.Id) > 0)
			{
				haves.Add(h);
			}
		}
		haves.Sort (delegate(ShopConfig a, ShopConfig b) {
			return a.Quality - b.Quality;
		});
		
		ShowAbleList.AddRange (haves);
		haves.Clear ();
		foreach (var h in HaveList) {
			if(CheckState(h.Id) == 0)
			{
				// Unowned configs are skipped only when CheckJueBan is true and IsVisiableJueBan
				// is 0; the rest are marked locked.
				if ( (CheckJueBan(h) && h.IsVisiableJueBan == 0)) {
				} else {
					haves.Add (h);
					lockShopList.Add (h.Id);
				}
			}
		}
		
		
		haves.Sort (delegate(ShopConfig a, ShopConfig b) {
			return a.Quality - b.Quality;
		});
		ShowAbleList.AddRange (haves);
		foreach (ShopConfig configItem in ShowAbleList) {
			if (!shopItemPosDic.ContainsKey (configItem.Id)) {
				sortShopitemVec = this.SortShopItem (new Vector3 (-415, displayLockGo.transform.localPosition.y - cardH / 2f - topH), itemCount);
		
				shopItemPosDic.Add (configItem.Id, sortShopitemVec);
				itemCount++;
			}
		}
		SortList.AddRange(ShowAbleList);
		ShowAbleList.Clear();
		if (itemCount == 0) {
			displayLockGo.SetActive(false);
		}
		
		if (select == 2) {
			if (displayGo != null) {
				displayGo.SetActive(false);
			}
			if(displayLockGo!=null)
			{
				displayLockGo.SetActive(false);
			}
			if(displayNormalGo!=null)
			{
				displayNormalGo.SetActive(false);
			}
		}

		return SortList;

	}

	

	//检测购买条件
	bool checkLimitTime( ShopConfig curconfig){
		
		
		// True only for an unowned config with a positive Limit while server time lies strictly
		// between StartTime and EndTime and fewer than 20000 days remain to EndTime; every other
		// case returns false.
		if (CheckState(curconfig.Id) == 0 && curconfig.Limit > 0 ) {
			if ((curconfig.EndTime - UINetData.SeverTime).TotalSeconds > 0) {
				
				if((UINetData.SeverTime - curconfig.StartTime).TotalSeconds > 0){
					if((curconfig.EndTime - UINetData.SeverTime).TotalDays<20000)
					{
						return true;
						
					}
					return false;
					
					
				}
				return false;
			}
			return false;
		}
		return false;
	}
	//检测状态
	public int CheckState(int id)
	{
		// Maps server state to the codes used across the panel: states 0 and 1 give 1 (owned, not
		// equipped), 2 gives 2 (equipped), and an absent id or any other state gives 0 (not
		// owned).
		if (MyWidgetDic.ContainsKey(id)) {
			switch (MyWidgetDic[id].State) {
			
			case 0:
				return 1;
			case 1:
				return 1;
			case 2:
				return 2;
			}
		}
		return 0;
	}
	
	public static bool CheckShow(ShopConfig config)
	{
		// Only Limit 1 configs are time-gated: hidden once server time passes EndTime or while it
		// is still before ShowTime. At exactly either time the difference is 0 and the config
		// still shows.
		if (config.Limit==1) {
			if (((UINetData.SeverTime - config.EndTime).TotalSeconds)>0) {
				return false;
			}
			if (((config.ShowTime - UINetData.SeverTime).TotalSeconds)>0) {
				return false;
			}
		}
		return true;
	}
	public static bool CheckJueBan(ShopConfig config)
	{
		// True only for a Limit 1 config whose EndTime has passed.
		if (config.Limit==1) 
		{
			if (((UINetData.SeverTime - config.EndTime).TotalSeconds)>0) {
				return true;
			}
		}
		return false;
	}
	public static bool CheckStartBuy(ShopConfig config)
	{
		// Same rule as CheckShow but gated on StartTime instead of ShowTime.
		if (config.Limit==1) {
			if (((UINetData.SeverTime - config.EndTime).TotalSeconds)>0) {
				return false;
			}
			if (((config.StartTime - UINetData.SeverTime).TotalSeconds)>0) {
				return false;
			}
		}
		return true;
	}
	#endregion

	#region UI事件

	void titlefresh()
	{
		// Closes any pop panel, underlines the active tab's caption with NGUI [u] markup and shows
		// only that tab's widgets; tab 5 opens the VIP info panel under this transform and every
		// other tab closes it.
		UICenter.instance.OpenPopPanel (UIPopPanelType.None);
		SkinTap.text = CurTitleType==1 ? string.Format("[u]{0}[/u]", LanguageManager.GetLanguage("1754")) : LanguageManager.GetLanguage("1754");
		ShellTap.text = CurTitleType==2 ? string.Format("[u]{0}[/u]", LanguageManager.GetLanguage("1721")) : LanguageManager.GetLanguage("1721");
		BoxTap.text = CurTitleType==3 ? string.Format("[u]{0}[/u]", LanguageManager.GetLanguage("4845")) : LanguageManager.GetLanguage("4845");
		VipTap.text = CurTitleType==5 ? string.Format("[u]{0}[/u]", LanguageManager.GetLanguage("7925")) : LanguageManager.GetLanguage("7925");
		
		SkinScrollGrid.gameObject.SetActive(CurTitleType == 1);
		
		EquipTypesGo.SetActive (CurTitleType == 1);
		ShellPage.SetActive(CurTitleType == 2);
		curUIPage.gameObject.SetActive(CurTitleType == 2);
		BoxPageUI.gameObject.SetActive(CurTitleType == 3);
		ShopExp.SetActive(CurTitleType == 4);

		if(CurTitleType == 5)
		{
			VIPInfoUIPanel.Show(SelfTrans);
		}
		else
		{
			VIPInfoUIPanel.ToClose();
		}
	}

	private List<UISprite> equipTipSpriteList = new List<UISprite>();
	private void equipTipsrefresh(GameObject go)
	{
		// Resets every type button to the normal sprite, then highlights the clicked one; a null
		// go or one without a sprite highlights the first button.
		for (int i = 0; i < equipTipSpriteList.Count; i++) {
			equipTipSpriteList[i].spriteName = "bg_baido";		
		}
		if (go != null) {
			if(go.GetComponent<UISprite>()!=null)
			{
				go.GetComponent<UISprite>().spriteName = "bg_shenglvan";
			}
			else
			{
				//切换装备种类
				equipTipSpriteList[0].spriteName = "bg_shenglvan";
			}
		}
		else
		{
			//切换装备种类
			equipTipSpriteList[0].spriteName = "bg_shenglvan";
		}
	}
	
	public void SkinCenterClick(GameObject go)
	{
		// Switches to tab 1 and resets to the default type through SkinClick(null); a click on the
		// active tab is ignored.
		if (CurTitleType==1) {
			return;
		}
		CurTitleType = 1;
		titlefresh ();
		SkinClick (null);
	}
	public void SkinClick(GameObject go)
	{
		// The button name is the type number, so a button named 11 selects type 11; a null go or a
		// name that is not a number falls back to 2.
		if (go!=null && int.TryParse(go.name,out CurType)) {
			CurType = System.Convert.ToInt32(go.name);
		}
		else
		{
			CurType = 2;
		}
		// Type 11 is refused with message 7814 while known chest info says unopened, before any
		// highlight or refresh; with chest info missing the click goes through.
		if (UINetData.Instance.ChestsInfo != null && !UINetData.Instance.ChestsInfo.IsOpen && CurType == 11) {
			PopMessageUIItem.Show(7814);
			return;
		}
		equipTipsrefresh (go);
		RefreshSkin ();
		SkinScroll.ResetPosition();
		UICenter.instance.OpenPopPanel (UIPopPanelType.None);
		
		// Replays the fade on the scroll area from its start.
		centerScale.ResetToBeginning();
		centerScale.PlayForward();
		// Once a newly unlocked type is viewed its unlock sign is cleared and the shop red points
		// are recomputed.
		if (LocalDataManager.GetUnlockSign(CurType) == 1) {
			LocalDataManager.SetUnlockSign(CurType,0);
			UINetData.Instance.UpdateShopRedPoint();
		}
	}
	public void ShellClick(GameObject go)
	{
		// Shows the shell page; a click on the active tab is ignored.
		if (CurTitleType==2) {
			return;
		}
		CurTitleType = 2;
		titlefresh ();
		ShellPageUI.Open();
	}
	
	public void BoxClick(GameObject go)
	{
		// Shows the box page; a click on the active tab is ignored.
		if (CurTitleType==3) {
			return;
		}
		CurTitleType = 3;
		titlefresh ();
		BoxPageUI.Open();
	}

	public void ShopExpClick(GameObject go)
	{
			// Hides the hand hint on any click; with chests unopened or unknown it shows 7814 and
			// stays on the current tab.
			Mfwhand.SetActive(false);
		if(UINetData.Instance.ChestsInfo == null || !UINetData.Instance.ChestsInfo.IsOpen)
		{
			PopMessageUIItem.Show(7814);
			return;
		}

		int MaxLevel = 8;
		
		if(Config.ConfigManager.Instance.GetGameConfig("ShopMaxLevel") != null)
		{
			MaxLevel = int.Parse(Config.ConfigManager.Instance.GetGameConfig("ShopMaxLevel").Key);
		}
		
		if (CurTitleType==4) {
			return;
		}
		// Stores the tab being left before switching to 4; the ShopExpPopPanel component is added
		// on first use, and Close then Open restarts it.
		ShopExpPopPanel.LastTitleClick = CurTitleType;
		
		CurTitleType = 4;
		titlefresh ();
		
		ShopExpPopPanel shopExp = null;
		
		if(ShopExp.GetComponent<ShopExpPopPanel>()==null)
		{
			shopExp = ShopExp.AddComponent<ShopExpPopPanel>();
		}
		else
		{
			shopExp = ShopExp.GetComponent<ShopExpPopPanel>();
		}
		
		shopExp.Close();
		shopExp.Open();
	}
	public void VipTapClick(GameObject go)
	{
		if (CurTitleType==5) {
			return;
		}
		CurTitleType = 5;
		titlefresh ();
	}

	public void ReturnButton( GameObject go){
		// Hides the blend effect and the VIP panel and changes to the GameName panel.
		instance.ShowBlendSuccesFx (false);
		UICenter.instance.ChangePanel (UIPanelType.GameName);
		VIPInfoUIPanel.ToClose();
	}
	#endregion
	#region 购买
	public void StateChanged(RetErrorMsg msg , Action ok)
	{
		// Re-requests the shop and empties both dictionaries at once, so CheckState reports every
		// item unowned until the reply; ok runs after that reply has been handled.
		NetworkUpdater.instance.RequestShopItemsInfo (OnRetShopList);//请求状态数据更新
		onChangedOk = ok;
		MyWidgetDic.Clear();
		MyShellDic.Clear();
		isForceRefresh = true;
	}
	public void StateChanged(RetErrorMsg msg = null)
	{
		// Same reload without a callback; its signature fits the unload callback, so BuyAndUseBtn
		// passes it directly.
		NetworkUpdater.instance.RequestShopItemsInfo (OnRetShopList);//请求状态数据更新
		MyWidgetDic.Clear();
		MyShellDic.Clear();
		isForceRefresh = true;
	}
	
	private void BuyTipsInit()
	{
		// Builds the tips from the Shop/ShopTips resource on the first call only and caches their
		// widgets; later calls return at once. Slots 1 and 4 close the tips, and slot 0 is the
		// main button whose onClick is replaced for each item.
		if (BuyTips == null) {
			BuyTips = GameUtils.LoadRes<GameObject>("Shop","ShopTips",true);
			LanguageManager.FilterUILable(BuyTips.transform);
			BuyTips.transform.parent = this.transform;
			BuyTips.transform.localScale = Vector3.one;
			BuyTips.transform.localPosition = Vector3.zero;
			
			UIReference rf = BuyTips.GetComponent<UIReference>();
			
			buyTween = BuyTips.GetComponent<UIPlayTween>();
			buyMoney = rf.ObjectList[3].GetComponent<UILabel>();
			buyLableTips = rf.ObjectList[2].GetComponent<UILabel>();
			
			rf.ObjectList[1].AddComponent<MyUIButtonListener>().onClick += CloseBuyTips;
			rf.ObjectList[4].AddComponent<MyUIButtonListener>().onClick += CloseBuyTips;
			
			buyType = rf.ObjectList[5].GetComponent<UISprite>();
			
			TipsUseBtn =  rf.ObjectList[0].AddComponent<MyUIButtonListener>();
			buyGO = rf.ObjectList[0];
			buybuttonLable = rf.ObjectList[6].GetComponent<UILabel>();
			buyWeightLable = rf.ObjectList[2].GetComponent<UILabel>();
			
			ballNameLable = rf.ObjectList[7].GetComponent<UILabel>();
			ballTexture = rf.ObjectList[8].GetComponent<UITexture>();
			
			// Slot 8 gets an Animation component that plays per-item clips and does not start on
			// its own.
			ballAnimation = rf.ObjectList[8].AddComponent<Animation>();
			ballAnimation.playAutomatically = false;
			newBlack = rf.ObjectList[12];
			
			buyName = rf.ObjectList[13].GetComponent<UILabel>();
			lBlack = rf.ObjectList[14];
			
			useTimeLable = rf.ObjectList[15].GetComponent<UILabel>();
			presentBtn = rf.ObjectList[16];
			
			rf.ObjectList[17].SetActive(true);
			
			effectTF = rf.ObjectList[18].transform;
			
			buyQuality = rf.ObjectList[19].GetComponent<UITexture>();
			shengyitoggle = rf.ObjectList[20].GetComponent<UIToggle>();
			rf.ObjectList[20].AddComponent<MyUIButtonListener>().onClick = ShengyiToggleClick;
			
			StarsGO = rf.ObjectList[23];
			
			for(int i=24; i<27; i++)
			{
				StarList.Add(rf.ObjectList[i].GetComponent<UISprite>());
			}
			ComposeGO = rf.ObjectList[21];
			ComposeSlider = rf.ObjectList[21].GetComponent<UISlider>();
			ComposePercent = rf.ObjectList[22].GetComponent<UILabel>();
			
			ViewBtn = rf.ObjectList[12].AddComponent<MyUIButtonListener>();
			ViewGO = rf.ObjectList[27];
			ViewGO.AddComponent<MyUIButtonListener>().onClick = BuyViewBtn;
			useBtn =rf.ObjectList[28];
			useBtn.AddComponent<MyUIButtonListener>().onClick = BuyAndUseBtn;
			xingjiGO = rf.ObjectList[30];
			xingjiGO.AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go) {
				HowTipsItem.Show(LanguageManager.GetLanguage(4986),LanguageManager.GetLanguage(4987),false);
			};
			xingjiLabel = rf.ObjectList[31].GetComponent<UILabel>();
			composeSp = rf.ObjectList[32].GetComponent<UISprite>();
			arrowSp = rf.ObjectList[33].GetComponent<UISprite>();
			
			ControlGO = rf.ObjectList[34];
			
			QieHuanShengYiEffect = rf.ObjectList[35];
			QieHuanShengYiEffect.SetActive(false);
			
			huodeGO = rf.ObjectList[36];
			huodeLabel = rf.ObjectList[37].GetComponent<UILabel>();

			JueBanGO = rf.ObjectList[38];
			
			NGUITools.AddMissingComponent<MyUIButtonListener>(JueBanGO).onClick = delegate(GameObject go) {
				HowTipsItem.Show(LanguageManager.GetLanguage(8010),LanguageManager.GetLanguage(8011),false);
			};
		}
	}
	
	#region 购买拥有
	/// <summary>
	/// Config shown in the tips; the buy, compose and view buttons all act on it.
	/// </summary>
	public ShopConfig curconfig;
	
	private UIPlayTween buyTween;
	private UILabel buyMoney;
	private UISprite buyType;
	
	private UILabel buyLableTips;
	
	private GameObject buyGO;
	
	private UILabel ballNameLable;
	private UITexture ballTexture;
	private Animation ballAnimation;
	
	private UnityEngine.GameObject newBlack;
	
	private UILabel buyName;
	private UnityEngine.GameObject lBlack;
	
	private UnityEngine.GameObject presentBtn;
	
	private UILabel useTimeLable;
	
	private UILabel buybuttonLable;
	
	private UILabel buyWeightLable;
	
	/// <summary>
	/// State passed to SHowBuyTips: 0 not owned, 1 owned, 2 equipped, and 4 also hides the control
	/// group.
	/// </summary>
	private int curState;
	
	/// <summary>
	/// Card that opened the tips, or null; Update mirrors its time label.
	/// </summary>
	private ShopItem curitem;
	
	private Transform effectTF;
	private GameObject curEffectGo;
	private GameObject curShengYiGo;
	private UITexture buyQuality;
	
	private UIToggle shengyitoggle;
	
	private GameObject StarsGO;
	private GameObject ComposeGO;
	private UISlider ComposeSlider;
	private UILabel ComposePercent;
	
	private MyUIButtonListener TipsUseBtn;
	
	private GameObject ViewGO;
	private MyUIButtonListener ViewBtn;
	
	private GameObject xingjiGO;
	private UILabel xingjiLabel;
	
	private UISprite composeSp;
	private UISprite arrowSp;
	
	private GameObject useBtn;
	
	private GameObject ControlGO;

	private GameObject QieHuanShengYiEffect;

	private GameObject huodeGO;
	private UILabel huodeLabel;

	/// <summary>
	/// Set only for type 11: 0 when unowned, otherwise Id % 10; BuyViewBtn passes it on.
	/// </summary>
	private int curLevel;//当前等级

	private GameObject JueBanGO;

	private List<UISprite> StarList = new List<UISprite>();
	public void SHowBuyTips(ShopItem item ,ShopConfig config ,int state = 0)
	{
		// The same tips object serves every item, so each part below is reset for this config
		// after the tips are built.
		BuyTipsInit();
		if(state==4)
		{
			ControlGO.SetActive(false);
		}
		else
		{
			ControlGO.SetActive(true);
		}
		
		JueBanGO.SetActive(CheckJueBan(config));
		
		if(QieHuanShengYiEffect != null)
		{
			QieHuanShengYiEffect.SetActive(false);
		}
		
		curitem = item;
		curState = state;
		curconfig = config;
		BuyTips.SetActive(true);
		
		buyTween.resetOnPlay = true;
		buyTween.Play(true);
		buyMoney.text = config.Money.ToString ();
			
		bool flag = false;
		
		this.buyType.enabled = flag;
		this.buyMoney.enabled = flag;
		ShopConfig.GetMoneySpriteName (curconfig.MoneyType, buyType);
		// The price shows only for unowned configs on sale now; a Limit 1 config whose StartTime
		// is still ahead hides it.
		buyMoney.gameObject.SetActive (state == 0 && !(config.Limit == 1 && (config.StartTime - UINetData.SeverTime).TotalSeconds > 0));
		
		buyName.text = LanguageManager.GetLanguage (curconfig.Name);
		
		presentBtn.SetActive(config.CanPresent);
		
		huodeLabel.text = LanguageManager.GetLanguage(config.HowtoGet);
		
		if (item != null) {
			useTimeLable.text = item.TimeLable.text;
		} else {
			useTimeLable.text = QQMath.getShopTime(curconfig.UseTime);
		}
		
		buyGO.SetActive(true);
		
		buyGO.GetComponent<UISprite>().width = 235;
		buyGO.transform.localPosition = new Vector3(0,-230,0);
		useBtn.SetActive(false);
		
		switch (state) {
		//没拥有的
		case 0:
			buybuttonLable.text = LanguageManager.GetLanguage("765");	
			break;
			//已拥有，未装备的
		case 1:
			buybuttonLable.text = LanguageManager.GetLanguage("771");
			break;
			//已拥有的已装备
		case 2:
			buybuttonLable.text = LanguageManager.GetLanguage("772");
			break;
		}
		
		// The main button buys or uses, unless the config has MoneyType 0 and is unowned, or is
		// Limit 1 and not on sale yet; those show caption 7876 and a how-to-get tip from
		// HowToGetDes.
		if (!(curconfig.MoneyType == 0 && state == 0)) {
			if(!(curconfig.Limit == 1 && (curconfig.StartTime - UINetData.SeverTime).TotalSeconds > 0)){
				TipsUseBtn.onClick = BuyAndUseBtn;
			}else{
				//尚未开售的没有拥有的道具
				buybuttonLable.text = LanguageManager.GetLanguage(7876);
				TipsUseBtn.onClick = delegate(GameObject go) {
					HowTipsItem.Show(LanguageManager.GetLanguage(7876),LanguageManager.GetLanguage(config.HowToGetDes),false);
				};
			}
		}else {
			buybuttonLable.text = LanguageManager.GetLanguage(7876);//可以拥有还没拥有的
			
			TipsUseBtn.onClick = delegate(GameObject go) {
				HowTipsItem.Show(LanguageManager.GetLanguage(7876),LanguageManager.GetLanguage(config.HowToGetDes),false);
			};
		}
		
		ViewBtn.onClick = null;
		ViewGO.SetActive(curconfig.EquipType == 11);
		
		StarsGO.SetActive(curconfig.EquipType==11);
		// Compose shows when the config has a Formula and either it is type 11 with a further
		// level (for 1102, EquipLevelDic[110] has more than 2 entries) or it is type 2 or 3 and
		// unowned.
		ComposeGO.SetActive(curconfig.Formula.Count>0 && ((curconfig.EquipType == 11 && ShopConfig.EquipLevelDic[curconfig.Id/10].Count>curconfig.Id%10) || ((curconfig.EquipType == 2 || curconfig.EquipType == 3) && state == 0)));//0 新购买
		if(ComposeGO.activeInHierarchy)
		{
			//可合成
			int id = state == 0 || curconfig.EquipType == 2 ? curconfig.Id : curconfig.Id + 1;
			// Compose target: unowned items and type 2 use their own id, other owned items the
			// next id, so owned 1102 composes toward 1103.
			float percent = CheckComposePercent(id);
			ShopConfig tempConfig = ShopConfig.getEquip(id);
			ComposeSlider.value = percent;
			
			List<int> keyList = new List<int>(tempConfig.Formula.Keys);
			List<int> valueList = new List<int>(tempConfig.Formula.Values);
			
			buyGO.SetActive(true);
			
			// Shows owned and required for the first formula entry only, such as 3/5.
			ComposePercent.text = LanguageManager.GetLanguage(4990) + string.Format("{0}/{1}", ShopUIPanel.instance.GetMyWidgetCountByID(keyList[0]), valueList[0]);
			
			TipsUseBtn.onClick = ComposeBtn;

			// Unowned: full progress turns the main button into compose (1735), otherwise a
			// how-to-get tip. Owned: the main button composes (1761) and is narrowed to 189 and
			// moved left to make room for useBtn, which equips or unequips.
			if(state == 0)
			{
				if(percent >= 1f)
				{
					buybuttonLable.text = LanguageManager.GetLanguage(1735);
				}
				else
				{
					buybuttonLable.text = LanguageManager.GetLanguage(7876);
					TipsUseBtn.onClick = delegate(GameObject go) {
						HowTipsItem.Show(LanguageManager.GetLanguage(7876),LanguageManager.GetLanguage(config.HowToGetDes),false);
					};
				}
			}
			else
			{
				buybuttonLable.text = LanguageManager.GetLanguage(1761);
				useBtn.SetActive(true);
				if (state == 1) {
					useBtn.transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetLanguage("771");	
				} else if (state == 2){
					//已装备
					useBtn.transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetLanguage("772");	
				}
				buyGO.GetComponent<UISprite>().width = 189;
				buyGO.transform.localPosition = new Vector3(-97,-230,0);
			}
			
			// Full progress switches to the ready sprites and shows the arrow.
			if(percent >= 1f)
			{
				composeSp.spriteName = "jljingdu_5";
				arrowSp.spriteName = "jljingdu_6";
				arrowSp.gameObject.SetActive(true);
			}
			else
			{
				composeSp.spriteName = "jljingdu_2";
				arrowSp.spriteName = "jljingdu_3";
				arrowSp.gameObject.SetActive(false);
			}
			
		}
		else
		{
			// Without compose, the currency icon and price show only for configs whose MoneyType
			// is not 0.
			this.buyType.enabled = curconfig.MoneyType != 0;
			this.buyMoney.enabled = curconfig.MoneyType != 0;
		}
		
		xingjiGO.SetActive(curconfig.Quality > 0);
		ShopConfig.SetQulityInfo(null,xingjiLabel, curconfig.Quality);
		
		// Effects from the previous item are destroyed before new ones are made, so only one of
		// each sits under effectTF.
		if (curEffectGo != null) {
			GameObject.Destroy (curEffectGo);
			curEffectGo = null;
		}
		if (curShengYiGo != null) {
			GameObject.Destroy(curShengYiGo);
			curShengYiGo = null;
		}
		
		// The ball preview is reset to its default rotation, size and visibility before the
		// per-type setup.
		ballAnimation.Stop ();
		ballAnimation.transform.localRotation = Quaternion.identity;
		ballTexture.enabled = true;
		ballTexture.transform.localScale = Vector3.one*0.7562836f;
		
		shengyitoggle.gameObject.SetActive(false);
		
		Color color = GameData.Green;
		buyWeightLable.color = color;
		
		buyWeightLable.transform.localPosition = Vector3.up*-128.6f;
		
		buyWeightLable.text = string.Empty;
		
		switch (curconfig.EquipType) {
		case 2:
			// Types 2 and 4 show the player's ball with name and the material "M" plus the
			// player's icon id, or M0 when the id is 0 or less, with the config's effect on top.
			buyWeightLable.text = LanguageManager.GetLanguage ("770", (5000 + LanguageManager.GetLanguage ("138")));
			ballNameLable.enabled = true;
			ballNameLable.text = LocalDataManager.PlayerName;
			
			int id = CheckIcon.Instance.CheckIconWithName(LocalDataManager.PlayerName);
			ballTexture.mainTexture = ResManager.GetResouse<Material> ("M" + (id>0 ? id.ToString() : "0")).mainTexture;
			ballTexture.height = ballTexture.width = 220;
			curEffectGo = ResManager.GetGameObj (config.IconP);
			if (curEffectGo != null) {
				curEffectGo.transform.parent = effectTF;
				curEffectGo.transform.localScale = Vector3.one;
				curEffectGo.transform.localPosition = new Vector3(0f,0f,-0.5f);
				UICenter.ChangeLayer(curEffectGo,LayerMask.NameToLayer("UI"));
				UICenter.ResetShader(curEffectGo);
			}
			
			newBlack.SetActive(true);
			lBlack.SetActive(false);
			buyName.fontSize = 32;
			
			// The toggle appears only when some EquipType 6 widget is owned, and always starts
			// off.
			shengyitoggle.gameObject.SetActive(MyShellDic.Count>0);
			shengyitoggle.value = false;
			
			break;
		case 3:
			if(ControlGO.activeInHierarchy)
			{
				buyWeightLable.text = string.Empty;
			}
			else if(item != null)
			{
				buyWeightLable.text = item.KeyName.text;
				buyWeightLable.color = item.KeyName.color;
				buyWeightLable.transform.localPosition = Vector3.up*-192;
			}
			
			ballNameLable.enabled = false;
			
			ballTexture.height = ballTexture.width = 180;
			ballTexture.mainTexture = ResManager.GetResouse<Texture2D>(curconfig.Icon);
			
			
			
			newBlack.SetActive(false);
			lBlack.SetActive(true);
			buyName.fontSize = 40;
			
			// An animation clip is added under its own name only once, then played.
			if (config.Animation.Length>0) {
				if (ballAnimation.GetClip (config.Animation) == null) {
					ballAnimation.AddClip (ResManager.GetResouse<AnimationClip> (config.Animation), config.Animation);
				}
				ballAnimation.Play (config.Animation);
			}
			break;
		case 4:
			buyWeightLable.text = LanguageManager.GetLanguage ("770", (5000 + LanguageManager.GetLanguage ("138")));
			ballNameLable.enabled = true;
			ballNameLable.text = LocalDataManager.PlayerName;
			
			int id2 = CheckIcon.Instance.CheckIconWithName(LocalDataManager.PlayerName);
			ballTexture.mainTexture = ResManager.GetResouse<Material> ("M" + (id2>0 ? id2.ToString() : "0")).mainTexture;
			ballTexture.height = ballTexture.width = 220;
			curEffectGo = ResManager.GetGameObj (config.Icon);
			if (curEffectGo != null) {
				curEffectGo.transform.parent = effectTF;
				curEffectGo.transform.localScale = Vector3.one*0.72f;
				curEffectGo.transform.localPosition = Vector3.zero;
				curEffectGo.transform.localEulerAngles = new Vector3(0f,0f,-22f);
				UICenter.ChangeLayer(curEffectGo,LayerMask.NameToLayer("UI"));
				UICenter.ResetShader(curEffectGo);
			}
			
			newBlack.SetActive(true);
			lBlack.SetActive(false);
			buyName.fontSize = 32;
			
			break;
		case 11:
			ballNameLable.enabled = false;
			
			if(ControlGO.activeInHierarchy)
			{
				buyWeightLable.text = string.Empty;
			}
			else if(item != null)
			{
				buyWeightLable.text = item.KeyName.text;
				buyWeightLable.color = item.KeyName.color;
				buyWeightLable.transform.localPosition = Vector3.up*-192;
			}
			ballTexture.enabled = false;
			
			// Stars fill up to the level: owned 1102 has level 2, so two of three stars use
			// xing_2.
			curLevel = state == 0 ? 0 : curconfig.Id % 10;
			for(int i=0; i<3; i++)
			{
				StarList[i].spriteName = i < curLevel ? "xing_2" : "xing_1"; 
			}
			
			// Level 2 and up use the config's own Icon; level 1 or below, including unowned, shows
			// the next id's icon. Position and scale are divided by effectTF's x scale so the
			// effect keeps one size whatever that scale is.
			curEffectGo = ResManager.GetGameObj(curconfig.Id % 10 > 1 ? curconfig.Icon : ShopConfig.getEquip(curconfig.Id + 1).Icon);
			curEffectGo.transform.parent = effectTF;
			curEffectGo.transform.localPosition = Vector3.zero - Vector3.forward * 27 / effectTF.localScale.x;
			curEffectGo.transform.localScale = Vector3.one * (136 / effectTF.localScale.x);
			UICenter.ChangeLayer(curEffectGo,LayerMask.NameToLayer("UI"));
			UICenter.ResetShader(curEffectGo);
			
			
			newBlack.SetActive(true);
			lBlack.SetActive(false);
			
			buyName.fontSize = 32;
			
			// ViewBtn.onClick was set to null earlier in this method, so adding here does not
			// stack handlers.
			ViewBtn.onClick += BuyViewBtn;
			break;
		}
	}
	
	private void ShengyiToggleClick(GameObject go)
	{
		// On: takes from MyShellDic the first entry in State 2, or the last one enumerated if none
		// is, shows its icon over the ball and hides the ball texture and name; the switch effect
		// is turned off and on to restart it. Off: destroys that object and shows the ball again.
		if (shengyitoggle.value) {
			uint id = 0;
			foreach(var item in MyShellDic.Values)
			{
				id = item.Id;
				if(item.State == 2)
				{
					break;
				}
			}
			
			curShengYiGo = ResManager.GetGameObj(ShopConfig.getEquip((int)id).Icon);
			curShengYiGo.transform.parent = effectTF;
			curShengYiGo.transform.localPosition = new Vector3(0,0,-0.2f);
			curShengYiGo.transform.localScale = new Vector3(2.4f, 2.4f, 0.1f);
			UICenter.ResetShader(curShengYiGo);
			UICenter.ChangeLayer(curShengYiGo, LayerMask.NameToLayer("UI"));
			
			ballNameLable.enabled = ballTexture.enabled = false;
			
			if(QieHuanShengYiEffect != null)
			{
				QieHuanShengYiEffect.SetActive(false);
				QieHuanShengYiEffect.SetActive(true);
			}
		}
		else
		{
			if (curShengYiGo != null) {
				GameObject.Destroy(curShengYiGo);
				curShengYiGo = null;
			}
			ballNameLable.enabled = ballTexture.enabled = true;
		}
	}
	
	public void ComposeBtn(GameObject go)
	{
		// Works only while the tips are open; the target is the next id when the item is owned,
		// matching the progress the tips showed. Passes the card's stars if there is a card, opens
		// ComposePop and closes the tips.
		if(!BuyTips.activeInHierarchy)
			return;
		
		int id = curconfig.Id;
		
		if(curState > 0)
		{
			id++;
		}
		
		ComposePop.curID = id;
		if(curitem!=null)
		{
			ComposePop.Starts = curitem.StarList;
		}
		UICenter.instance.OpenPopPanel (UIPopPanelType.ComposePop);
		CloseBuyTips (null);
	}
	
	/// <summary>
	/// 显示星星的粒子效果
	/// </summary>
	/// <param name="Star">Star.</param>
	public void showPartical(UISprite Star)
	{
		// Spawns a copy of ShengXing at the star, parented to it, and destroys it after 0.2
		// seconds; does nothing when either is missing.
		if(ShengXing!=null&&Star!=null)
		{
			GameObject thePartic=Instantiate(ShengXing,Star.transform.position,Quaternion.identity) as GameObject;
			thePartic.transform.parent=Star.transform;
			thePartic.transform.localPosition=Vector3.zero;
			thePartic.transform.localScale=Vector3.one*0.54f;
			thePartic.transform.localRotation=Quaternion.identity;
			thePartic.SetActive(true);
			Destroy(thePartic,0.2f);
		}
	}
	
	public void BuyAndUseBtn(GameObject go)
	{
		// Acts by curState: 0 buys after a balance check, 1 equips and shows the blend effect on
		// success, 2 unloads; each path ends in StateChanged so the list reloads. The tips close
		// afterwards, except when a balance check fails and returns early, which leaves them open.
		if(!BuyTips.activeInHierarchy)
			return;

		if (curconfig!= null) {
			switch (curState) {
			case 0:
				// Money types 1, 2 and 7 are checked against Money, EMoney and Mushroom of the
				// last reply; a price of 500 with EMoney 300 shows recharge tip 3. Other money
				// types go to the server unchecked.
				switch (curconfig.MoneyType) {
				case 1:
					if(curconfig.Money>instance.curShopList.Money)
					{
						NetworkUpdater.ErrCodeTips(22);
						return;
					}
					break;
				case 2:
					if(curconfig.Money>instance.curShopList.EMoney)
					{
						ChongZhiTipPopPanel.Show(3);
						return;
					}
					break;
				case 7:
					if(curconfig.Money>instance.curShopList.Mushroom)
					{
						ChongZhiTipPopPanel.Show(2);
						return;
					}
					break;
					
				}
				NetworkUpdater.instance.RetBuyWidget (delegate(RetErrorMsg obj) {
					// On success the bought id is remembered so the refresh started by
					// StateChanged scrolls to that card and plays its effect.
					if (obj!=null&&obj.RetCode==0) {
						PopMessageUIItem.Show(4186);
						StateChanged (obj);
						BuyConfigId = curconfig.Id;
					}
				},curconfig.Id);
				break;
			case 1:
				NetworkUpdater.instance.RetUseWidget (delegate(RetErrorMsg obj) {
					if (obj.RetCode == 0) {
						instance.ShowBlendSuccesFx(true);
					}
					StateChanged (obj);
				}, curconfig.Id);
				break;
			case 2:
				NetworkUpdater.instance.RetUnloadWidget (StateChanged, curconfig.Id);
				break;
			}
		}
		BuyTips.SetActive(false);
	}

	//购买拥有面板
	public void BuyViewBtn(GameObject go)
	{
		// Passes the config's group id (Id/10) and the level from the last SHowBuyTips to the
		// shell pop panel.
		ShellPopUIPanel.curHID = curconfig.Id / 10;
		ShellPopUIPanel.curLevel = curLevel;
		UICenter.instance.OpenPopPanel (UIPopPanelType.ShellPopUIPanel);
	}
	public void CloseBuyTips(GameObject go = null)
	{
		// Does nothing before the tips are first built, which lets Close call it at any time.
		if (BuyTips != null) {
			BuyTips.SetActive(false);
		}
	}
	#endregion
	#endregion

	public static float CheckDeepComposePercent(int id)
	{
		// Compose progress across sub-recipes: owned widgets from UINetData are spent against the
		// Formula, and missing craftable parts are replaced by their own Formula times the missing
		// count, until no entry is owned or craftable. What remains counts as missing base
		// material, and the result is 1 minus that over the BaseFormula total, or 0 when that
		// total is 0 or less.
		float result = 0;
		
		float overall = 0;
		
		ShopConfig config = ShopConfig.getEquip(id);
		
		Dictionary<int, int> baseformula = config.BaseFormula;
		
		foreach(KeyValuePair<int, int> pair in baseformula)
		{
			overall += pair.Value;
		}
		
		
		List<KeyValuePair<int, int>> formula = new List<KeyValuePair<int, int>>();
		
		foreach(KeyValuePair<int, int> pair in config.Formula)
		{
			formula.Add(new KeyValuePair<int, int>(pair.Key, pair.Value));
		}
		
		Dictionary<int, int> mywidgets = new Dictionary<int, int>();
		
		foreach (RetWidgetShop.WidNode item in UINetData.Instance.MyWidgetDic.Values) {
			mywidgets.Add((int)item.Id, (int)item.Num);
		}
		
		
		bool isfind = true;//当根据前面数据计算的时候是否还会再次进行后面的计算
		// Each pass handles the first entry that is owned or craftable, removes it and breaks out
		// before the list changes under the foreach; the loop stops on a pass where no entry
		// qualifies.
		while (isfind) {
			isfind = false;
			int index = 0;
			foreach(var item in formula)
			{
				int count = 0;
				if(mywidgets.ContainsKey(item.Key))
				{
					isfind = true;
					
					// When the need meets or exceeds stock, the shortfall becomes count and the
					// stock is used up; otherwise the need is taken from the stock and count is 0.
					if(item.Value >= mywidgets[item.Key])
					{
						count = item.Value - mywidgets[item.Key];
						
						mywidgets.Remove(item.Key);
					}
					else
					{
						count = 0;
						mywidgets[item.Key] -= item.Value;
					}
				}
				else 
				{
					if(ShopConfig.getEquip(item.Key).Formula.Count > 0)
					{
						isfind = true;
						
						count = item.Value;
					}
				}
				
				if(count > 0 || isfind)
				{
					formula.RemoveAt(index);
					
					// Trace: Formula {A:3}, A's Formula {B:2}, owning A:1 and B:2, BaseFormula
					// {B:6}. A leaves 2 missing, which become B:4; B:2 owned leaves B:2; B is not
					// craftable, so the result is 1 - 2/6, about 0.67.
					if(count > 0)
					{
						if(ShopConfig.getEquip(item.Key).Formula.Count > 0)
						{
							foreach(KeyValuePair<int, int> pair2 in ShopConfig.getEquip(item.Key).Formula)
							{
								formula.Add(new KeyValuePair<int, int> (pair2.Key,  pair2.Value * count));
							}
						}
						else
						{
							formula.Add(new KeyValuePair<int, int>(item.Key, count));
						}
					}
					
					break;
				}
				
				++index;
			}
		}
		
		foreach(KeyValuePair<int, int> pair in formula)
		{
			result += pair.Value;
		}
		
		if (overall <= 0)
			return 0;
		
		return 1 - result / overall;
	}
	/// <summary>
	/// 老角色类型合成进度
	/// </summary>
	/// <returns>The old deep compose percent.</returns>
	/// <param name="id">Identifier.</param>
	public static float CheckOldDeepComposePercent(int id)
	{
		// Same procedure as CheckDeepComposePercent, but owned counts come from
		// UINetData.MyWidgetOldDic.
		float result = 0;
		
		float overall = 0;
		
		ShopConfig config = ShopConfig.getEquip(id);
		
		Dictionary<int, int> baseformula = config.BaseFormula;
		
		foreach(KeyValuePair<int, int> pair in baseformula)
		{
			overall += pair.Value;
		}
		
	
		List<KeyValuePair<int, int>> formula = new List<KeyValuePair<int, int>>();
		
		foreach(KeyValuePair<int, int> pair in config.Formula)
		{
			formula.Add(new KeyValuePair<int, int>(pair.Key, pair.Value));
		}
		
		Dictionary<int, int> mywidgets = new Dictionary<int, int>();
		
		foreach (RetWidgetShop.WidNode item in UINetData.Instance.MyWidgetOldDic.Values) {
			mywidgets.Add((int)item.Id, (int)item.Num);
		}
		
		bool isfind = true;
		while (isfind) {
			isfind = false;
			int index = 0;
			foreach(var item in formula)
			{
				int count = 0;
				if(mywidgets.ContainsKey(item.Key))
				{
					isfind = true;
					
					if(item.Value >= mywidgets[item.Key])
					{
						count = item.Value - mywidgets[item.Key];
						
						mywidgets.Remove(item.Key);
					}
					else
					{
						count = 0;
						mywidgets[item.Key] -= item.Value;
					}
				}
				else 
				{
					if(ShopConfig.getEquip(item.Key).Formula.Count > 0)
					{
						isfind = true;
						
						count = item.Value;
					}
				}
				
				if(count > 0 || isfind)
				{
					formula.RemoveAt(index);
					
					if(count > 0)
					{
						if(ShopConfig.getEquip(item.Key).Formula.Count > 0)
						{
							foreach(KeyValuePair<int, int> pair2 in ShopConfig.getEquip(item.Key).Formula)
							{
								formula.Add(new KeyValuePair<int, int> (pair2.Key,  pair2.Value * count));
							}
						}
						else
						{
							formula.Add(new KeyValuePair<int, int>(item.Key, count));
						}
					}
					
					break;
				}
				
				++index;
			}
		}
		
		foreach(KeyValuePair<int, int> pair in formula)
		{
			result += pair.Value;
		}
		
		if (overall <= 0)
			return 0;
		
		return 1 - result / overall;
	}
	
	public static float CheckComposePercent(int id)
	{
		// Direct progress only: owned counts, each capped at the required amount, over the Formula
		// total. Formula {X:5, Y:5} with X:3 and Y:9 owned gives (3+5)/10 = 0.8; an empty Formula
		// gives 0.
		float result = 0;
		
		float overall = 0;
		
		ShopConfig config = ShopConfig.getEquip(id);
		
		foreach(int value in config.Formula.Values)
		{
			overall += value;
		}
		
		foreach (RetWidgetShop.WidNode item in UINetData.Instance.MyWidgetDic.Values) {
			if(config.Formula.ContainsKey((int)item.Id))
			{
				result += Mathf.Clamp(item.Num, 0, config.Formula[(int)item.Id]);
			}
		}
		
		if (overall <= 0)
			return 0;
		
		return result / overall;
	}
	
	public void ShowBlendSuccesFx(bool isShow = true ,Transform transform = null)
	{
		// Turning the effect off and on restarts it; it is parented to the given transform, or to
		// the panel when none is given, and reset to local origin.
		if (mFxBlendOkObj != null) {
			if(isShow)
			{
				mFxBlendOkObj.SetActive (false);
				mFxBlendOkObj.SetActive (true);
				UICenter.ResetShader(mFxBlendOkObj);
				
				if(transform!=null){
					mFxBlendOkObj.transform.parent = transform;
				}else{
					mFxBlendOkObj.transform.parent = this.transform;
				}
				
				mFxBlendOkObj.transform.localPosition = Vector3.zero;
				mFxBlendOkObj.transform.localScale = Vector3.one;
				mFxBlendOkObj.transform.localEulerAngles=Vector3.zero;
			}
			else
			{
				mFxBlendOkObj.SetActive (false);
			}
		}
	}
	
	//显示点击按钮购买通过后，展示的进度条或者特效
	public void ShowShopItemEffect(int configId)
	{
		// Plays the purchase effect on every pooled card showing that config.
		foreach(var item in ItemList)
		{
			if(item != null && item.curconfig != null && item.curconfig.Id == configId)
			{
				item.ShowBuyEffectSuccessFx();
			}
		}
	}


	public void RefreshSkinRed(int type, int num)
	{
		// Finds the type button whose GameObject name equals the type and shows its Red child only
		// when num is positive.
		foreach (var item in equipTipSpriteList) {
			if(item.gameObject.name == type.ToString())
			{
				if(num > 0)
				{
					item.transform.Find("Red").gameObject.SetActive(true);
				}
				else
				{
					item.transform.Find("Red").gameObject.SetActive(false);
				}
			}
		}
	}

	public void RefreshTopRed()
	{
		// Top tab red dots follow UINetData's shop and shell red counts.
		if(SkinRed != null)
		{
			SkinRed.SetActive(UINetData.ShopRedCount > 0);
		}
		
		if(ShellRed != null)
		{
			ShellRed.SetActive(UINetData.ShopRedShellCount > 0);
		}
	}
	public void ShowHideBoxRed(bool show)
	{
		// Does nothing when the box red dot was never wired.
		if (BoxRed!=null) {
			BoxRed.SetActive (show);
		}
	}
	/// <summary>
	/// 刷新钻石 银币 薯条等数据
	/// </summary>
	/// <param name="list">List.</param>
	public void RefreshMoney(RetWidgetShop list)
	{
		// Expects a non-null reply; updates the three currency labels only.
		CaidouCount.text = list.Money.ToString ();
		ShareCoinCount.text = list.EMoney.ToString ();
		MoguCount.text = list.Mushroom.ToString ();
	}
	/// <summary>
	/// 显示或者隐藏皮肤按钮界面及滚动列表
	/// </summary>
	/// <param name="isShow">If set to <c>true</c> is show.</param>
	public void DisplayPiFuPage(bool isShow)
	{
		// Shows or hides the type buttons and the skin grid together, skipping any that are not
		// wired.
		if(isShow)
		{
			if(EquipTypesGo!=null)
			{
				EquipTypesGo.SetActive(true);
			}
			
			if(SkinScrollGrid!=null)
			{
				SkinScrollGrid.SetActive(true);
			}
		}
		else
		{
			if(EquipTypesGo!=null)
			{
				EquipTypesGo.SetActive(false);
			}
			
			if(SkinScrollGrid!=null)
			{
				SkinScrollGrid.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Card pool reused across refreshes by index; in this class cards are only added, never
	/// removed.
	/// </summary>
	private List<ShopItem> ItemList=new List<ShopItem>();		//界面的装备
}
