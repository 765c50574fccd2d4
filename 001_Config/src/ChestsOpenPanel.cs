/*
 * Pop-up for a single chest that shows its shop config and lets the player start, speed up,
 * collect, buy or open it through HTTP requests. The two Show overloads set chestsid and
 * chestsType and then call Open, which loads the ShopConfig and calls Refresh; for slot chests
 * (type 3) it first fetches team data. Refresh picks the visible buttons from chestsType and, for
 * slot chests, from Info.State and Info.Type, while Update counts down to finishTime and refreshes
 * again when it reaches zero. Accelerating calls ReceiveBtnClick, which leads into ProcessData,
 * and isOk blocks further accelerate clicks until that chain ends or fails. For team chests,
 * GetTeamPrice recomputes teamcount, opencount and account, and both Refresh and
 * AccelerateBtnClick read these.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using usercmd;
using Config.ConfigObj;

public class ChestsOpenPanel : BaseUIPopPanel
{
	#region UI组件

	/// <summary>
	/// Widgets are bound by index from the UIReference in Awake, so these indices must follow the
	/// ObjectList order of the prefab.
	/// </summary>
	UITexture Icon;
	UILabel Name;
	UILabel Describe;
	GameObject UnableOpenObj;
	UILabel TimeLabel;
	UILabel CostLabel;
	UILabel OpenTime;
	GameObject CountDownObj;
	GameObject OpenBtnObj;
	GameObject AccelerateBtnObj;
	GameObject ReceiveBtnObj;
	UISprite Money;
	GameObject IsTeam, AccelerateTeamBtnObj;
	UISprite TeamMoney;
	UILabel TeamCost;
	UISprite TeamBg;
	Transform ChestsTrans, PersonalBtns;
	GameObject TeamUserItem; UIGrid Grid; Transform UnUseRoot;
	GameObject BuyBtnObj, OpenZhenBtnObj;
	UISprite BuyMoney;
	UILabel BuyCost;
	GameObject TipsObj;
	UILabel TipsLabel;
	UILabel ShopLevel;

	#endregion

	/// <summary>
	/// Set in Awake to the most recently awakened panel; Show(BoxSlot) starts its polling coroutine
	/// through it.
	/// </summary>
	public static ChestsOpenPanel Instance { get; private set; }

	GameObject SelfGo;
	Bounds mBounds;

	/// <summary>
	/// NGUI colour markup formats where {0} takes the text and [-] ends the colour; Refresh nests
	/// GreenColor inside DefultColor for the team tip.
	/// </summary>
	string DefultColor = "[677D55]{0}[-]";
	string GreenColor = "[008081]{0}[-]";


	/// <summary>
	/// When there is no UIReference, nothing is bound or wired and every widget field stays null.
	/// The personal accelerate button passes type 1 and the team button passes type 2.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		Instance = this;

		SelfGo = this.gameObject;


		ChestsTeamUserItems = new List<ChestsTeamUserItem>();

		r = GetComponent<UIReference>();

		if (r != null)
		{
			r.ObjectList[0]
			.AddComponent<MyUIButtonListener>().onClick = (go) =>
			{
				CloseUI();
			};

			Icon = r.Get<UITexture>(1);
			Name = r.Get<UILabel>(2);
			IsTeam = r.ObjectList[3];
			Describe = r.Get<UILabel>(4);

			CountDownObj = r.ObjectList[6];
			TimeLabel = r.Get<UILabel>(7);
			OpenTime = r.Get<UILabel>(8);

			UnableOpenObj = r.ObjectList[9];

			OpenBtnObj = r.ObjectList[10];
			OpenBtnObj.AddComponent<MyUIButtonListener>().onClick = OpenBtnClick;

			AccelerateBtnObj = r.ObjectList[11];
			AccelerateBtnObj.AddComponent<MyUIButtonListener>().onClick = (go) =>
			{
				AccelerateBtnClick(1);
			};

			ReceiveBtnObj = r.ObjectList[12];
			ReceiveBtnObj.AddComponent<MyUIButtonListener>().onClick = ReceiveBtnClick;

			Money = r.Get<UISprite>(13);

			AccelerateTeamBtnObj = r.ObjectList[14];
			AccelerateTeamBtnObj.AddComponent<MyUIButtonListener>().onClick = (go) =>
			{
				AccelerateBtnClick(2);
			};

			TeamMoney = r.Get<UISprite>(15);
			ChestsTrans = r.ObjectList[16].transform;

			CostLabel = r.Get<UILabel>(17);
			TeamCost = r.Get<UILabel>(18);
			PersonalBtns = r.ObjectList[19].transform;

			TeamUserItem = r.ObjectList[20];
			TeamUserItem.AddComponent<ChestsTeamUserItem>();
			Grid = r.Get<UIGrid>(21);

			UnUseRoot = r.ObjectList[22].transform;

			TeamBg = r.Get<UISprite>(23);

			// Only flips isopen and plays the matching open or close sound.
			r.ObjectList[24]
			.AddComponent<UIEventListener>().onClick = (go) =>
			{
				if(!isopen)
					SoundManager.instance.PlayEvent("BaoXiang_Team_Open", true);
				else
					SoundManager.instance.PlayEvent("BaoXiang_Team_Close", true);

				isopen = !isopen;
			};

			BuyBtnObj = r.ObjectList[25];
			BuyBtnObj.AddComponent<MyUIButtonListener>().onClick = BuyStoneClick;
			OpenZhenBtnObj = r.ObjectList[26];
			OpenZhenBtnObj.AddComponent<MyUIButtonListener>().onClick = OpenZhenClick;
			BuyMoney = r.Get<UISprite>(27);
			BuyCost = r.Get<UILabel>(28);

			TipsObj = r.ObjectList[29];
			TipsLabel = r.Get<UILabel>(30);
			TipsLabel.color = Color.white;

			ZSJFx = r.ObjectList[31];
			KKBFx = r.ObjectList[32];

			ShopLevel = r.ObjectList[33].GetComponent<UILabel>();
		}
	}

	/// <summary>
	/// Set only by the slot overload of Show, and replaced with fresh data from UINetData after
	/// opening and in ReqTeamBox.
	/// </summary>
	public usercmd.RetNewBoxList.BoxSlot Info;
	/// <summary>
	/// Read by OpenZhenClick for ZhenBoxSt.
	/// </summary>
	RetBlackShopList BInfo;

	double lefttime = 0d;
	/// <summary>
	/// True while a started slot still has a nonzero Cd; Update counts down only while it is true.
	/// </summary>
	bool havecd;
	/// <summary>
	/// Remaining time comes from the wall-clock finishTime rather than from decrementing Cd; for
	/// example, Cd 90 at Refresh leaves lefttime 60 after 30 seconds. At zero it clears Cd and
	/// havecd so that Refresh shows the receive button and the countdown stops.
	/// </summary>
	public override void Update()
	{
		base.Update();

		if (Info != null && Info.State == 1 && havecd)
		{
			lefttime = (finishTime - DateTime.Now).TotalSeconds;

			if (lefttime > 0)
			{
				CountDownObj.SetActive(true);
				TimeLabel.text = QQMath.GetTwoTime((int)lefttime);
				// Measures the countdown widgets and shifts them left by half their width to
				// centre them at y -137.
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(CountDownObj.transform, CountDownObj.transform);
				CountDownObj.transform.localPosition = new Vector3(mBounds.size.x * -0.5f, -137, 0f);
			}
			else
			{
				Info.Cd = 0;
				havecd = false;
				Refresh();
			}
		}
	}

	Config.ConfigObj.ShopConfig config;
	public override void Open()
	{
		base.Open();
		// Must come before Refresh, which reads config on every call.
		config = Config.ConfigObj.ShopConfig.getEquip((int)chestsid);
		SoundManager.instance.PlayEvent("BaoXiang_Jump", true);
		if (chestsType == 3)
		{
			// Refresh waits for the team fetch so that team price and opencount are current when
			// the buttons are chosen.
			ReqTeamBox(() => { Refresh(); });
		}
		else
		{
			Refresh();
		}
		// Both effects are hidden first, then at most one is shown depending on config.Icon.
		ZSJFx.SetActive(false);
		KKBFx.SetActive(false);
		switch (config.Icon)
		{
			case "chests_4":
			ZSJFx.SetActive(true);
				break;
			case "chests_5":
			KKBFx.SetActive(true);
				break;
		}
		ShopLevel.text = LanguageManager.GetLanguage(4968, UINetData.Instance.ShopLevel);
	}

	public override void Close()
	{
		base.Close();
	}
	int chestsid;
	int chestsType;

	/// <summary>
	/// Shop path: a null list is ignored, and type picks the buy or open button set in Refresh.
	/// </summary>
	public void Show(int type, int chestsid, usercmd.RetBlackShopList Info)
	{
		if (Info == null)
			return;
		this.chestsid = chestsid;
		this.chestsType = type;
		BInfo = Info;
		Open();
	}

	public void Show(usercmd.RetNewBoxList.BoxSlot Info)
	{
		if (Info == null)
			return;
		this.Info = Info;
		chestsid = (int)Info.Id;
		// Slot chests always take the type 3 branch of Refresh.
		chestsType = 3;

		Open();

		// The coroutine ends at once unless the slot is a team chest.
		StartCoroutine(Instance.ReqTeamBoxInfo());
	}

	void CloseUI()
	{
		UICenter.instance.OpenPopPanel(UIPopPanelType.None);
	}


	DateTime finishTime;
	public void Refresh()
	{
		// A destroyed Unity object compares equal to null, so a late network callback does
		// nothing.
		if (SelfGo == null)
			return;

		Icon.mainTexture = ResManager.GetResouse<Texture2D>(config.Icon);

		Name.text = LanguageManager.GetLanguage(config.Name);

		BuyCost.text = config.Money.ToString();

		// Price is scaled by ClrCoe as a percentage and truncated; for example, Money 200 and
		// ClrCoe 50 give 100.00001, which becomes 100. The small offset keeps results such as
		// 99.99999 from dropping to 99.
		accCost = (uint)(config.Money * (long)UINetData.Instance.ChestsInfo.ClrCoe * 0.01f + 0.00001f);
		CostLabel.text =accCost.ToString();

		TipsObj.SetActive(false);

		// Any other MoneyType leaves both sprites as they were.
		switch (config.MoneyType)
		{
			case 1: BuyMoney.spriteName = Money.spriteName = "caidou"; break;
			case 2: BuyMoney.spriteName = Money.spriteName = "bbtang"; break;
			case 7: BuyMoney.spriteName = Money.spriteName = "mogu"; break;
		}
		switch (chestsType)
		{
			case 1:
				BuyBtnObj.SetActive(true);
				OpenZhenBtnObj.SetActive(false);
				break;
			case 2:
				BuyBtnObj.SetActive(false);
				OpenZhenBtnObj.SetActive(true);
				break;
			case 3:
				// Slot type without slot data stops after the common labels are set.
				if (Info == null)
					return;

				BuyBtnObj.SetActive(false);
				OpenZhenBtnObj.SetActive(false);

				IsTeam.SetActive(Info.Type == 2);

				switch (Info.State)
				{
					// Not started: if any slot is already counting down (state 1 with Cd above 0),
					// this one cannot start, so the unable marker and accelerate button replace
					// the open button.
					case 0:
						bool can = false;
						foreach (var item in UINetData.Instance.ChestsInfoList)
						{
							if (item.State == 1 && item.Cd > 0)
							{ can = true; break; }
						}

						UnableOpenObj.SetActive(can);

						AccelerateBtnObj.SetActive(can);

						OpenBtnObj.SetActive(!can);

						CountDownObj.SetActive(false);
						ReceiveBtnObj.SetActive(false);

						OpenTime.text = QQMath.GetOneTime(config.UseTime);

						break;
					case 1:
						havecd = Info.Cd != 0;
						// Cd is in seconds and fixes the deadline that Update counts toward.
						finishTime = DateTime.Now.AddSeconds((double)Info.Cd);

						CountDownObj.SetActive(havecd);

						AccelerateBtnObj.SetActive(havecd);

						ReceiveBtnObj.SetActive(!havecd);

						OpenBtnObj.SetActive(false);
						break;
				}
				switch (Info.Type)
				{
					case 1:
						UnableOpenObj.transform.localPosition = new Vector3(0, -137, 0);
						CountDownObj.transform.localPosition = new Vector3(-274, -137, 0);
						PersonalBtns.transform.localPosition = new Vector3(0, -200, 0);
						break;
					case 2:
						// Team accelerate is offered only with more than one member in BState 0
						// and nobody in BState 2, and the buttons shift left by 148 to make room.
						// Both counts come from the last GetTeamPrice.
						if (teamcount > 1 && opencount == 0)
						{
							AccelerateTeamBtnObj.SetActive(true);
							PersonalBtns.transform.localPosition = new Vector3(-148, -200, 0);

							UnableOpenObj.transform.localPosition = new Vector3(-148, -137, 0);
						}
						else
						{
							// Once a member is in BState 2, the tip shows that member's account.
							if (opencount != 0)
							{
								TipsObj.SetActive(true);
								TipsLabel.text = string.Format(DefultColor, LanguageManager.GetLanguage(4973, string.Format(GreenColor, account)));
							}
							AccelerateTeamBtnObj.SetActive(false);

							UnableOpenObj.transform.localPosition = new Vector3(0, -137, 0);
							PersonalBtns.transform.localPosition = new Vector3(0, -200, 0);
						}
						break;
				}
				break;
		}
	}

	/// <summary>
	/// Only RetCode 0 continues: it refetches the whole slot list, stores it, takes the entry at
	/// the same Index as the new Info, and refreshes the shop page and this panel.
	/// </summary>
	void OpenBtnClick(GameObject obj)
	{
		if (Info == null)
			return;

		SoundManager.instance.PlayEvent("BaoXiang_Ready", true);

		NetworkUpdater.instance.HttpReqOpenNewBox(
        (errr) =>
        {
            if (errr.RetCode == 0)
            {
                NetworkUpdater.instance.HttpReqNewBoxList(
                (list, err) =>
                {
                    if (list == null)
                        return;
                    UINetData.Instance.OnChsetsInfo(list);
                    Info = UINetData.Instance.ChestsInfoDic[Info.Index];

                    if (ShopBoxUIPage.Instance != null)
                        ShopBoxUIPage.Instance.RefreshChests();

                    Refresh();
                });
            }
        }, Info.Index);
	}

	int teamcount = 0;
	int opencount = 0;
	string account;
	uint accCost;

	/// <summary>
	/// Set false while an accelerate request chain is running; reset when accelerate or receive
	/// fails, or at the end of ProcessData.
	/// </summary>
	bool isOk = true;
	void AccelerateBtnClick(uint type)
	{
		if (Info == null) return;
		if (!isOk) return;

		SoundManager.instance.PlayEvent("BaoXiang_Open_Click", false);

		if (type == 2)
		{
			// Uses the counts from the last team fetch, because GetTeamPrice runs only after this
			// check.
			if (teamcount <= 1 || opencount!=0)
			{ PopMessageUIItem.Show(4766); return; }
		}
		uint cost = 0;
		switch (type)
		{
			case 1:
				cost = accCost;
				break;
			case 2:
				cost =GetTeamPrice();
				break;
		}

		// A shortage in the matching currency shows a message and stops; an unknown MoneyType
		// skips the check.
		switch (config.MoneyType)
		{
			case 1:
				if (cost > UINetData.Instance.WidgetShop.Money)
				{ PopMessageUIItem.Show(4136); return; }
				break;
			case 2:
				if (cost > UINetData.Instance.WidgetShop.EMoney)
				{ PopMessageUIItem.Show(769); return; }
				break;
			case 7:
				if (cost > UINetData.Instance.WidgetShop.Mushroom)
				{ PopMessageUIItem.Show(4662); return; }
				break;
		}

		isOk = false;
		NetworkUpdater.instance.HttpReqClrNewBoxCd((recv, errr) =>
		{
			if (recv != null)
			{
				// Cleared on every success so that a personal chest never merges a stale team
				// reward.
				TeamAccelerateReward = null;
				if (Info.Type == 2)
				{
					TeamAccelerateReward = recv;
				}
				// Collects automatically after 0.1 seconds on the main thread; the null argument
				// suppresses the click sound.
				Loom.QueueOnMainThread(() =>
				{
					if (r == null)
						return;
					ReceiveBtnClick(null);
				}, 0.1F);
			}
			else
			{
				isOk = true;
			}
		}, Info.Index, type);
	}

	RetClrNewBoxCd TeamAccelerateReward;

	/// <summary>
	/// On success the current shop state is kept in WidgetOldShop before the update. Without an
	/// open shop panel the shop list is fetched first; otherwise the chest page opens and
	/// ProcessData runs from the StateChanged callback.
	/// </summary>
	void ReceiveBtnClick(GameObject obj)
	{

		if (obj != null)
		{
			SoundManager.instance.PlayEvent("BaoXiang_Open_Click", false);
		}
		NetworkUpdater.instance.HttpReqRecvNewBox(
	   (recv, errr) =>
	   {
		   if (recv != null)
		   {
			   UINetData.Instance.WidgetOldShop = UINetData.Instance.WidgetShop;

			   if (ShopUIPanel.instance == null)
				   NetworkUpdater.instance.RequestShopItemsInfo(
				   (info, err) =>
				   {
					   UINetData.Instance.OnRetShopList(info, err);
					   ProcessData(recv);
				   });
			   else
			   {
				   ShopBoxUIPage.Instance.OpenChests();
				   ShopUIPanel.instance.StateChanged(null, () => { ProcessData(recv); });
			   }
		   }
		   else
		   {
			   isOk = true;
		   }
	   }, Info.Index);
	}

	/// <summary>
	/// Items with the same Id are merged by summing Num; for example, (5,2), (5,3) and (9,1) become
	/// 5→5 and 9→1. Team accelerate rewards are added on top, and AddOverFollow is called for each
	/// item with its Money. Result order follows the dictionary's value order.
	/// </summary>
	void ProcessData(RetRecvNewBox recv)
	{
		Dictionary<uint, KeyValuePair<uint, uint>> dic = new Dictionary<uint, KeyValuePair<uint, uint>>();
		KeyValuePair<uint, uint> kvp;
		foreach (ObjNode var in recv.Objs)
		{
			if (dic.ContainsKey(var.Id))
			{
				kvp = new KeyValuePair<uint, uint>(var.Id, dic[var.Id].Value + var.Num);
			}
			else
			{
				kvp = new KeyValuePair<uint, uint>(var.Id, var.Num);
			}
			dic[kvp.Key] = kvp;
			ChestsResultPanel.AddOverFollow(var.Id, var.Money);
		}
		if (Info.Type == 2 && TeamAccelerateReward != null)
		{
			foreach (var item in TeamAccelerateReward.Objs)
			{
				kvp = new KeyValuePair<uint, uint>(item.Id, item.Num);
				if (dic.ContainsKey(item.Id))
				{
					kvp = new KeyValuePair<uint, uint>(item.Id, dic[item.Id].Value + item.Num);
				}
				else
				{
					kvp = new KeyValuePair<uint, uint>(item.Id, item.Num);
				}
				dic[kvp.Key] = kvp;
				ChestsResultPanel.AddOverFollow(item.Id, item.Money);
			}

		}
        List<KeyValuePair<uint, uint>> results = new List<KeyValuePair<uint, uint>>(dic.Values);
        ChestsResultPanel.Show(Info.Id, results, false);

		isOk = true;
	}

	public void BuyStoneClick(GameObject obj)
	{
		switch (config.MoneyType)
		{
			case 1:
				// The balance is cast through ulong to long so that the comparison with
				// config.Money is done in 64-bit signed values.
				if (config.Money > (long)(ulong)UINetData.Instance.WidgetShop.Money)
				{ PopMessageUIItem.Show(4136); return; }
				break;
			case 2:
				if (config.Money > (long)(ulong)UINetData.Instance.WidgetShop.EMoney)
				{ PopMessageUIItem.Show(769); return; }
				break;
			case 7:
				if (config.Money > (long)(ulong)UINetData.Instance.WidgetShop.Mushroom)
				{
					// A mushroom shortage opens the recharge tip instead of a message.
					ChongZhiTipPopPanel.Show(2); return;
				}
				break;
		}

		SoundManager.instance.PlayEvent("BaoXiang_Open_Click", false);

		// A null response is ignored; otherwise the rewards are merged by Id as in ProcessData and
		// shown for get.ObjId.
		NetworkUpdater.instance.HttpReqBuyStoneBox((get, err) =>
		{
			if (get == null)
				return;
			ShopBoxUIPage.Instance.OpenChests();
			UINetData.Instance.WidgetOldShop = UINetData.Instance.WidgetShop;
			ShopUIPanel.instance.StateChanged(null, () =>
				{
					Dictionary<uint, KeyValuePair<uint, uint>> dic = new Dictionary<uint, KeyValuePair<uint, uint>>();
					KeyValuePair<uint, uint> kvp;
					foreach (ObjNode var in get.Objs)
					{
						if (dic.ContainsKey(var.Id))
						{
							kvp = new KeyValuePair<uint, uint>(var.Id, dic[var.Id].Value + var.Num);
						}
						else
						{
							kvp = new KeyValuePair<uint, uint>(var.Id, var.Num);
						}
						dic[kvp.Key] = kvp;
						ChestsResultPanel.AddOverFollow(var.Id, var.Money);
					}
                    List<KeyValuePair<uint, uint>> results = new List<KeyValuePair<uint, uint>>(dic.Values);
                    ChestsResultPanel.Show(get.ObjId, results, false);
				});
		}
		, chestsid);
	}

	public void OpenZhenClick(GameObject obj)
	{
		// States 0 and 2 block with a message; any other state proceeds.
		switch (BInfo.ZhenBoxSt)
		{
			case 0:
			case 2:
				PopMessageUIItem.Show(7996); return;
		}

        SoundManager.instance.PlayEvent("BaoXiang_Open_Click", false);

		NetworkUpdater.instance.HttpReqpenZhenBox(
			(get, err) =>
			{
				if (get == null)
					return;
				ShopBoxUIPage.Instance.OpenChests();
				UINetData.Instance.WidgetOldShop = UINetData.Instance.WidgetShop;
				ShopUIPanel.instance.StateChanged(null, () =>
				{
					Dictionary<uint, KeyValuePair<uint, uint>> dic = new Dictionary<uint, KeyValuePair<uint, uint>>();
					KeyValuePair<uint, uint> kvp;
					foreach (ObjNode var in get.Objs)
					{
						if (dic.ContainsKey(var.Id))
						{
							kvp = new KeyValuePair<uint, uint>(var.Id, dic[var.Id].Value + var.Num);
						}
						else
						{
							kvp = new KeyValuePair<uint, uint>(var.Id, var.Num);
						}
						dic[kvp.Key] = kvp;
						ChestsResultPanel.AddOverFollow(var.Id, var.Money);
					}
                    List<KeyValuePair<uint, uint>> results = new List<KeyValuePair<uint, uint>>(dic.Values);
                    // Unlike the other reward paths, passes true as the third argument.
                    ChestsResultPanel.Show(get.ObjId, results, true);
				});
			}
		);
	}


	/// <summary>
	/// Resets and recounts from TeamBoxInfo on every call. Each BState 0 member adds Money ×
	/// TeamChestsDiscount%; for example, Money 100, discount 30 and three such members give 90.
	/// account keeps the last BState 2 member in list order, and without team info the result is 0.
	/// </summary>
	uint GetTeamPrice()
	{
		float teams = 0;
		teamcount = 0;
		opencount = 0;
		if (TeamBoxInfo != null)
		{

			foreach (var item in TeamBoxInfo.TUsers)
			{
				if (item.BState == 0)
				{
					teamcount++;
					teams += config.Money * Config.ConfigObj.ShopConfig.TeamChestsDiscount * 0.01f;
				}
				if (item.BState == 2)
				{
					account = item.Account;
					opencount++;
				}
			}
		}
		return (uint)(teams + 0.00001f);

	}

	/// <summary>
	/// Polls every two seconds for as long as the coroutine runs; Unity stops it when this object
	/// is deactivated or destroyed.
	/// </summary>
	IEnumerator ReqTeamBoxInfo()
	{
		if (Info == null || Info.Type != 2)
			yield break;
		while (true)
		{
			yield return new WaitForSeconds(2);
			ReqTeamBox(null);
		}
	}

	/// <summary>
	/// Reloads the slot, fetches team data without the loading indicator and recounts. A running
	/// chest with no time left and an opened member then shows ChestsTeamBox with that member's
	/// account and Refresh as its callback.
	/// </summary>
	public void ShowAccelerateTeamBox()
	{
		Info = UINetData.Instance.GetChsetsInfo(Instance.Info.Index);
		NetManager.instance.NeedLoading = false;

		ReqTeamBox(() =>
		{
			GetTeamPrice();
			if (Info.State == 1 && Info.Cd <= 0 && opencount != 0)
			{
				ChestsTeamBox.instance.Show(account, (int)Info.Id, () => { Refresh(); });
			}
		});
	}

	RetTeamBoxInfo TeamBoxInfo;

	public void ReqTeamBox(Action finish)
	{
		// Info is replaced by the current entry for the same Index before anything else.
		Info = UINetData.Instance.GetChsetsInfo(Info.Index);
		// Non-team slots, or slots with Id 0, call finish at once without a request.
		if (Info == null || Info.Type != 2 || Info.Id==0)
		{
			if (finish != null)
				finish();
			return;
		}
		NetManager.instance.NeedLoading = false;
		NetworkUpdater.instance.HttpReqTeamBoxInfo(
			(recv, errr) =>
			{
				if (SelfGo == null)
					return;

				if (recv != null)
				{
					TeamBoxInfo = recv;
					uint price = GetTeamPrice();

					// The team cost label is updated only while no member has opened.
					if (opencount == 0)
					{
						TeamCost.text = price.ToString();
					}

					RefreshTeamUser(recv);
				}
				// Runs whether or not a reply came back, but not after the panel is destroyed.
				if (finish != null)
					finish();
			}, Info.Index);
	}

	List<ChestsTeamUserItem> ChestsTeamUserItems;

	/// <summary>
	/// The item pool is rebuilt only when it has fewer items than there are users: every item goes
	/// back to UnUseRoot, then one item per user is taken from the pool or cloned from the
	/// template. When there are more items than users, the extra items are left as they are.
	/// </summary>
	void RefreshTeamUser(RetTeamBoxInfo Team)
	{
		if (Team == null)
			return;
		ChestsTeamUserItem item;
		if (ChestsTeamUserItems.Count < Team.TUsers.Count)
		{
			Clean();
			for (int i = 0; i < Team.TUsers.Count; i++)
			{
				item = CommonUtil.GetItemFromUnUse<ChestsTeamUserItem>(Grid.transform, UnUseRoot);

				if (item == null)
				{
					item = NGUITools.AddChild(Grid.gameObject, TeamUserItem).GetComponent<ChestsTeamUserItem>();
				}

				if (item != null && !ChestsTeamUserItems.Contains(item))
					ChestsTeamUserItems.Add(item);
			}

			Grid.Reposition();
		}
		// Sorted by Id ascending so that item i always shows user i.
		Team.TUsers.Sort(Compare);
		{
			RetTeamBoxInfo.TBoxUser user;
			for (int i = 0; i < Team.TUsers.Count; i++)
			{
				user = Team.TUsers[i];
				item = ChestsTeamUserItems[i];
				item.SetInfo(user, opencount);
			}
		}
	}

	int Compare(RetTeamBoxInfo.TBoxUser a, RetTeamBoxInfo.TBoxUser b)
	{
		return (int)(a.Id - b.Id);
	}


	/// <summary>
	/// Moves every item to UnUseRoot and empties the list, so the next fill starts from the pool.
	/// </summary>
	void Clean()
	{
		for (int i = 0; i < ChestsTeamUserItems.Count; i++)
		{
			CommonUtil.RemoveToUnUse(ChestsTeamUserItems[i], UnUseRoot);
		}
		ChestsTeamUserItems.Clear();
	}

	bool isopen = false;
	/// <summary>
	/// Bound from slots 31 and 32 and toggled in Open by config.Icon.
	/// </summary>
	public GameObject ZSJFx, KKBFx;

	UIReference r;

	static Dictionary<string, int> vr = new Dictionary<string, int> { { "chests_4", 1 }, { "chests_5", 2 } };
	static Action<RetBuyStoneBox, RetErrorMsg> vs = (@get, err) => { };
	static Action<RetOpenZhenBox, RetErrorMsg> vt = (@get, err) => { };
}
