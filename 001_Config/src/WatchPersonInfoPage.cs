/*
 * Fills a profile page from either the player's own detail info or another player's, chosen by the
 * flag passed to Initialize. AddScript finds the widgets by child path and attaches click
 * listeners, including to slots of the UIReference ObjectList. RefreshUI reads the detail info
 * from UINetData, sets up the layout for self or other, fills the labels, then requests SNS info;
 * its callback fills the player level widgets and stores curSnsUsrInfo, which PLevelClick reads
 * later. For the own profile the signature is editable: submitting runs SetSign, which checks the
 * text and sends it, and OnSetSign either commits it locally or restores the old one.
 */
using System;
using UnityEngine;
using usercmd;

public class WatchPersonInfoPage : BaseUIPanel
{
    //头像
    private GameObject context;
    UITexture Icon;

    //国家
    UISprite ChinaFlag;
    //城市
    UILabel City;

    //性别
    UISprite Sex;
    //名字
    UILabel UserName;
    //个性签名
    UILabel UserTalk;
    //关注
    UILabel AttentionNum;
    //粉丝
    UILabel FansNum;
    //被赞
    UILabel PraiseNum;

    //豆子数
    UILabel DouNums;
    //游戏总时长
    UILabel TotalTime;
    //游戏胜场数
    UILabel WinTime;
    //mvp数
    UILabel MVPNum;
    //吞噬总数
    UILabel TotalEatNum;
    //最大重量
    UILabel MaxWight;
    //最大吞噬
    UILabel MaxEatNum;

    /// <summary>
    /// Fills the flag sprite and city label from the location values passed to Rend.
    /// </summary>
    CountryAndCityItem countryItem;

    /// <summary>
    /// Its ObjectList is read by fixed index: 0 and 1 get LevelItem components, 2 shows rank tips,
    /// 3 to 5 are the SNS level widgets and 7 opens the LBS popup.
    /// </summary>
    UIReference r;

    LevelItem Level;
    LevelItem MaxLevel;

    /// <summary>
    /// Defaults to false, so a page that never gets Initialize(true) shows OtherPlayerDetailInfo.
    /// </summary>
    private bool m_isSelf;

    public override void Awake()
    {
        base.Awake();
        AddScript();

        // m_transChangeHeadSculpture is only assigned inside AddScript, so this listener can only
        // be attached after that call.
        MyUIButtonListener.Get(m_transChangeHeadSculpture.gameObject).onClick += this.Change;
    }

    /// <summary>
    /// Removes the same handler that Awake attached to the change icon button.
    /// </summary>
    void Destroy()
    {
        MyUIButtonListener.Get(m_transChangeHeadSculpture.gameObject).onClick -= this.Change;
    }
    public void AddScript()
    {
        Icon = this.Get<UITexture>(Get("Icon"));


        ChinaFlag = this.Get<UISprite>(Get("ChinaFlag"));
        City = this.Get<UILabel>(Get("City"));

        countryItem = new CountryAndCityItem();
        countryItem.Set(ChinaFlag,City);


        Sex = this.Get<UISprite>(Get("Name/Sex"));

        UserName = this.Get<UILabel>(Get("Name/UserName"));
        UserTalk = this.Get<UILabel>(Get("Name/Message"));

        AttentionNum = this.Get<UILabel>(Get("Social/Attention"));
        FansNum = this.Get<UILabel>(Get("Social/Fans"));
        PraiseNum = this.Get<UILabel>(Get("Social/Praise"));

        DouNums = this.Get<UILabel>(Get("DouNum"));
        TotalTime = this.Get<UILabel>(Get("GameTime"));

        WinTime = this.Get<UILabel>(Get("WinNum"));

        MVPNum = this.Get<UILabel>(Get("MvpNum"));
        // Assigns onClick with "=", so it replaces any handler already on that listener.
        MVPNum.gameObject.AddComponent<MyUIButtonListener>().onClick = (go) =>
        {
            HowTipsItem.Show("MVP", LanguageManager.GetLanguage(4101));
        };

        MaxWight = this.Get<UILabel>(Get("MaxWight"));
        MaxEatNum = this.Get<UILabel>(Get("MaxEatNum"));
        TotalEatNum = this.Get<UILabel>(Get("TotalEatNum"));

        r = GetComponent<UIReference>();
        if (r != null)
        {
            // Index 0 shows the current rank and index 1 the highest rank; RefreshUI feeds them
            // level and score.
            Level = r.ObjectList[0].AddComponent<LevelItem>();
            MaxLevel = r.ObjectList[1].AddComponent<LevelItem>();
            if (r.ObjectList.Count > 2)
            {
                // The click reads detailInfo when it happens, so the tip uses whatever RefreshUI
                // loaded last, and does nothing before any data has loaded.
                r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
                {
                    if (detailInfo != null)
                    {
                        DuanWeiTips.Show((int)detailInfo.Level, (int)detailInfo.Scores);
                    }
                };
            }
            // These three start empty and are only filled by the SNS callback in RefreshUI.
            PLevel = r.ObjectList[3].GetComponent<UITexture>();
            PLevelBox = r.ObjectList[4].GetComponent<UITexture>();
            PLevelNum = r.ObjectList[5].GetComponent<UILabel>();
            PLevel.gameObject.AddComponent<MyUIButtonListener>().onClick = this.PLevelClick;
            r.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = this.OpenLBSClick;
        }


        m_transSocial = Get("Social");
        m_transName = Get("Name");
        m_transChangeHeadSculpture = Get("ChangeIcon");
        m_spMoodBG = this.Get<UISprite>(Get(m_transName, "bg"));

        TalkInput = this.Get<UIInput>(Get("Name/MessageInput"));

        IconBox = this.Get<UITexture>(Get("BoxIcon"));
    }

    private Transform m_transSocial;
    private Transform m_transName;
    private Transform m_transChangeHeadSculpture;
    private UISprite m_spMoodBG;
    private UITexture IconBox;

    //[高亮显示用变量]
    private UITexture PLevel;
    private UITexture PLevelBox;
    private UILabel PLevelNum;

    private UIInput TalkInput;

    /// <summary>
    /// Must be called before the page opens, because RefreshUI reads the flag on every Open.
    /// </summary>
    public void Initialize(bool is_self)
    {
        m_isSelf = is_self;
    }

    public override void Open()
    {
        base.Open();
        RefreshUI();
    }

    private usercmd.RetDetailInfo detailInfo;
    /// <summary>
    /// The self and other layout is applied before the null check, so with no detail info the
    /// layout still switches while the labels keep their earlier values.
    /// </summary>
    public void RefreshUI()
    {
        detailInfo = m_isSelf ? UINetData.Instance.SelfPlayerDetailInfo : UINetData.Instance.OtherPlayerDetailInfo;
        if (m_isSelf)
        {
            this.m_transSocial.gameObject.SetActive(false);
            this.m_transChangeHeadSculpture.gameObject.SetActive(true);
            this.m_spMoodBG.enabled = true;
        }
        else
        {
            this.m_transSocial.gameObject.SetActive(true);
            this.m_transChangeHeadSculpture.gameObject.SetActive(false);
            this.m_spMoodBG.enabled = false;
        }
        if (detailInfo == null)
            return;

        SetIcon(detailInfo, Icon);


		countryItem.Rend(detailInfo.Location, detailInfo.Position);
        UserName.text = UICenter.Trim(detailInfo.Account, true);

        Sex.spriteName = ResNameTool.GetSex((int)detailInfo.Sex);

        if (m_isSelf)
        {
            // The submit list is cleared first so repeated refreshes do not stack several SetSign
            // handlers.
            EventDelegate onSubmit = new EventDelegate(SetSign);
            TalkInput.onSubmit.Clear();
            TalkInput.onSubmit.Add(onSubmit);
            // An empty signature puts the text for key "189" into the input itself, not as a hint.
            TalkInput.value = string.IsNullOrEmpty(detailInfo.Sign) ? LanguageManager.GetLanguage("189") : detailInfo.Sign;
        }
        else
        {
            UserTalk.text = string.IsNullOrEmpty(detailInfo.Sign) ? LanguageManager.GetLanguage("189") : detailInfo.Sign;
        }
        DouNums.text = detailInfo.Money.ToString();
        TotalTime.text = detailInfo.PlayNum.ToString();
        WinTime.text = detailInfo.FirstNum.ToString();
        MVPNum.text = detailInfo.MvpNum.ToString();
        
        // Runs 0.1 s later on the main thread and reads the detailInfo field at that moment. With
        // 0 MVPs the child "Sprite" is hidden and the label moves to x 238; otherwise the sprite
        // shows and the label sits at x 281.
        Loom.QueueOnMainThread(delegate
        {
            if (detailInfo.MvpNum == 0)
            {
                if (MVPNum != null && MVPNum.gameObject != null)
                {
                    MVPNum.gameObject.transform.Find("Sprite").gameObject.SetActive(false);
                    MVPNum.transform.localPosition = new Vector3(238, 90, 0);
                }
            }
            else
            {
                if (MVPNum != null && MVPNum.gameObject != null)
                {
                    MVPNum.gameObject.transform.Find("Sprite").gameObject.SetActive(true);
                    MVPNum.transform.localPosition = new Vector3(281, 90, 0);
                }
            }
        }, 0.1f);
        

        MaxWight.text = QQMath.GetWight(detailInfo.MaxWeight);
        MaxEatNum.text = detailInfo.KillNum.ToString();
        TotalEatNum.text = detailInfo.EatNum.ToString();

        AttentionNum.text = detailInfo.FollowNum.ToString();
        FansNum.text = detailInfo.FansNum.ToString();
        PraiseNum.text = detailInfo.StarNum.ToString();

        // The frame is shown only for a nonzero IconBox id; the texture is looked up either way.
        IconBox.enabled = detailInfo.IconBox != 0;
        IconBox.mainTexture = ResManager.GetResouse<Texture2D>(Config.ConfigObj.HonorConfig.GetCircleIconByID((int)detailInfo.IconBox));

        if (r != null)
        {
            Level.SetInfo((int)detailInfo.Level, (int)detailInfo.Scores);
            MaxLevel.SetInfo((int)detailInfo.MaxLevel, (int)detailInfo.MaxScores);
        }


        // Asynchronous: the level widgets update when the reply arrives, and only if it has info
        // and no error. Example: level 25 loads "Level25" and box (25 - 1) / 10 + 1 = 3,
        // "LevelBox3"; levels 1 to 10 use box 1.
        NetworkUpdater.instance.GetSnsUserInfo((m_snsinfo, err1) =>
        {
            if (m_snsinfo != null && err1 == null)
			{
				UINetData.Instance.curSnsUsrInfo = m_snsinfo;
                PLevelNum.text = m_snsinfo.Level.ToString();
                PLevel.mainTexture = ResManager.GetResouse<Texture2D>("Level" + m_snsinfo.Level);
                PLevelBox.mainTexture = ResManager.GetResouse<Texture2D>("LevelBox" + ((m_snsinfo.Level - 1) / 10 + 1));
            }
        }, detailInfo.Id);
    }

    /// <summary>
    /// Shows a tip whose text key comes from LevelConfig for the current rank level; does nothing
    /// without detail info.
    /// </summary>
    public void ShowLevelTips(GameObject go)
    {
        if (detailInfo != null)
            HowTipsItem.Show(LanguageManager.GetLanguage("1659"), LanguageManager.GetLanguage(Config.ConfigObj.LevelConfig.GetTipsByID((int)detailInfo.Level)));
    }

    public void Change(GameObject go)
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.ChangeHeadProp);
    }

    /// <summary>
    /// The trimmed text is written back into the input before the checks. Empty text shows warning
    /// "182", text that fails CheckTextSafe shows "181", and in both cases nothing is sent. Local
    /// data changes only in OnSetSign.
    /// </summary>
    public void SetSign()
    {
        this.TalkInput.value = UICenter.Trim(this.TalkInput.value, true);
        if (string.IsNullOrEmpty(this.TalkInput.value))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("182"), PopMessageUIItem.PopType.Warning);
            return;
        }
        if (!unsafeconfig.CheckTextSafe(this.TalkInput.value))
		{
			PopMessageUIItem.Show(LanguageManager.GetLanguage("181"), PopMessageUIItem.PopType.Warning);
			return;
		}
		NetworkUpdater.instance.HttpReqSetUserSign(this.OnSetSign, this.TalkInput.value);
    }

    /// <summary>
    /// On any code other than Very_Good, the input shows the stored signature again, or the "189"
    /// text if there is none. On success the input text becomes the stored signature.
    /// </summary>
    private void OnSetSign(RetErrorMsg msg)
    {
		Debuger.Log("OnSetSign" + msg.RetCode);
		ResultCode status = (ResultCode)msg.RetCode;
		if (status != ResultCode.Very_Good)
		{
			string sign = UINetData.Instance.SelfPlayerDetailInfo != null ? UINetData.Instance.SelfPlayerDetailInfo.Sign : null;
			this.TalkInput.value = string.IsNullOrEmpty(sign) ? LanguageManager.GetLanguage("189") : sign;
		}
		else
		{
			Debuger.Log("111, "+this.TalkInput.value);
			UINetData.Instance.SelfPlayerDetailInfo.Sign = this.TalkInput.value;
			Debuger.Log(UINetData.Instance.SelfPlayerDetailInfo.Sign);
			PopMessageUIItem.Show(LanguageManager.GetLanguage("245"), PopMessageUIItem.PopType.Success);
		}
    }

    /// <summary>
    /// Static so other panels can reuse it. The icon name comes from NewIcon, then PassIcon, then
    /// the numeric Icon as a string; the texture is set only when the download callback runs.
    /// </summary>
    public static void SetIcon(RetDetailInfo info, UITexture icon)
    {
        if (info != null && icon != null)
        {
            string icon_name;
            if (!string.IsNullOrEmpty(info.NewIcon))
                icon_name = info.NewIcon;
            else if (!string.IsNullOrEmpty(info.PassIcon))
                icon_name = info.PassIcon;
            else
                icon_name = info.Icon.ToString();

            DXLoad.instance.DownLoadTexture(icon_name, (tex) => 
            {
                icon.mainTexture = tex;
            });
        }
    }
    /// <summary>
    /// Reads curSnsUsrInfo, which is set only by the SNS callback in RefreshUI.
    /// </summary>
    public void PLevelClick(GameObject go)
    {
		PlayerLevelStoryUIPanel.Show((int)UINetData.Instance.curSnsUsrInfo.Level,
			(int)UINetData.Instance.curSnsUsrInfo.SoundId, UINetData.Instance.curSnsUsrInfo);
    }
    void OpenLBSClick(GameObject go)
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.LBSPopPanel);
    }
    /// <summary>
    /// Opens the rename popup only when the server's check returns RetCode 0.
    /// </summary>
    void OpenModifyClick(GameObject go)
    {
        NetworkUpdater.instance.CanResetAccount((err) =>
        {
            if (err.RetCode == 0)
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.ModifyUserNamePopPanel);
            }
        });
    }
}
