/*
 * Handles corp notices from the server and takes the player through making a corp.
 * ZhanDuiCreateOKPop.Show updates the player's corp id, corp name and cached corp info in
 * UINetData according to the notice type, and redraws any open corp panel. When the player still
 * has a corp id it fetches the corp info again, and for an Invided notice it opens a popup that is
 * built on demand. ZhanDuiCreatePage is a four-step panel: step 1 shows recommended corps or a
 * create button, step 2 takes a name and creates the corp, step 3 picks an icon and two colors and
 * uploads the logo, and step 4 lists the members and polls every five seconds. Steps 2 to 4 write
 * into or read ZhanDuiMainPanel.instance.curCorpInfo.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using usercmd;

public class ZhanDuiCreateOKPop : BasePanel
{
	/// <summary>
	/// Built by Init. After Close destroys the object, Unity's null check treats this reference as
	/// null, so the next Init builds a new popup.
	/// </summary>
	static ZhanDuiCreateOKPop instance;
	usercmd.RetCorpInfo curCorpInfo;
	UITexture Icon;
	UILabel NameLable;

	static void Init()
	{
		if (instance == null)
		{
			GameObject go = ResManager.GetGameObj("ZhanDuiCreateOKPop");
			go.transform.parent = UICenter.instance.Root;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			instance = go.AddComponent<ZhanDuiCreateOKPop>();
			
            // Localizes the labels in the new popup.
            LanguageManager.FilterUILable(go.transform);
        }
	}
	public static void Show(usercmd.RetCorpInfo info)
	{

		// For Invided, only the name and id are stored and the main panel is redrawn; the JSON
		// branch is skipped.
		if (info.Type == (uint)RetType.Invided)
		{
			UINetData.Instance.SelfPlayerDetailInfo.CorpId = info.CorpId;
            UINetData.Instance.SelfPlayerDetailInfo.CorpName = info.CorpName;
            if (UICenter.instance.CurUIPopPanel == UIPopPanelType.ZhanDuiMainPanel)
            {
                ZhanDuiMainPanel.Show(info.CorpId);
            }
		}
		else
		{

			// Param is parsed for every other notice type, although only the two leader cases read
			// OldLeader.
			JsonData json = JsonMapper.ToObject(info.Param);
			switch (info.Type)
			{
				// BeTicked and ExitCorp clear the membership the same way: the invite type goes
				// back to Team and any open invite panel is closed.
				case (uint)RetType.BeTicked:
					MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(4680, info.CorpName));
					UINetData.Instance.SelfPlayerDetailInfo.CorpId = 0;
					InvidedPanel.curInvideType = InvideType.Team;
					UINetData.Instance.SelfCorpInfo = null;
					if (UICenter.instance.CurUIPopPanel == UIPopPanelType.BeInvidePanel || UICenter.instance.CurUIPopPanel == UIPopPanelType.InvidedPanel)
					{
						UICenter.instance.OpenPopPanel(UIPopPanelType.None);
					}
					// Redraws the main panel only when it shows the corp this notice is about.
					if (UICenter.instance.CurUIPopPanel == UIPopPanelType.ZhanDuiMainPanel && ZhanDuiMainPanel.CurCorpID == info.CorpId)
					{
                        ZhanDuiMainPanel.Show(info.CorpId);
					}
					break;
				// Both leader-change cases make the local player the leader in the cached info,
				// shown after the message naming the old leader.
				case (uint)RetType.BeTiledLeader:
					MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(4679, json["OldLeader"], info.CorpName));
					if (UINetData.Instance.SelfCorpInfo != null)
					{
						UINetData.Instance.SelfCorpInfo.Leader = LocalDataManager.ID;
					}
					if (UICenter.instance.CurUIPopPanel == UIPopPanelType.ZhanDuiMainPanel && ZhanDuiMainPanel.CurCorpID == info.CorpId && ZhanDuiMainInfoPage.instance.gameObject.activeInHierarchy)
					{
                        ZhanDuiMainInfoPage.instance.Refresh();
					}
					break;
				case (uint)RetType.BeTicked_LeaderTransfer:
					MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(4678, json["OldLeader"], info.CorpName));
					if (UINetData.Instance.SelfCorpInfo != null)
					{
						UINetData.Instance.SelfCorpInfo.Leader = LocalDataManager.ID;
					}
					if (UICenter.instance.CurUIPopPanel == UIPopPanelType.ZhanDuiMainPanel && ZhanDuiMainPanel.CurCorpID == info.CorpId && ZhanDuiMainInfoPage.instance.gameObject.activeInHierarchy)
					{
                        ZhanDuiMainInfoPage.instance.Refresh();
					}
					break;
				case (uint)RetType.ExitCorp:
					MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(4827));
					UINetData.Instance.SelfPlayerDetailInfo.CorpId = 0;
                    InvidedPanel.curInvideType = InvideType.Team;
					UINetData.Instance.SelfCorpInfo = null;
					if (UICenter.instance.CurUIPopPanel == UIPopPanelType.BeInvidePanel || UICenter.instance.CurUIPopPanel == UIPopPanelType.InvidedPanel)
					{
						UICenter.instance.OpenPopPanel(UIPopPanelType.None);
					}
					if (UICenter.instance.CurUIPopPanel == UIPopPanelType.ZhanDuiMainPanel && ZhanDuiMainPanel.CurCorpID == info.CorpId)
					{
                        ZhanDuiMainPanel.Show(info.CorpId);
					}
					break;
				// The player keeps this corp id and becomes leader. The main panel opens this corp
				// only when it currently shows none (CurCorpID 0).
				case (uint)RetType.FireCorp:
					MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(7863, info.CorpName));
					UINetData.Instance.SelfPlayerDetailInfo.CorpId = info.CorpId;
					if (UINetData.Instance.SelfCorpInfo != null)
					{
						UINetData.Instance.SelfCorpInfo.Leader = LocalDataManager.ID;
					}
					if(UICenter.instance.CurUIPopPanel == UIPopPanelType.ZhanDuiMainPanel)
					{

						if (ZhanDuiMainInfoPage.instance.gameObject.activeInHierarchy)
						{
							ZhanDuiMainInfoPage.instance.Refresh();
						}
						if (ZhanDuiMainPanel.CurCorpID == 0)
						{

							ZhanDuiMainPanel.Show(info.CorpId);
						}
					}
					break;

				default:
					break;
			}


		}
		// Removal cases set CorpId to 0 above, so the refetch runs only while the player is still
		// in a corp. The cache changes only on success.
		if (UINetData.Instance.SelfPlayerDetailInfo.CorpId > 0)
		{

			NetworkUpdater.instance.GetCorpInfo((ok, err1) =>
			{
				if (ok != null)
				{
					UINetData.Instance.SelfCorpInfo = ok;
				}
			}, info.CorpId);
		}
		// The popup is built and opened only for Invided, after the cache is updated.
		if (info.Type == (uint)RetType.Invided)
		{
			Init();
			instance.curCorpInfo = info;
			instance.Open();
		}
		
	}

	public override void Awake()
    {
        base.Awake();
		UIReference re = GetComponent<UIReference>();
		
		if(re!=null)
		{
			// ObjectList[0] is the close button, [1] the name label and [2] the icon.
			re.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (_go) =>
			{
				Close();
			};

			NameLable = re.ObjectList[1].GetComponent<UILabel>();
			Icon = re.ObjectList[2].GetComponent<UITexture>();


            
		}
    }

	public override void Open()
	{
		base.Open();
		BasePanel.curPopTempPanel = this;
		// Reads curCorpInfo, so Show sets it before calling Open.
		NameLable.text = curCorpInfo.CorpName;
		// The icon downloads asynchronously, and the texture is set whenever it arrives.
		DXLoad.instance.DownLoadZhanDuiIcon(curCorpInfo.ClassicLogo, curCorpInfo.Logo, (tex) =>
			{
				Icon.mainTexture = tex;
			});
	}
	public override void Close()
	{
		base.Close();
		Destroy(gameObject);
	}
}

public class ZhanDuiCreatePage : BasePanel 
{
	/// <summary>
	/// Icon number, kept in the range 1 to 28 by ChangeClick.
	/// </summary>
	private int selectIcon = 1;
	public System.Collections.Generic.List<ZhanDuiCreateMemberItem> MemberList = new System.Collections.Generic.List<ZhanDuiCreateMemberItem>();
	private System.Collections.Generic.List<ZhanDuiCreateChooseItem> ChooseItemList = new System.Collections.Generic.List<ZhanDuiCreateChooseItem>();
	public GameObject CreatePage1;
	public GameObject CreatePage2;
	public GameObject CreatePage3;
	public GameObject CreatePage4;
	
	public UIInput NameInput;
	public UITexture IconBack;
	public UITexture FirstIcon;

	public GameObject InviteMemberGO;
	private UILabel CreateBtnLable;
	private GameObject ChooseGO;
	private GameObject CreateBtnGO;

	/// <summary>
	/// Indices 0 to 5 into GameData.ZhanDuiFrontColor and ZhanDuiBackColor.
	/// </summary>
	private int selectFrontColor;
	private int selectBackColor;
	private usercmd.RetCorpMembersList curMemberlist;


	public static ZhanDuiCreatePage instance
	{
		get;
		private set;
	}

	public override void Awake()
    {
        base.Awake();
		instance = this;

        UIReference re = GetComponent<UIReference>();
        if (re != null)
        {
            CreatePage1 = re.ObjectList[0];
			CreatePage2 = re.ObjectList[1];
			CreatePage3 = re.ObjectList[2];
			CreatePage4 = re.ObjectList[3];

            re.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = CreatePage1OkBtn;
            CreateBtnGO = re.ObjectList[4];

            re.ObjectList[5].AddComponent<MyUIButtonListener>().onClick =CreatePage2OkBtn;
			NameInput = re.ObjectList[6].GetComponent<UIInput>();
            NameInput.defaultText = LanguageManager.GetLanguage(4025);

			re.ObjectList[14].AddComponent<MyUIButtonListener>().onClick = CreatePage3OkBtn;

            // The component goes onto the template before it is cloned, so each clone already
            // carries it. One template plus four clones spaced 170 units apart give the five slots
            // RefreshMembers fills.
            MemberList.Add(re.ObjectList[15].AddComponent<ZhanDuiCreateMemberItem>());
			for (int i = 1; i < 5; i++)
			{
				GameObject go = UnityEngine.GameObject.Instantiate(re.ObjectList[15]) as GameObject;
				go.transform.parent = re.ObjectList[15].transform.parent;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = re.ObjectList[15].transform.localPosition + Vector3.right * 170 * i;
                MemberList.Add(go.GetComponent<ZhanDuiCreateMemberItem>());
			}

            re.ObjectList[17].AddComponent<MyUIButtonListener>().onClick = InviteMember;
            InviteMemberGO = re.ObjectList[17];

            re.ObjectList[16].AddComponent<MyUIButtonListener>().onClick =OtherClick;
		
			// One template plus two clones, each 116 units below the last, give the three slots
			// that CreatePage1Init fills.
			ChooseItemList.Add(re.ObjectList[19].AddComponent<ZhanDuiCreateChooseItem>());
            for (int i = 1; i < 3; i++)
            {
                GameObject go = UnityEngine.GameObject.Instantiate(re.ObjectList[19]) as GameObject;
                go.transform.parent = re.ObjectList[19].transform.parent;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = ChooseItemList[i - 1].transform.localPosition + Vector3.down * 116;
                ChooseItemList.Add(go.GetComponent<ZhanDuiCreateChooseItem>());
            }

            CreateBtnLable = re.ObjectList[20].GetComponent<UILabel>();
            CreateBtnLable.text = "[u]"+ LanguageManager.GetLanguage(4901);
            // The underlined label also leads to step 2, as button [4] does.
            re.ObjectList[20].AddComponent<MyUIButtonListener>().onClick = CreatePage1OkBtn;
            ChooseGO = re.ObjectList[18];
			// ObjectList[21] to [32] are color swatches: the first six are front colors and the
			// next six back colors. Each swatch is named by its offset so the handler can recover
			// it, for example [29] is named "8", so id 8 selects back color 2.
			for (int i = 21; i < 33; i++)
			{

				re.ObjectList[i].GetComponent<UITexture>().color = i - 21 < 6 ? GameData.ZhanDuiFrontColor[(i - 21) % 6] : GameData.ZhanDuiBackColor[(i - 21) % 6];
				re.ObjectList[i].name = (i - 21).ToString();
				re.ObjectList[i].AddComponent<MyUIButtonListener>().onClick = (go) =>
				{
					int id = int.Parse(go.name);
					ColorClick(id < 6, id % 6);
				};
			}
			re.ObjectList[9].AddComponent<MyUIButtonListener>().onClick = (go) =>
				{
					ChangeClick(true);
				};
			re.ObjectList[10].AddComponent<MyUIButtonListener>().onClick = (go) =>
				{
					ChangeClick(false);
				};
			FirstIcon = re.ObjectList[7].GetComponent<UITexture>();
			IconBack = re.ObjectList[8].GetComponent<UITexture>();


        }
    }

	public override void Open()
	{
		// Hides all four steps before the chosen one is shown.
		Close(); 
		base.Open();

		// A player already in a corp skips to the logo step while its Status is 0, and to the
		// member step otherwise.
		if (ZhanDuiMainPanel.CurCorpID > 0)
		{

            if (ZhanDuiMainPanel.instance.curCorpInfo.Status == 0)
            {
                CreatePage3Init();
            }
            else
            {
				CreatePage4Init();
				
			}
		}
		else
		{

			CreatePage1Init();
		}


	}

	public override void Close()
	{
		base.Close();
		CreatePage1.SetActive(false);
		CreatePage2.SetActive(false);
		CreatePage3.SetActive(false);
		CreatePage4.SetActive(false);
	}

	private void CreatePage1Init()
	{
		// Both the choices and the create button stay hidden until the reply arrives.
		CreatePage1.SetActive(true);
        ChooseGO.SetActive(false);
        CreateBtnGO.SetActive(false);
		NetworkUpdater.instance.GetCorpRecommend((infolist, err) =>
			{
                // Shows the choices when the reply has at least one CorpUser. Otherwise it shows
                // the create button, including when the request failed and infolist is null.
                if (ChooseGO != null && infolist != null && infolist.CorpUser.Count > 0)
                {
                    CreateBtnGO.SetActive(false);
                    ChooseGO.SetActive(true);

                    for (int i = 0; i < 3; i++)
                    {
                        if (i < infolist.CorpInfo.Count) 
                        {
                            ChooseItemList[i].gameObject.SetActive(true);
                            ChooseItemList[i].SetInfo(infolist.CorpInfo[i], infolist.CorpUser[i]);
                        }
                        else
                        {
                            ChooseItemList[i].gameObject.SetActive(false);
                        }
                    }

                }
                else
                {
                    CreateBtnGO.SetActive(true);
                }
                
			});
	}
	void CreatePage1OkBtn( GameObject go)
	{

        // The config value is the required level, and a missing entry gives 0.
        int star = (Config.ConfigObj.GameConfig.Get("CreateZhanDuiLevel") != null ? int.Parse(Config.ConfigObj.GameConfig.Get("CreateZhanDuiLevel").Key) : 0);
        if (star > UINetData.Instance.SelfPlayerDetailInfo.MaxLevel)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(4950, LanguageManager.GetLanguage(Config.ConfigObj.LevelConfig.GetNameByID(star))), PopMessageUIItem.PopType.Success);
            return;
        }
		CreatePage1.SetActive(false);
		CreatePage2Init();
		
	}

	void CreatePage2Init()
	{
		CreatePage2.SetActive(true);
		NameInput.value = string.Empty;
	}
	void CreatePage2OkBtn( GameObject go)
	{
		string name = NameInput.value;

        // Checks run in order: empty, length outside 4 to 14 as counted by GetStringCharLength,
        // leading or trailing space, text check, filter words. The first failing check shows its
        // message and stops.
        int strlen = UICenter.GetStringCharLength(name);
        if (strlen == 0)
        {
            PopMessageUIItem.Show(7908);
            return;
        }
       else if (strlen > 14 || strlen < 4)
        {
            PopMessageUIItem.Show(7904);
            return;
        }
        else if (QQMath.IsFristEndSpace(name))
        {
            PopMessageUIItem.Show(7907);
            return;    
        }
        else if (!unsafeconfig.CheckTextSafe(name))
        {
            PopMessageUIItem.Show(246);
            return;   
        }
        else if (QQMath.isHaveFilterWordAndSpace(name))
        {
            PopMessageUIItem.Show(7909);
            return;
        }
        else
        {
            NameInput.value = name;
        }

		// On success the new corp goes to the main panel and the cache, and step 3 starts. On
		// failure the page stays on step 2.
		NetworkUpdater.instance.CreateCorp((info, err) =>
			{
				if (info != null)
				{
					ZhanDuiMainPanel.instance.curCorpInfo = info;
					ZhanDuiMainPanel.instance.ReplaceID(info.CorpId);
					UINetData.Instance.SelfCorpInfo = info;
					UINetData.Instance.SelfPlayerDetailInfo.CorpId = info.CorpId;
					UINetData.Instance.SelfPlayerDetailInfo.CorpName = info.Name;


					CreatePage2.SetActive(false);
					CreatePage3Init();
				}
			} , name, 0);
	}
	void CreatePage3Init()
	{ 
		CreatePage3.SetActive(true);
        // Set to 2 so that ChangeClick(true) steps down to icon 1 and loads its texture.
        selectIcon = 2;
        ChangeClick(true);
        ColorClick(true, 0);
        ColorClick(false, 0);
	}
	/// <summary>
	/// Wraps around: left from 1 goes to 28, and right from 28 goes to 1.
	/// </summary>
	void ChangeClick(bool left)
	{
		
        if (left)
        {
            selectIcon--;
            if (selectIcon < 1)
            {
                selectIcon = 28;
            }
        }
        else
        {
            selectIcon++;
            if (selectIcon > 28)
            {
                selectIcon = 1;
            }
        }
		FirstIcon.mainTexture = ResManager.GetResouse<Texture2D>("ZDDIY" + selectIcon);
	}
	
	void ColorClick(bool isfront,int id)
	{
		if (isfront)
		{
			FirstIcon.color = GameData.ZhanDuiFrontColor[id];
			selectFrontColor = id;
		}
		else {

			IconBack.color = GameData.ZhanDuiBackColor[id];
			selectBackColor = id;
		}

	}

	void CreatePage3OkBtn(GameObject go)
	{
		// Packs the logo into one number. Icon 5, front 2 and back 3 give 5002003, and the largest
		// value, 28005005, still fits in an int.
		int id = selectIcon * 1000 * 1000 + selectFrontColor * 1000 + selectBackColor;
		NetworkUpdater.instance.UpdateCorpLogo((err) =>
			{
				if (err.RetCode == 0)
				{
					CreatePage3.SetActive(false);
					CreatePage4Init();
				}
			} , ZhanDuiMainPanel.instance.curCorpInfo.CorpId, string.Empty ,id);

	}


	void CreatePage4Init()
    {
		// Step 4 appears only once the first member list arrives, and the invite button only for
		// the leader.
		NetworkUpdater.instance.GetCorpMembersList((list, err) =>
			{
				if (list != null && CreatePage4 != null)
				{
					CreatePage4.SetActive(true);


					InviteMemberGO.SetActive((ZhanDuiMainPanel.instance.curCorpInfo.Leader == LocalDataManager.ID));

					curMemberlist = list;
					RefreshMembers();
					// StartCoroutine needs an active object.
					if (gameObject.activeInHierarchy)
					{
						StartCoroutine(updateMembers());
					}

				}
			} , ZhanDuiMainPanel.instance.curCorpInfo.CorpId,0,9,0);
    }

	/// <summary>
	/// Polls every 5 seconds with the loading screen suppressed. Replies stop updating the list
	/// once step 4 is hidden, and the loop itself ends when Unity stops the coroutine.
	/// </summary>
	IEnumerator updateMembers()
	{
		while (true)
		{
			yield return new WaitForSeconds(5f);

	        NetManager.instance.NeedLoading = false;
	        NetworkUpdater.instance.GetCorpMembersList((list, err) =>
	        {
	            if (list != null)
	            {
	                if (CreatePage4 == null || CreatePage4.activeInHierarchy == false)
	                {
	                    return;
	                }
	                curMemberlist = list;
	                RefreshMembers();
	            }
	        }, ZhanDuiMainPanel.instance.curCorpInfo.CorpId,0,9,0);
		}
	}

	void RefreshMembers()
	{
		// Five slots: players beyond the fifth are not shown, and empty slots get null.
		for (int i = 0; i < 5; i++)
		{
			if(i < curMemberlist.Players.Count)
			{
				MemberList[i].SetInfo(curMemberlist.Players[i]);
			}
			else 
			{
				MemberList[i].SetInfo(null);
			}
		}
	}
	public void InviteMember(GameObject go)
	{
		// Only the leader opens the invite list; anyone else gets message 7900.
		if (LocalDataManager.ID == ZhanDuiMainPanel.instance.curCorpInfo.Leader)
		{
            InvidingCorpPanel.Show(InvidingCorpPanel.ListType.FollowAndNoCorpToCreate);
		}
        else
        {
            PopMessageUIItem.Show(7900);
        }
	}

	public void OtherClick(GameObject go)
	{

        Vector3 pos = new Vector3(380, 210, 0);
        // Opens a menu at a fixed position whose item asks for confirmation and then leaves the
        // corp. On success the membership cache is cleared and the main panel shows no corp.
        OtherUIPanel.Show(pos, LanguageManager.GetLanguage(4124), new System.Action(() =>
        {
            System.Action act = () =>
                {
                    NetworkUpdater.instance.ExitCorp((err) =>
                        {
                            if (err.RetCode == (uint)ErrorCode.Success)
                            {
                                PopMessageUIItem.Show(4673);
                                UINetData.Instance.SelfPlayerDetailInfo.CorpId = 0;
                                InvidedPanel.curInvideType = InvideType.Team;
                                UINetData.Instance.SelfCorpInfo = null;
                                ZhanDuiMainPanel.Show(0);
                            }
                        } , ZhanDuiMainPanel.instance.curCorpInfo.CorpId);
                };
            MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(4125), act, null, false, null, false, true);
            MessageBoxUIPanel.instance.SetCancelButtonColor(false);
        }));
        OtherUIPanel.SetButtonColor(0, true);
	}


}
