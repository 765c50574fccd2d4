/*
 * Fills one row of a team or corp member list, either from server member data or from a UserData
 * record. The row also lets the local player rename themselves. Awake finds the child widgets by
 * fixed UIReference.ObjectList indices. A SetInfo overload then colours the row, shows the name
 * input only on the local player's row and toggles the newbie and kick controls. Typing a name or
 * pressing the random-name button both end in OnSubmit, which sends a rename request whose kind
 * comes from the shared static curInvideType.
 */
using UnityEngine;
using usercmd;
using Config;
using Config.ConfigObj;

public class InvidedItem : BaseUIItem
{
	/// <summary>
	/// Shared by every row: it picks whether OnSubmit sends the team or the corp rename request, so
	/// it must be set before a name is submitted.
	/// </summary>
	public static InvideType curInvideType = InvideType.Team;

	
	public UITexture Icon;
	public UISprite Sex;
    public UILabel Account;
	public UILabel Name;
	public UILabel NameTitle;
	public UISprite Back;

	public UIInput NameInput;
    public UILabel Remark;
	public ulong PlayerID;
    /// <summary>
    /// color1 marks the local player's row; color2 is the default name colour for other rows.
    /// </summary>
    static public Color color1 = new Color(132f / 255f, 155f / 255f, 114f / 255f);
	static public Color color2 = new Color(191f / 255f, 227f / 255f, 161f / 255f);
    static public Color color3 = new Color(191f / 255f, 227f / 255f, 161f / 255f);

	public GameObject MengxinGO;
    public GameObject OtherGO;
	public PlayerNameItem NameItem;
	

    public override void Awake()
    {
       
        base.Awake();
		UIReference uiReference = GetComponent<UIReference>();
		
		Icon = uiReference.ObjectList[3].GetComponent<UITexture>();
		Icon.gameObject.AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
		{
			PlayerMiniInfoUIPanel.Show(PlayerID);
		};
		Sex = uiReference.ObjectList[1].GetComponent<UISprite>();
        Account = uiReference.ObjectList[2].GetComponent<UILabel>();
		Name = uiReference.ObjectList[4].GetComponent<UILabel>();
		NameTitle = uiReference.ObjectList[5].GetComponent<UILabel>();
		Back = uiReference.ObjectList[0].GetComponent<UISprite>();


		NameInput = uiReference.ObjectList[6].GetComponent<UIInput>();
		NameInput.characterLimit = 18;
		// Clearing first leaves OnSubmit as the only submit handler.
		NameInput.onSubmit.Clear();
		NameInput.onSubmit.Add(new EventDelegate(OnSubmit));

		uiReference.ObjectList[7].GetComponent<UIEventListener>().onClick = Random;

        Remark = uiReference.ObjectList[8].GetComponent<UILabel>();

		MengxinGO = uiReference.ObjectList[9];

        // The kick button and the name item are read only when ObjectList is long enough. SetInfo
        // calls NameItem without a null check, so rows that get SetInfo need at least twelve
        // entries.
        if (uiReference.ObjectList.Count > 10)
        {
            OtherGO = uiReference.ObjectList[10];
            if (OtherGO != null)
            {
                OtherGO.AddComponent<MyUIButtonListener>().onClick = OtherClick;
            }
        }

		if (uiReference.ObjectList.Count > 11 && uiReference.ObjectList[11] != null)
		{
			NameItem = NGUITools.AddMissingComponent<PlayerNameItem>(uiReference.ObjectList[11]);
		}
    }

    public void	OnDisable()
	{
		// Drops the icon texture reference when the row is disabled.
		if (Icon != null) { Icon.mainTexture = null; }
	}

	/// <summary>
	/// Time.time of the last accepted random-name request, used by Random to throttle clicks.
	/// </summary>
	private float time;

	public void SetInfo(int index,RetTeamInviteList.MemberData data)
	{
        PlayerID = data.Id;
        // Backgrounds alternate by index parity: index 4 gets liebiao3 and index 5 gets liebiao2.
        Back.spriteName = index % 2 == 0 ? "liebiao3" : "liebiao2";
        NameItem.SetOriginal(Color.white, UILabel.Effect.None);
        Color color = color2;
        NameTitle.color = color;
		Name.color = color;
	    // Every row starts with the other-player look and a hidden input, so a row last filled for
	    // the local player does not keep its input or colours.
	    NameInput.gameObject.SetActive(false);
        // Only the local player's row shows the name input, so a player can rename only
        // themselves.
        if (data.Id == LocalDataManager.ID)
        {
            Back.spriteName = "duiwudi";
            NameItem.SetOriginal(color1, UILabel.Effect.None);
            Name.color = Color.white;
			Color color4 = color1;
            NameTitle.color = color4;
            NameInput.gameObject.SetActive(true);
        }
		NameItem.SetInfo(data.VipCard, data.VipLevel, data.Account, data.Icon, data.PassIcon);
        Sex.spriteName = ResNameTool.GetSex((int)data.Sex);
        Name.text = data.Name;
        Remark.text = UINetData.Instance.GetRemark(PlayerID);
		
		// The newbie marker shows only for other players flagged IsNewbie, and the kick button
		// only on other players' rows.
		MengxinGO.SetActive(data.IsNewbie && LocalDataManager.ID != data.Id);
        if (OtherGO != null)
        {
            OtherGO.SetActive(data.Id != LocalDataManager.ID);
        }
	}
	public void SetInfo(int index,UserData data)
	{
        PlayerID = data.UId;
        Back.spriteName = index % 2 == 0 ? "liebiao3" : "liebiao2";
        NameItem.SetOriginal(Color.white, UILabel.Effect.None);
        Color color = color2;
        NameTitle.color = color;
		Name.color = color;
        NameInput.gameObject.SetActive(false);
        if (data.UId == LocalDataManager.ID)
		{
			Back.spriteName = "duiwudi";
            NameItem.SetOriginal(color1, UILabel.Effect.None);
            Name.color = Color.white;
			Color color4 = color1;
            NameTitle.color = color4;
            NameInput.gameObject.SetActive(true);
        }
		NameItem.SetInfo(data.VipCard, data.VipLevel, data.Account, data.Icon, data.PassIcon);

		// Downloads the avatar by PassIcon when it is set, otherwise by the numeric Icon as text.
		// The callback checks Icon because it may run later.
		DXLoad.instance.DownLoadTexture (string.IsNullOrEmpty(data.PassIcon) ? data.Icon.ToString() : data.PassIcon,delegate(Texture2D tex) {

			if(Icon != null)
			{
				Icon.mainTexture = tex;
			}
		});
        Sex.spriteName = ResNameTool.GetSex((int)data.Sex);
		Account.text = data.Account;
        Name.text = data.Name;
		Remark.text = UINetData.Instance.GetRemark(PlayerID);
		
		// This overload never shows the newbie marker or the kick button.
		MengxinGO.SetActive(false);
		
		if (OtherGO != null)
		{
			OtherGO.SetActive(false);
		}
	}
	public void OnSubmit()
	{
		Debuger.Log("OnSubmit");
		string input = NameInput.value;
		// Only names accepted by UICenter.CheckInputPlayerName are sent.
		if (UICenter.CheckInputPlayerName(input))
		{
			switch (curInvideType)
			{
				case InvideType.Team : NetworkUpdater.instance.ReqChangeName(input);
                    break;
                case InvideType.Corp : NetworkUpdater.instance.ReqBChgName(input);
                    break;
			}
		}
	}
	public void Random(GameObject go)
	{
		// Accepts at most one click per second. With time at 10.0, a click at 10.6 is ignored; one
		// at 11.2 fills a generated name, submits it and restarts the window.
		if (Time.time - time > 1)
		{
			NameInput.value = BaseGameNameUIPanel.GetName();
            OnSubmit();
			time = Time.time;
		}
	}
    private void OtherClick(GameObject go)
    {
        // Places the popup at a fixed offset from the row. Confirming sends a kick for this row's
        // player and shows a message.
        var pos = transform.localPosition + new Vector3(281, 192.6f);
        OtherUIPanel.Show(pos, LanguageManager.GetLanguage(4790), new System.Action(delegate ()
        {
            NetworkUpdater.instance.ReqTeamKickUser(PlayerID);
            PopMessageUIItem.Show(7804);
        }));
    }
}
