/*
 * Shows the player's own personal center: a row of tab buttons with labels, and one page per tab.
 * Awake records the panel in the static instance and in PersonalCenterButton.SelfPanel, then
 * AddScript tags each button with a ButtonType and attaches the pages. DoomTxt is the one place
 * that switches tabs: it underlines the chosen label, opens the matching page, closes the others
 * and stores the choice in curButtonType. The tab handlers for tabs backed by server data only
 * send a request with a PlayerHandle callback and do not switch tabs themselves. Account and gift
 * switch at once.
 */
using UnityEngine;
using usercmd;

public class PersonalCenterPanel : BaseUIPanel
{
    /// <summary>
    /// Assigned in Awake so code elsewhere, including GiftRecord below, can reach the panel without
    /// holding a reference.
    /// </summary>
    public static PersonalCenterPanel instance;

    /// <summary>
    /// Tab labels; DoomTxt rewrites their whole text on every switch, so any markup set elsewhere
    /// is lost.
    /// </summary>
    UILabel personalData;
    UILabel account;
    UILabel raceRecord;
    UILabel honor;
    UILabel giftRecord;

    //静态信息
    WatchPersonInfoPage perInfoPage;
    //账号信息
    AccountInfoPage accountInfoPage;
    //战绩
    RaceRecordPage raceRecordPage;
    //荣誉
    HonorPage honorPage;

    /// <summary>
    /// Red badge under the Account tab, shown or hidden by RedInit.
    /// </summary>
    GameObject PersonAccountRed;

    /// <summary>
    /// SelfPanel is a static on PersonalCenterButton, set here before AddScript creates the buttons
    /// that share it.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        instance = this;
        curPanel = UIPanelType.PersonalCenter;
        PersonalCenterButton.SelfPanel = this;
        AddScript();
    }
    /// <summary>
    /// Static, so it keeps its value across openings; the tab handlers compare against it to skip
    /// work for the tab already shown, and Open resets it to PersonInfo.
    /// </summary>
    public static PersonalCenterButton.ButtonType curButtonType = PersonalCenterButton.ButtonType.PersonInfo;

    public WatchPersonInfoPage PerInfoPage
    {
        get { return perInfoPage; }
    }

    public void AddScript()
    {
        var BottomRight = Get("BottomRight").gameObject;
        //返回
        this.Add<PersonalCenterButton>(Get(BottomRight.transform, "Return").gameObject).Button = PersonalCenterButton.ButtonType.Return;
        //设置
        this.Add<PersonalCenterButton>(Get(BottomRight.transform, "Set").gameObject).Button = PersonalCenterButton.ButtonType.Setting;

        var TopLeft = Get("TopLeft").gameObject;
        //个人资料
        this.Add<PersonalCenterButton>(Get(TopLeft.transform, "PersonalData").gameObject).Button = PersonalCenterButton.ButtonType.PersonInfo;
        // The label is taken from the same child object that carries the tab's button.
        personalData = this.Get<UILabel>(Get(TopLeft.transform, "PersonalData").gameObject);

        //战绩
        this.Add<PersonalCenterButton>(Get(TopLeft.transform, "RaceRecord").gameObject).Button = PersonalCenterButton.ButtonType.RaceRecord;
        raceRecord = this.Get<UILabel>(Get(TopLeft.transform, "RaceRecord").gameObject);


        //账号
        this.Add<PersonalCenterButton>(Get(TopLeft.transform, "Account").gameObject).Button = PersonalCenterButton.ButtonType.AccoutInfo;
        account = this.Get<UILabel>(Get(TopLeft.transform, "Account").gameObject);

        //荣誉
        this.Add<PersonalCenterButton>(Get(TopLeft.transform, "Honor").gameObject).Button = PersonalCenterButton.ButtonType.Honor;
        honor = this.Get<UILabel>(Get(TopLeft.transform, "Honor").gameObject);

        //礼品
        this.Add<PersonalCenterButton>(Get(TopLeft.transform, "GiftRecord").gameObject).Button = PersonalCenterButton.ButtonType.GiftRecord;
        giftRecord = this.Get<UILabel>(Get(TopLeft.transform, "GiftRecord").gameObject);
        // The badge is a child of the Account tab object.
        PersonAccountRed = Get(TopLeft.transform, "Account/AccountRed").gameObject;

        #region 每个按钮对应的面板
        var personalDataRoot = Get("PersonalData").gameObject;
        // Only this page gets Initialize(true), which makes it read the player's own detail info
        // rather than another player's.
        perInfoPage = this.Add<WatchPersonInfoPage>(Get(personalDataRoot.transform, "Context"));
        perInfoPage.Initialize(true);

        var raceRecordRoot = Get("RaceRecord").gameObject;
        raceRecordPage = this.Add<RaceRecordPage>(Get(raceRecordRoot.transform, "Context"));

        var accountRoot = Get("Account").gameObject;
        accountInfoPage = this.Add<AccountInfoPage>(Get(accountRoot.transform, "Context"));

        var honorRoot = Get("Honor").gameObject;
        // Unlike the other pages, the honor page sits on its root object, not on a "Context"
        // child.
        honorPage = this.Add<HonorPage>(honorRoot.transform);
        honorPage.IsSelf = true;

        var giftRecordRoot = Get("GiftRecord").gameObject;
    }
    #endregion


    #region 按钮变色
    /// <summary>
    /// Example: for RaceRecord, the race record label is underlined, RaceRecordPage opens and the
    /// other three pages close. GiftRecord has a label but no page here, so choosing it closes all
    /// four pages.
    /// </summary>
    public void DoomTxt(PersonalCenterButton.ButtonType type)
    {
        curButtonType = type;
        this.SetDoom(personalData, LanguageManager.GetLanguage("109"), type.Equals(PersonalCenterButton.ButtonType.PersonInfo));
        this.SetDoom(raceRecord, LanguageManager.GetLanguage("220"), type.Equals(PersonalCenterButton.ButtonType.RaceRecord));
        this.SetDoom(account, LanguageManager.GetLanguage("223"), type.Equals(PersonalCenterButton.ButtonType.AccoutInfo));
        this.SetDoom(honor, LanguageManager.GetLanguage("1634"), type.Equals(PersonalCenterButton.ButtonType.Honor));
        this.SetDoom(giftRecord, LanguageManager.GetLanguage(""), type.Equals(PersonalCenterButton.ButtonType.GiftRecord));

        this.SetDoom(perInfoPage, type.Equals(PersonalCenterButton.ButtonType.PersonInfo));
        this.SetDoom(raceRecordPage, type.Equals(PersonalCenterButton.ButtonType.RaceRecord));
        this.SetDoom(accountInfoPage, type.Equals(PersonalCenterButton.ButtonType.AccoutInfo));
        this.SetDoom(honorPage, type.Equals(PersonalCenterButton.ButtonType.Honor));

    }

    /// <summary>
    /// "[u]...[/u]" is NGUI markup for underline; the chosen tab's text is wrapped in it and the
    /// others get plain text.
    /// </summary>
    public void SetDoom(UILabel label, string name, bool doom)
    {
        if (doom)
            label.text = "[u]" + name + "[/u]";
        else
            label.text = name;
    }

    /// <summary>
    /// Opens or closes a page, so each call in DoomTxt leaves exactly one state per page.
    /// </summary>
    public void SetDoom(BaseUIPanel panel, bool doom)
    {
        if (doom)
            panel.Open();
        else
            panel.Close();
    }
    #endregion

    #region 面板方法
    /// <summary>
    /// The panel always opens on the personal info tab, whatever tab was active when it last
    /// closed.
    /// </summary>
    public override void Open()
    {
        base.Open();
        DoomTxt(PersonalCenterButton.ButtonType.PersonInfo);
        RedInit();
    }

    /// <summary>
    /// Also hides GamePlayerInfoPanel so it does not stay on screen after this panel is gone.
    /// </summary>
    public override void Close()
    {
        base.Close();
        GamePlayerInfoPanel.Hide();
    }
    #endregion

    #region 按钮方法
    public void Return()
    {
        // Sends the relation request with false and switches to the GameName panel straight away,
        // without waiting for the reply.
        NetworkUpdater.instance.HttpReRelationStat(PlayerHandle.Instance.RequestRelationInGameName, false);
        UICenter.instance.ChangePanel(UIPanelType.GameName);
    }
    public void RaceRecord()
    {
        // Only sends the match list request; the response goes to PlayerHandle.RunMatchList, and
        // no tab switch happens in this method.
        if (curButtonType != PersonalCenterButton.ButtonType.RaceRecord)
            NetworkUpdater.instance.HttpReqMatchlist(PlayerHandle.Instance.RunMatchList);
    }
    public void AccoutInfo()
    {
        // The account page needs no request, so the tab switches immediately.
        if (curButtonType != PersonalCenterButton.ButtonType.AccoutInfo)
            DoomTxt(PersonalCenterButton.ButtonType.AccoutInfo);
    }
    public void PersonInfo()
    {
        // Detail info is fetched again from the server and handled by
        // PlayerHandle.DetailInfoInPersion.
        if (curButtonType != PersonalCenterButton.ButtonType.PersonInfo)
            NetworkUpdater.instance.HttpReqDetailInfoSelf(PlayerHandle.Instance.DetailInfoInPersion);
    }
    public void Setting()//设置
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.SettingPanel817);
        Debuger.Log("Setting");
    }
    public void Honor()//荣誉
    {
        if (curButtonType != PersonalCenterButton.ButtonType.Honor)
            NetworkUpdater.instance.RetHonorList(PlayerHandle.Instance.Honor, LocalDataManager.ID);
    }
    public void GiftRecord()//礼品
    {
        if (curButtonType != PersonalCenterButton.ButtonType.GiftRecord)
            instance.DoomTxt(PersonalCenterButton.ButtonType.GiftRecord);
    }
    #endregion


    /// <summary>
    /// Example: a Location of 0x009C0001 shifted right by 16 gives 156, so the badge shows if the
    /// account is not bound. With no self detail info the badge is hidden.
    /// </summary>
    public void RedInit()
    {
        if (UINetData.Instance.SelfPlayerDetailInfo != null)
        {
            uint city = UINetData.Instance.SelfPlayerDetailInfo.Location >> 16;
            PersonAccountRed.SetActive(city == 156 && !UINetData.Instance.SelfPlayerDetailInfo.IsBind);
        }
        else {
            PersonAccountRed.SetActive(false);
        }
    }
}
