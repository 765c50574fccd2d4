/*
 * Drives the account tab of the settings window. On Open it reads the cached self detail info and
 * fills in the avatar, frame, location, account name, age and gender, then rebuilds the dropdown
 * of remembered accounts from LocalDataManager. Gender taps and age submits both go through
 * Finish, which checks the age and sends both values. A successful save or account switch fetches
 * the detail info again, and OnReqDetailSelf calls RefreshInfo, so the display follows the server
 * copy. AddScript must run before any refresh, because every widget field, including the
 * ObjectList slots, is wired there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using usercmd;

public class GameSettingAccountPanel : BasePanel
{
	/// <summary>
	/// Bound to the Country sprite and the Local label in AddScript; RefreshInfo later draws the
	/// location through it.
	/// </summary>
	private CountryAndCityItem countryCityItem = new CountryAndCityItem();

	private UIReference r;

	private UISprite man;

	private UISprite woman;

	private UITexture Icon;

	private UISprite Country;

	private UILabel Local;

	private UIInput accountinput;

	private UIInput old;

	private UISprite oldErr;

	private UIInput password;

	/// <summary>
	/// Current gender choice. It mirrors server Sex 0 as true, and Finish sends it back as 0 for
	/// true and 1 for false.
	/// </summary>
	private bool isMan = true;

	private UITexture BoxIcon;

	private UISprite AccountBack;

	private UIPlayTween AccountTween;

	/// <summary>
	/// Template row that is cloned for each remembered account; only the clones go into
	/// AccountItems.
	/// </summary>
	private HistoryAccountItem AccountItem;

	private List<HistoryAccountItem> AccountItems;

	private Transform ItemRoot;

	private UILabel AccountLabel;

	private UILabel changePasswordBtnLabel;

	public override void Awake()
	{
		base.Awake();
		AccountItems = new List<HistoryAccountItem>();
		r = base.GetComponent<UIReference>();
		AddScript();
	}

	/// <summary>
	/// Finds every widget by child path or ObjectList slot and hooks up the click handlers. Slot 10
	/// carries both the dropdown tween and its collider. ChangeNamePopPanel's static login callback
	/// is pointed at this panel, so the most recently built panel receives it.
	/// </summary>
	public void AddScript()
	{
		man = Get<UISprite>(Get("Man/Doom"));
		woman = Get<UISprite>(Get("Woman/Doom"));
		Local = Get<UILabel>(Get("Area/Local"));
		Country = Get<UISprite>(Get("Area/Country"));
		Icon = Get<UITexture>(Get("Icon"));
		Icon.gameObject.AddComponent<MyUIButtonListener>().onClick = delegate
		{
			ChangeHeadProp.Show(RefreshInfo);
		};
		accountinput = Get<UIInput>(Get("UserName"));
		password = Get<UIInput>(Get("Secret"));
		old = Get<UIInput>(Get("Old"));
		oldErr = Get<UISprite>(Get("Old/Err"));
		old.onSubmit.Clear();
		old.onSubmit.Add(new EventDelegate(Finish));
		Get("Man").gameObject.AddComponent<MyUIButtonListener>().onClick = SelectMan;
		Get("Woman").gameObject.AddComponent<MyUIButtonListener>().onClick = SelectWoman;
		Get("changePhoneBtn").gameObject.AddComponent<MyUIButtonListener>().onClick = ChangeBindPhone;
		countryCityItem.Set(Country, Local);
		oldErr.alpha = 0f;
		if (r != null)
		{
			BoxIcon = r.ObjectList[14].GetComponent<UITexture>();
		}
		AccountItem = r.ObjectList[16].AddComponent<HistoryAccountItem>();
		ItemRoot = r.ObjectList[17].transform;
		AccountBack = r.ObjectList[18].GetComponent<UISprite>();
		AccountLabel = r.ObjectList[19].GetComponent<UILabel>();
		AccountTween = r.ObjectList[10].GetComponent<UIPlayTween>();
		ChangeNamePopPanel.OnOtherLoginFinishOk = OnLoginFinish;
		r.ObjectList[13].AddComponent<MyUIButtonListener>().onClick = OpenBindingBtn;
		r.ObjectList[22].AddComponent<MyUIButtonListener>().onClick = changeUserNameHandler;
		r.ObjectList[23].AddComponent<MyUIButtonListener>().onClick = changePasswordHandler;
		changePasswordBtnLabel = r.ObjectList[24].GetComponent<UILabel>();
		// When GameData.IsWaiWangbobbeta is set, slot 10's collider is disabled, so tapping cannot
		// open the remembered-account dropdown.
		if (GameData.IsWaiWangbobbeta)
		{
			r.ObjectList[10].GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			r.ObjectList[10].GetComponent<BoxCollider>().enabled = true;
		}
	}

	private void OpenBindingBtn(GameObject go)
	{
		UICenter.instance.OpenPopPanel(UIPopPanelType.RegisterPhone1PopPanel);
	}

	private void changeUserNameHandler(GameObject go)
	{
		// Asks the server whether the account name may change. Codes 0 and 1 open different
		// registration popups, and code 2 shows the remaining wait time. Any other code, or a null
		// reply, does nothing.
		NetworkUpdater.instance.AccoptAskChangeAccount(delegate(RetAskChangeAcc retAskChangeAcc, RetErrorMsg err)
		{
			if (retAskChangeAcc != null)
			{
				if (retAskChangeAcc.ErrorCode == 0)
				{
					UICenter.instance.OpenPopPanel(UIPopPanelType.RegisterAccount2PopPanel);
				}
				else if (retAskChangeAcc.ErrorCode == 1)
				{
					UICenter.instance.OpenPopPanel(UIPopPanelType.RegisterAccount1PopPanel);
				}
				else if (retAskChangeAcc.ErrorCode == 2)
				{
					PopMessageUIItem.Show(LanguageManager.GetLanguage("1969", QQMath.GetOneTime(retAskChangeAcc.RemainTime)), PopMessageUIItem.PopType.Success, false);
				}
			}
		}, NetworkUpdater.instance.GetDeviceInfo());
	}

	private void changePasswordHandler(GameObject go)
	{
		// Picks between the two password popups with the same isFirstPassword test that
		// RefreshInfo uses for the button label, so the label and the popup agree.
		if (LocalDataManager.isFirstPassword(LocalDataManager.PlayerPassword))
		{
			UICenter.instance.OpenPopPanel(UIPopPanelType.RegisterPassword2PopPanel);
		}
		else
		{
			UICenter.instance.OpenPopPanel(UIPopPanelType.RegisterPassword1PopPanel);
		}
	}

	public void ChangeBindPhone(GameObject go)
	{
		UICenter.instance.OpenPopPanel(UIPopPanelType.ChangeBindPhone1PopPanel);
	}

	public override void Open()
	{
		base.Open();
		RefreshInfo();
	}

	/// <summary>
	/// Does nothing until the self detail info has arrived.
	/// </summary>
	public void RefreshInfo()
	{
		if (UINetData.Instance.SelfPlayerDetailInfo != null)
		{
			RetDetailInfo selfPlayerDetailInfo = UINetData.Instance.SelfPlayerDetailInfo;
			oldErr.alpha = 0f;
			SetIcon(selfPlayerDetailInfo, Icon);
			countryCityItem.Rend(selfPlayerDetailInfo.Location, selfPlayerDetailInfo.Position);
			accountinput.value = selfPlayerDetailInfo.Account;
			password.text = "00000000";
			old.value = selfPlayerDetailInfo.Age.ToString();
			isMan = ((selfPlayerDetailInfo.Sex == 0) ? true : false);
			SetSex(isMan);
			if (BoxIcon != null)
			{
				// The frame texture is loaded even when IconBox is 0, but in that case it stays
				// hidden.
				BoxIcon.enabled = selfPlayerDetailInfo.IconBox != 0;
				BoxIcon.mainTexture = ResManager.GetResouse<Texture2D>(Config.ConfigObj.HonorConfig.GetCircleIconByID((int)selfPlayerDetailInfo.IconBox));
			}
			// Slot 10 belongs to both the bound and the unbound groups. The hiding call therefore
			// runs first and the showing call second, so slot 10 ends up active in either branch.
			if (selfPlayerDetailInfo.IsBind)
			{
				ShowNoBind(false);
				ShowBinded(true);
			}
			else
			{
				ShowBinded(false);
				ShowNoBind(true);
			}
			SetAccountPopList();
			if (LocalDataManager.isFirstPassword(LocalDataManager.PlayerPassword))
			{
				changePasswordBtnLabel.text = LanguageManager.GetLanguage(4046);
			}
			else
			{
				changePasswordBtnLabel.text = LanguageManager.GetLanguage(1982);
			}
		}
	}

	/// <summary>
	/// Each stored entry is split on commas into an id, an account and an optional third field. For
	/// example, "7,acc,x" gives key "7" with ("acc","x"), and "8,acc2" gives ("acc2", empty). If an
	/// id repeats, the last entry wins.
	/// </summary>
	private void SetAccountPopList()
	{
		// Old rows are destroyed and the list is emptied first, so repeated refreshes never stack
		// rows.
		CommonUtil.CleanChild(ItemRoot);
		AccountItems.Clear();
		AccountLabel.text = LocalDataManager.PlayerAccount;
		string[] accountList = LocalDataManager.GetAccountList();
		Dictionary<string, KeyValuePair<string, string>> dictionary = new Dictionary<string, KeyValuePair<string, string>>();
		string[] array = accountList;
		foreach (string text in array)
		{
			if (!string.IsNullOrEmpty(text))
			{
				string[] array2 = text.Split(',');
				dictionary[array2[0]] = new KeyValuePair<string, string>(array2[1], (array2.Length <= 2) ? string.Empty : array2[2]);
			}
		}
		// The count includes empty entries skipped above. With fewer than five, an empty-keyed row
		// whose data is "293" is added, and SelectAccount treats that data as a request to add an
		// account rather than to log in.
		if (accountList.Length < 5)
		{
			dictionary[string.Empty] = new KeyValuePair<string, string>(LanguageManager.GetLanguage("293"), "293");
		}
		int row = 0;
		foreach (KeyValuePair<string, KeyValuePair<string, string>> item in dictionary)
		{
			HistoryAccountItem historyAccountItem = NGUITools.AddChild(ItemRoot.gameObject, AccountItem.gameObject).GetComponent<HistoryAccountItem>();
			historyAccountItem.gameObject.SetActive(true);
			// Rows step down 37 units each, and the background sprite grows to match: three rows
			// sit at 0, -37 and -74 over a background 111 high.
			historyAccountItem.transform.localPosition = new Vector3(0f, -37 * row, 0f);
			historyAccountItem.SetInfo(item.Key, item.Value.Key, item.Value.Value, SelectAccount, DeleteAccount);
			// A row is marked selected when its account field equals the current PlayerAccount,
			// which was copied into AccountLabel above.
			historyAccountItem.SetSelect(item.Value.Key == AccountLabel.text);
			AccountItems.Add(historyAccountItem);
			row++;
		}
		AccountBack.height = 37 * dictionary.Count;
	}

	/// <summary>
	/// Marks the tapped row. If it is not the current account, this either logs in with the row's
	/// stored data or, for the add-account row, opens the change-name popup in ChangeAccount mode.
	/// </summary>
	private void SelectAccount(GameObject obj)
	{
		HistoryAccountItem historyAccountItem = NGUITools.FindInParents<HistoryAccountItem>(obj);
		if (historyAccountItem == null)
		{
			return;
		}
		AccountLabel.text = historyAccountItem.key;
		foreach (HistoryAccountItem accountItem in AccountItems)
		{
			accountItem.SetSelect(accountItem.key == historyAccountItem.key);
		}
		if (!historyAccountItem.key.Equals(LocalDataManager.PlayerAccount))
		{
			if (!historyAccountItem.data.Equals("293"))
			{
				NetworkUpdater.instance.HttpReqLogo(OnLoginFinish, historyAccountItem.key, historyAccountItem.data, 0, true);
			}
			else
			{
				ChangeNamePopPanel.type = ChangeNamePopPanel.ChangeType.ChangeAccount;
				UICenter.instance.OpenPopPanel(UIPopPanelType.ChangeName);
			}
			// The label is queued back to PlayerAccount, so it keeps showing the real current
			// account until OnLoginFinish records the new one.
			Loom.QueueOnMainThread(delegate
			{
				AccountLabel.text = LocalDataManager.PlayerAccount;
			});
		}
		// Played on every pick, including the current account, to toggle the dropdown.
		AccountTween.Play();
	}

	/// <summary>
	/// Deletion happens only after OK in the confirm dialog; the list is then rebuilt from
	/// LocalDataManager.
	/// </summary>
	private void DeleteAccount(GameObject obj)
	{
		HistoryAccountItem Item = NGUITools.FindInParents<HistoryAccountItem>(obj);
		if (!(Item == null))
		{
			MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(4212, Item.key), delegate
			{
				LocalDataManager.DeletAccouont(Item.id, Item.key, Item.data);
				SetAccountPopList();
				PopMessageUIItem.Show(1829);
			}, null, false, LanguageManager.GetLanguage(1794), false);
			MessageBoxUIPanel.instance.SetOKButtonColor(false);
		}
	}

	/// <summary>
	/// Login callback used by the dropdown and by ChangeNamePopPanel. On success it records the
	/// account and fetches the detail info again, which refreshes this tab through OnReqDetailSelf.
	/// </summary>
	public void OnLoginFinish(RetLoginMsg login, RetErrorMsg msg)
	{
		if (msg == null && login != null)
		{
			PlayerHandle.Instance.OnRecordIDAndAccountLogo(login, msg);
			PopMessageUIItem.Show(LanguageManager.GetLanguage("242"), PopMessageUIItem.PopType.Success, false);
			NetworkUpdater.instance.HttpReqDetailInfoSelf(OnReqDetailSelf);
		}
	}

	/// <summary>
	/// Sends gender and age together, so a gender tap also resubmits whatever is in the age field.
	/// </summary>
	public void Finish()
	{
		int value = isMan ? 0 : 1;
		old.value = UICenter.Trim(old.value, true);
		int result = 0;
		// After trimming, the age must be one to three characters long and parse as an int. "25"
		// passes, while "" and "1000" fail and fade in the error marker.
		if (old.value.Length > 3 || old.value.Length < 1 || !int.TryParse(old.value, out result))
		{
			showErrTip(oldErr);
			PopMessageUIItem.Show(LanguageManager.GetLanguage("296"), PopMessageUIItem.PopType.Success, false);
			return;
		}
		// Only a zero RetCode triggers the refetch and the success message.
		Action<RetErrorMsg> act = delegate(RetErrorMsg err)
		{
			if (err.RetCode == 0)
			{
				NetworkUpdater.instance.HttpReqDetailInfoSelf(OnReqDetailSelf);
				PopMessageUIItem.Show(LanguageManager.GetLanguage("242"), PopMessageUIItem.PopType.Success, false);
			}
		};
		NetworkUpdater.instance.HttpFillInfo(act, "s", value, "n", old.value);
	}

	private void OnReqDetailSelf(RetDetailInfo info, RetErrorMsg msg)
	{
		if (msg == null && info != null)
		{
			if (r == null)
			{
				return;
			}
			PlayerHandle.Instance.SelfDetailInfo(info, msg);
			RefreshInfo();
			// The name panel, when it exists, is also updated with the fresh info.
			if (BaseGameNameUIPanel.instance != null)
			{
				BaseGameNameUIPanel.instance.PlayerInfo(UINetData.Instance.SelfPlayerDetailInfo);
			}
		}
	}

	/// <summary>
	/// Each tap sets isMan to the tapped option, redraws both options and saves through Finish.
	/// </summary>
	public void SelectWoman(GameObject go)
	{
		isMan = false;
		SetSex(isMan);
		Finish();
	}

	public void SelectMan(GameObject go)
	{
		isMan = true;
		SetSex(isMan);
		Finish();
	}

	private void SetSex(bool isMan)
	{
		DrawSprite(man, isMan);
		DrawSprite(woman, !isMan);
	}

	/// <summary>
	/// The chosen option gets the named sprite and the other gets an empty sprite name.
	/// </summary>
	private void DrawSprite(UISprite sprite, bool isDraw)
	{
		if (!(sprite == null))
		{
			sprite.spriteName = (isDraw ? "duigou" : string.Empty);
		}
	}

	private void showErrTip(UISprite err)
	{
		StartCoroutine(delayShowErrTip(err));
	}

	/// <summary>
	/// Fades the error sprite in over about one second as time falls from 1 to 0, then out again as
	/// time climbs back, with alpha = 1 - time. At 60 fps each step moves alpha by about 0.017.
	/// </summary>
	private IEnumerator delayShowErrTip(UISprite err)
	{
		float time = 1f;
		while (time > 0f)
		{
			err.alpha = 1f - time;
			yield return new WaitForEndOfFrame();
			time -= Time.deltaTime;
		}
		while (time < 1f)
		{
			err.alpha = 1f - time;
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
		}
	}

	private void ShowBinded(bool show)
	{
		if (r != null)
		{
			r.ObjectList[1].SetActive(show);
			r.ObjectList[2].SetActive(show);
			r.ObjectList[4].SetActive(show);
			r.ObjectList[5].SetActive(show);
			r.ObjectList[6].SetActive(show);
			r.ObjectList[10].SetActive(show);
			r.ObjectList[20].SetActive(show);
			r.ObjectList[21].SetActive(show);
			r.ObjectList[22].SetActive(show);
			r.ObjectList[23].SetActive(show);
		}
	}

	private void ShowNoBind(bool show)
	{
		if (r != null)
		{
			r.ObjectList[10].SetActive(show);
			r.ObjectList[11].SetActive(show);
		}
	}

	/// <summary>
	/// Uses NewIcon, else PassIcon, else the numeric Icon as text. The texture is assigned when the
	/// download callback fires, so the icon updates asynchronously.
	/// </summary>
	public static void SetIcon(RetDetailInfo info, UITexture icon)
	{
		if (info != null && icon != null)
		{
			string path = (!string.IsNullOrEmpty(info.NewIcon)) ? info.NewIcon : ((!string.IsNullOrEmpty(info.PassIcon)) ? info.PassIcon : info.Icon.ToString());
			DXLoad.instance.DownLoadTexture(path, delegate(Texture2D tex)
			{
				icon.mainTexture = tex;
			});
		}
	}
}
