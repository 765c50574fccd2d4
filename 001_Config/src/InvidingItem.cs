/*
 * Renders one selectable player row for invite lists, with a SetInfo overload for each source:
 * online friends, newbies, nearby users, corp members and pre-team members. Awake binds the
 * widgets by UIReference.ObjectList index once. Each SetInfo then chooses which labels are
 * visible, rewires the selection toggle and fills in name, sex, remark, and either level or
 * location. The toggle reports to the caller through OnCheck. In most overloads, rows whose state
 * is Invite are dimmed to 0.7 alpha and spring back to unchecked when ticked.
 */
using UnityEngine;
using usercmd;
using Config;
using Config.ConfigObj;
using System;

public class InvidingItem : BaseUIItem
{
	public ulong PlayerID;
	public UIToggle Check;
    public UITexture Icon;
    public UISprite Sex;
    public UILabel Account;
	public UILabel Remark;
	public UILabel State;
    public UISprite Back;
    static public Color color1 = new Color(132f / 255f, 155f / 255f, 114f / 255f);
	private PlayerNameItem NameItem;
    public UISprite CountrySprite;
    public UILabel LocalLable;
    public UIWidget Root;
	/// <summary>
	/// Assigned by the owner and invoked with this row on each toggle change the handler allows. It
	/// is called without a null check, so it must be set before a toggle can change.
	/// </summary>
	public Action<InvidingItem> OnCheck;
	private LevelItem Level;
    public CountryAndCityItem countryAndCity;
	
    public override void Awake()
    {        
        base.Awake();
		// Root's alpha is the dim level for invited or unavailable rows.
		Root = gameObject.GetComponent<UIWidget>();
		UIReference uiReference = GetComponent<UIReference>();
        
		Back = uiReference.ObjectList[0].GetComponent<UISprite>();
        Sex = uiReference.ObjectList[1].GetComponent<UISprite>();
        Account = uiReference.ObjectList[2].GetComponent<UILabel>();
		Icon = uiReference.ObjectList[3].GetComponent<UITexture>();
		Icon.gameObject.AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
		{
			PlayerMiniInfoUIPanel.Show(PlayerID);
		};
        State = uiReference.ObjectList[4].GetComponent<UILabel>();
		Check = uiReference.ObjectList[5].GetComponent<UIToggle>();
		// Handlers are cleared before the value is reset, so the reset cannot fire a callback.
		Check.onChange.Clear();
		Check.value = false;

		Level = uiReference.ObjectList[7].AddComponent<LevelItem>();
		Remark = uiReference.ObjectList[8].GetComponent<UILabel>();
		CountrySprite = uiReference.ObjectList[10].GetComponent<UISprite>();
        LocalLable = uiReference.ObjectList[9].GetComponent<UILabel>();
        // A plain object rather than a component; it draws country and city into the two widgets
        // passed to Set.
        countryAndCity = new CountryAndCityItem();
        countryAndCity.Set(CountrySprite, LocalLable);
		NameItem = NGUITools.AddMissingComponent<PlayerNameItem>(uiReference.ObjectList[11]);
		NameItem.SetOriginal(GameData.White);
    }



	public void SetInfo(int index, RetOnlineFriendList.FriendData data)
	{
        // Each overload first sets which of the level, state, country and location widgets show,
        // so values left over from earlier data do not carry over.
        Root.alpha = 1;
		Level.gameObject.SetActive(true);
        State.gameObject.SetActive(true);
        CountrySprite.gameObject.SetActive(false);
        LocalLable.gameObject.SetActive(false);

        PlayerID = data.Id;
		Check.gameObject.SetActive(true);
		// The order is clear, reset to false, then add. This way the reset cannot reach the
		// previous handler, and the new handler captures this call's data.
		Check.onChange.Clear();
		Check.value = false;
		Check.onChange.Add(new EventDelegate(delegate ()
		{
			// An invited player cannot be selected: the toggle is forced back off and OnCheck is
			// skipped.
			if(data.State != (uint)OnlineState.Invite)
			{
				OnCheck(this);
			}
			else
			{
				Check.value = false;
			}
		}));

        State.text = ResNameTool.GetGameStateStr(data.State);
        // Online friends get no toggle at all.
        if (data.State == (uint)OnlineState.Online)
		{
			Check.gameObject.SetActive(false);
		}
        // Invited rows are dimmed to 0.7; others stay fully opaque.
        Root.alpha = data.State == (uint)OnlineState.Invite ? 0.7f : 1;
		NameItem.SetOriginal(GameData.White, UILabel.Effect.None);
		NameItem.SetInfo(data.VipCard, data.VipLevel, data.Account, data.Icon, data.PassIcon);
        Sex.spriteName = ResNameTool.GetSex((int)data.Sex);
        Remark.text = UINetData.Instance.GetRemark(PlayerID);
		Level.SetInfo((int)data.Level, (int)data.Scores);

	}

    /// <summary>
    /// Newbie rows show location instead of level and state. Their toggle always reports to
    /// OnCheck, because no state is checked.
    /// </summary>
    public void SetInfo(int index, RetNewbieList.NewbieData data)
    {
        Root.alpha = 1;
        Level.gameObject.SetActive(false);
        State.gameObject.SetActive(false);
        CountrySprite.gameObject.SetActive(true);
        LocalLable.gameObject.SetActive(true);

        PlayerID = data.Id;
        Check.gameObject.SetActive(true);
        Check.onChange.Clear();
        Check.value = false;
        Check.onChange.Add(new EventDelegate(delegate ()
        {
            OnCheck(this);
        }));

        NameItem.SetOriginal(GameData.White, UILabel.Effect.None);
        NameItem.SetInfo(data.VipCard, data.VipLevel, data.Account, data.Icon, data.PassIcon);
        Sex.spriteName = ResNameTool.GetSex((int)data.Sex);
        Remark.text = UINetData.Instance.GetRemark(PlayerID);
        countryAndCity.Rend(data.Location, string.Empty);
    }


    public void SetInfo(int index, RetUser data, double lati, double longi)
	{
        // Alpha is set from the state up front, since this overload has no later dimming step.
        Root.alpha = data.State == (uint)OnlineState.Invite ? 0.7f : 1;
        Level.gameObject.SetActive(true);
        State.gameObject.SetActive(true);
        CountrySprite.gameObject.SetActive(false);
        LocalLable.gameObject.SetActive(false);

        PlayerID = data.Id;
		Check.gameObject.SetActive(true);
		Check.onChange.Clear();
		Check.value = false;
		Check.onChange.Add(new EventDelegate(delegate ()
		{
			if(data.State != (uint)OnlineState.Invite)
			{
				OnCheck(this);
			}
			else
			{
				Check.value = false;
			}
		}));
		NameItem.SetOriginal(GameData.White, UILabel.Effect.None);
		NameItem.SetInfo(data.VipCard, data.VipLevel, data.Account, data.Icon, data.PassIcon);
        Sex.spriteName = ResNameTool.GetSex((int)data.Sex);
        Remark.text = UINetData.Instance.GetRemark(PlayerID);
		Level.SetInfo((int)data.Level, (int)data.Scores);
        // The State label holds the distance between this user's stored position and the
        // lati/longi passed in. QQMath.GetDestance computes it, the result is truncated to int,
        // and QQMath.GetDistance formats it.
        State.text = QQMath.GetDistance((int)QQMath.GetDestance(data.Latitude, data.Longitude, lati, longi));
	}
    public void SetInfo(int index, CorpUser data, bool isshowonline = true, bool isvalid = true)
    {
        Root.alpha = 1;
        Level.gameObject.SetActive(true);
        State.gameObject.SetActive(true);
        CountrySprite.gameObject.SetActive(false);
        LocalLable.gameObject.SetActive(false);

        PlayerID = data.Id;
        Check.gameObject.SetActive(true);
        Check.onChange.Clear();
        Check.value = false;
        Check.onChange.Add(new EventDelegate(delegate ()
        {
            if (data.State != (uint)OnlineState.Invite)
            {
                OnCheck(this);
            }
            else
            {
                Check.value = false;
            }
        }));
        NameItem.SetOriginal(GameData.White, UILabel.Effect.None);
        NameItem.SetInfo(data.VipCard, data.VipLevel, data.Account, data.Icon, data.PassIcon);
        State.text = ResNameTool.GetGameStateStr(data.State);
        // The toggle shows when isvalid is true and the player is either not Online or
        // isshowonline allows online rows. An Online member with isshowonline false, or any member
        // with isvalid false, gets no toggle.
        Check.gameObject.SetActive((data.State != (uint)OnlineState.Online || isshowonline) && isvalid );
        // Invalid members are dimmed the same way as invited ones.
        Root.alpha = (data.State == (uint)OnlineState.Invite || !isvalid) ? 0.7f : 1;
        Sex.spriteName = ResNameTool.GetSex((int)data.Sex);
        Remark.text = UINetData.Instance.GetRemark(PlayerID);
        Level.SetInfo((int)data.Level, (int)data.Scores);
    }

    public void SetInfo(int index, usercmd.RetPreTeamMemList.TeamMem data)
    {
        Root.alpha = 1;
        Level.gameObject.SetActive(true);
        State.gameObject.SetActive(true);
        CountrySprite.gameObject.SetActive(false);
        LocalLable.gameObject.SetActive(false);

        PlayerID = data.Id;
        Check.gameObject.SetActive(true);
        Check.onChange.Clear();
        Check.value = false;
        Check.onChange.Add(new EventDelegate(delegate ()
        {
            if (data.State != (uint)OnlineState.Invite)
            {
                OnCheck(this);
            }
            else
            {
                Check.value = false;
            }
        }));
        NameItem.SetOriginal(GameData.White, UILabel.Effect.None);
        NameItem.SetInfo(data.VipCard, data.VipLevel, data.Account, data.Icon, data.PassIcon);
        State.text = ResNameTool.GetGameStateStr(data.State);
        // Online pre-team members cannot be picked and are dimmed along with invited ones.
        Check.gameObject.SetActive(data.State != (uint)OnlineState.Online);
        Root.alpha = (data.State == (uint)OnlineState.Invite || data.State == (uint)OnlineState.Online ) ? 0.7f : 1;
        Sex.spriteName = ResNameTool.GetSex((int)data.Sex);
        Remark.text = UINetData.Instance.GetRemark(PlayerID);
        Level.SetInfo((int)data.Level, (int)data.Scores);
    }


}
