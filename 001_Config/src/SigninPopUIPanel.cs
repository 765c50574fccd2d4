/*
 * Displays a monthly check-in calendar with a normal and a VIP daily reward and 7, 14 and 28 day
 * chests. Show fixes curTime to the server's date, and Requst asks the server for one month's
 * info; on success HandelInfo fills the static state and the panel is either opened (Open then
 * Init) or rebuilt in place through instance.Init. Init lays pooled day cells into a seven-column
 * grid, then RefrashText sets the labels, the check button's mode and the reward icons for
 * SelectDay. Signing, refilling and chest claims go through the server or SigninTakePop and then
 * re-request or refresh. Most state is static and shared between the static request path and the
 * live instance.
 */
using UnityEngine;
using System.Collections.Generic;
using Config;
using System.Linq;
using System;
using Config.ConfigObj;

public class SigninPopUIPanel : BaseUIPopPanel
{
    public SigninBoxItem Item;
    public UILabel SigninNumLable;
    public UILabel NoSigninNumLable;
    public UILabel Title;
    public UITexture Icon7;
    public UITexture Icon14;
    public UITexture Icon28;
    public UILabel Label7;
    public UILabel Label14;
    public UILabel Label28;
    public UISprite Back7;
    public UISprite Back14;
    public UISprite Back28;

    public UITexture IconNormal;
    public UILabel NormalName;
    public UITexture IconVip;
    public UILabel VipName;

    public MyUIButtonListener EveryDayRewardListener;
    public MyUIButtonListener EveryDayVipRewardListener;
    public MyUIButtonListener CheckBtn;
    public UILabel CheckBtnLable;
    public UISprite CheckBtnSprite;
    /// <summary>
    /// Server date with the time dropped; its year is used for every month requested, so navigation
    /// stays inside the current year.
    /// </summary>
    public static DateTime curTime;
    public static DateTime FirstCheckTime;
    public static DateTime SelectTime;
    public static int TotalDays = 0;
    public static int Today = 0;
    public static int CurMonth = 0;
    public static int SelectMonth;
    public static int SelectDay;
    /// <summary>
    /// Weekday of the 1st of SelectMonth; its int value (Sunday is 0) is the column offset of day 1
    /// in the grid.
    /// </summary>
    public static DayOfWeek FirstDayofWeek = DayOfWeek.Sunday;
    public static int LeakNum = 0;
    public static int SigninNum = 0;
    public static usercmd.SigninInfo curInfo;
    /// <summary>
    /// One-based day numbers signed in for the month last returned by the server.
    /// </summary>
    public static List<int> CurDays = new List<int>();
    /// <summary>
    /// Copy of CurDays taken only when the returned month is the current one; ResigninClick reads
    /// it while an earlier month is shown.
    /// </summary>
    public static List<int> CurMonthDays = new List<int>();
    /// <summary>
    /// Grid origin; columns step right by OffsetX and rows step down by OffsetY.
    /// </summary>
    private Vector3 StartPos = new Vector3(-372f, 165f, 0);
    private float OffsetX = 78;
    private float OffsetY = -78;
    private Color NormalColor = GameData.Green;
    private Color GreenColor = new Color(74f / 256f, 162f / 256f, 1 / 256f);
    /// <summary>
    /// Cells currently shown, kept in day order so index SelectDay - 1 is the selected day's cell.
    /// </summary>
    public List<SigninBoxItem> OnShowList = new List<SigninBoxItem>();
    /// <summary>
    /// Hidden cells that getItem reuses before cloning new ones.
    /// </summary>
    private List<SigninBoxItem> OnHideList = new List<SigninBoxItem>();

    public static void Show()
    {
        // Dropping the time of day lets SelectTime be compared with curTime by date alone.
        curTime = new DateTime(UINetData.SeverTime.Year, UINetData.SeverTime.Month, UINetData.SeverTime.Day);
        SelectTime = curTime;
        SelectDay = curTime.Day;
        SelectMonth = curTime.Month;
        Requst();
    }

    /// <summary>
    /// 2 每次点击月份，请求服务器
    /// </summary>
    public static void Requst()
    {
        // Recomputed on each request because SelectMonth may have changed; moving from day 31 into
        // a 30-day month clamps SelectDay to 30.
        TotalDays = DateTime.DaysInMonth(curTime.Year, SelectMonth);
        FirstDayofWeek = new DateTime(curTime.Year, SelectMonth, 1).DayOfWeek;
        if (SelectDay > TotalDays) SelectDay = TotalDays;
        // If the server returns an error or no info, nothing changes and the panel stays as it
        // was.
        NetworkUpdater.instance.GetSigninInfo((usercmd.SigninInfo info, usercmd.RetErrorMsg msg) =>
        {
            if (msg == null && info != null)
            {
                HandelInfo(info);
                // When the panel isn't open, opening it runs Open and then Init; when it is
                // already open, only the grid and texts are rebuilt.
                if (UICenter.instance.CurUIPopPanel != UIPopPanelType.SigninPopUIPanel)
                {
                    UICenter.instance.OpenPopPanel(UIPopPanelType.SigninPopUIPanel);
                }else
                    instance.Init();
            }
        }, curTime.Year, SelectMonth);
    }
    public static SigninPopUIPanel instance { get; private set; }
    public override void Awake()
    {
        // Lets the static request callback reach this panel to rebuild it.
        instance = this;
        base.Awake();

        // The ObjectList indices address fixed nodes in the prefab, so their order must match the
        // prefab's reference list.
        var UIRef = gameObject.GetComponent<UIReference>();
        if (UIRef != null)
        {
            UIRef.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (GameObject go) => { UICenter.instance.OpenPopPanel(UIPopPanelType.None); };
            UIRef.ObjectList[8].AddComponent<MyUIButtonListener>().onClick = (GameObject go) => { UICenter.instance.OpenPopPanel(UIPopPanelType.None); };
            SigninNumLable = UIRef.Get<UILabel>(2);
            NoSigninNumLable = UIRef.Get<UILabel>(3);
            Title = UIRef.Get<UILabel>(4);
            // The template cell stays hidden; getItem clones it under the same parent.
            Item = UIRef.ObjectList[1].AddComponent<SigninBoxItem>();
            Item.gameObject.SetActive(false);
            UIRef.ObjectList[9].AddComponent<MyUIButtonListener>().onClick = PreMonth;
            UIRef.ObjectList[10].AddComponent<MyUIButtonListener>().onClick = NextMonth;
            CheckBtn = UIRef.ObjectList[11].AddComponent<MyUIButtonListener>();
            CheckBtnLable = UIRef.ObjectList[12].GetComponent<UILabel>();
            CheckBtnSprite = UIRef.ObjectList[11].GetComponent<UISprite>();
            UIRef.ObjectList[13].AddComponent<MyUIButtonListener>().onClick = Reward7Click;
            UIRef.ObjectList[14].AddComponent<MyUIButtonListener>().onClick = Reward14Click;
            UIRef.ObjectList[15].AddComponent<MyUIButtonListener>().onClick = Reward28Click;

            Icon7 = UIRef.ObjectList[16].GetComponent<UITexture>();
            Label7 = UIRef.ObjectList[18].GetComponent<UILabel>();
            Back7 = UIRef.ObjectList[17].GetComponent<UISprite>();

            Icon14 = UIRef.ObjectList[19].GetComponent<UITexture>();
            Label14 = UIRef.ObjectList[21].GetComponent<UILabel>();
            Back14 = UIRef.ObjectList[20].GetComponent<UISprite>();

            Icon28 = UIRef.ObjectList[22].GetComponent<UITexture>();
            Label28 = UIRef.ObjectList[24].GetComponent<UILabel>();
            Back28 = UIRef.ObjectList[23].GetComponent<UISprite>();

            IconNormal = UIRef.ObjectList[26].GetComponent<UITexture>();
            NormalName = UIRef.ObjectList[25].GetComponent<UILabel>();
            // AddMissingComponent reuses a listener already on the node instead of adding a second
            // one.
            EveryDayRewardListener = UIRef.ObjectList[27].AddMissingComponent<MyUIButtonListener>();

            IconVip= UIRef.ObjectList[29].GetComponent<UITexture>();
            VipName = UIRef.ObjectList[28].GetComponent<UILabel>();
            EveryDayVipRewardListener = UIRef.ObjectList[30].AddMissingComponent<MyUIButtonListener>();
            // The VIP reward node is shown only when GameConfig.Check("OpenVip", 1) returns true.
            UIRef.ObjectList[30].SetActive(Config.ConfigObj.GameConfig.Check("OpenVip", 1));
            // All three chests share one texture; only their backgrounds and labels change state.
            Icon28.mainTexture= Icon14.mainTexture = Icon7.mainTexture =  ResManager.GetResouse<Texture2D>("chests_3");
        }
    }
    public override void Open()
    {
        base.Open();
        Init();
    }
    public override void Close()
    {
        base.Close();
    }
    private void Init()
    {
        // Every shown cell is hidden and moved to the pool before the month is rebuilt.
        for (int i = 0; i < OnShowList.Count; i++)
        {
            OnShowList[i].gameObject.SetActive(false);
        }
        OnHideList.AddRange(OnShowList);
        OnShowList.Clear();

        // 42 slots are six rows of seven; a 31-day month starting on Saturday (offset 6) ends at
        // slot 36. With Wednesday (3) and 30 days, slots 3 to 32 get cells, and slot 10 is day 8
        // at column 3, row 1.
        for (int i = 0; i < 42; i++)
        {
            if (i >= (int)FirstDayofWeek && i < (int)FirstDayofWeek + TotalDays)
            {
                var item = getItem();
                // Slot 10 lands at x = -372 + 78 * 3 = -138, y = 165 - 78 * 1 = 87.
                item.gameObject.transform.localPosition = StartPos + Vector3.right * OffsetX * (i % 7) + Vector3.up * OffsetY * (i / 7);
                item.SetInfo(i - (int)FirstDayofWeek + 1);
                OnShowList.Add(item);
            }
        }
        // Must run after the grid is filled, because RefrashText indexes OnShowList by SelectDay.
        RefrashText();
    }
    /// <summary>
    /// 刷新一下全局文字
    /// </summary>
    public void RefrashText(bool isplayerclick = false)
    {
        Title.text = LanguageManager.GetLanguage("1853", curTime.Year, SelectMonth);
        SigninNumLable.text = LanguageManager.GetLanguage("144", SigninNum);
        NoSigninNumLable.text = string.Format("[ff0000]{0}[-]", LeakNum) + LanguageManager.GetLanguage("144", "[677d55]");
        // The button is active only when the selected day's cell reports both CanCheck and
        // isSelect.
        bool canSignin = OnShowList[SelectDay - 1].CanCheck && OnShowList[SelectDay - 1].isSelect;
        if (canSignin)
        {
            CheckBtnSprite.spriteName = "bg_yuanlv";
            // Today in the current month takes a normal sign-in; any other checkable day takes a
            // makeup sign-in.
            if (SelectDay == Today && SelectMonth == curTime.Month)
            {
                CheckBtnLable.text = LanguageManager.GetLanguage(1850);
                CheckBtn.onClick = SigninClick;
            }
            else
            {
                CheckBtnLable.text = LanguageManager.GetLanguage(1873);
                CheckBtn.onClick = ResigninClick;
                // When the player clicked a day, the makeup dialog opens at once instead of
                // waiting for the button.
                if (isplayerclick)
                    ResigninClick(null);
            }
        }
        else
        {
            // A disabled button still shows a message, and which message depends on whether the
            // cell is selected.
            if (OnShowList[SelectDay - 1].isSelect)
            {
                CheckBtn.onClick = (GameObject go) => { PopMessageUIItem.Show(4865); };
            }
            else
            {
                CheckBtn.onClick = (GameObject go) => { PopMessageUIItem.Show(4974); };
            }
            CheckBtnSprite.spriteName = "bg_yuanlvg";
            // The disabled label shows sign-in text for today or later and makeup text for past
            // dates.
            if (SelectTime >= curTime)
                CheckBtnLable.text = LanguageManager.GetLanguage(1850);
            else
                CheckBtnLable.text = LanguageManager.GetLanguage(1873);
        }

        // Rewards are looked up by year, then zero-based month, then zero-based day.
        int id = Config.ConfigObj.CheckinConfig.CheckinYearDic[curTime.Year][SelectMonth-1].Days[SelectDay - 1].Normal.ID;
        IconNormal.mainTexture = ResManager.GetResouse<Texture2D>(Config.ConfigObj.ShopConfig.getIcon((int)id));
        SetIcon(IconNormal, (int)id);
        // The copy matters because id is reassigned to the VIP item below; without it this lambda
        // would also show the VIP item.
        int normalId = id;
        EveryDayRewardListener.onClick = (GameObject go) => { EquipInfoTips.instance.Show(normalId); };
        NormalName.text = Config.ConfigObj.CheckinConfig.CheckinYearDic[curTime.Year][SelectMonth-1].Days[SelectDay - 1].Normal.Value.ToString();

        id = Config.ConfigObj.CheckinConfig.CheckinYearDic[curTime.Year][SelectMonth-1].Days[SelectDay - 1].Vip.ID;
        IconVip.mainTexture = ResManager.GetResouse<Texture2D>(Config.ConfigObj.ShopConfig.getIcon((int)id));
        SetIcon(IconVip, (int)id);
        EveryDayVipRewardListener.onClick = (GameObject go) => { EquipInfoTips.instance.Show((int)id); };
        VipName.text = Config.ConfigObj.CheckinConfig.CheckinYearDic[curTime.Year][SelectMonth-1].Days[SelectDay - 1].Vip.Value.ToString();

        // Each chest has three states: claimed, claimable once CurDays reaches the threshold, or a
        // progress text naming the month and the threshold.
        if (!curInfo.Day7Award)
        {
            if (CurDays.Count >= 7)
            {
                Label7.text = LanguageManager.GetLanguage(4852);
                Back7.spriteName = "huiyuanbx_1";
                Label7.color = GreenColor;
            }
            else
            {
                Label7.text = LanguageManager.GetLanguage(4853, SelectMonth, 7);
                Back7.spriteName = "huiyuanbx_2";
                Label7.color = NormalColor;
            }
        }
        else
        {
            Label7.text = LanguageManager.GetLanguage(4857);
            Back7.spriteName = "huiyuanbx_2";
            Label7.color = NormalColor;
        }
        if (!curInfo.Day14Award)
        {
            if (CurDays.Count >= 14)
            {
                Label14.text = LanguageManager.GetLanguage(4852);
                Back14.spriteName = "huiyuanbx_1";
                Label14.color = GreenColor;
            }
            else
            {
                Label14.text = LanguageManager.GetLanguage(4853, SelectMonth, 14);
                Back14.spriteName = "huiyuanbx_2";
                Label14.color = NormalColor;
            }
        }
        else
        {
            Label14.text = LanguageManager.GetLanguage(4857);
            Back14.spriteName = "huiyuanbx_2";
            Label14.color = NormalColor;
        }
        if (!curInfo.Day28Award)
        {
            if (CurDays.Count >= 28)
            {
                Label28.text = LanguageManager.GetLanguage(4852);
                Back28.spriteName = "huiyuanbx_1";
                Label28.color = GreenColor;
            }
            else
            {
                Label28.text = LanguageManager.GetLanguage(4853, SelectMonth, 28);
                Back28.spriteName = "huiyuanbx_2";
                Label28.color = NormalColor;
            }
        }
        else
        {
            Label28.text = LanguageManager.GetLanguage(4857);
            Back28.spriteName = "huiyuanbx_2";
            Label28.color = NormalColor;
        }
        
    }
    private void RefereshButton()
    {

    }
    /// <summary>
    /// Card-type items are drawn at 96 pixels with a small offset; all others are drawn at 50
    /// pixels, centred.
    /// </summary>
    private void SetIcon(UITexture icon, int id)
    {
        icon.mainTexture = ResManager.GetResouse<Texture2D>(Config.ConfigObj.ShopConfig.getIcon(id));
        if (Config.ConfigObj.ShopConfig.getEquip(id).EquipType == (int)EquipType.Card)
        {
            icon.height = icon.width = 96;
            icon.transform.localPosition = new Vector3(-0.3f, 9.1f, 0);
        }
        else
        {
            icon.height = icon.width = 50;
            icon.transform.localPosition = Vector3.zero;
        }
    }
    /// <summary>
    /// Takes a pooled cell when one exists, otherwise clones the template; the result is always
    /// active.
    /// </summary>
    private SigninBoxItem getItem()
    {
        SigninBoxItem temp = null;
        if (OnHideList.Count == 0)
        {
            temp = (UnityEngine.GameObject.Instantiate(Item.gameObject) as GameObject).GetComponent<SigninBoxItem>();
            temp.gameObject.transform.parent = Item.transform.parent;
            // Scale is reset to one after reparenting the clone under the template's parent.
            temp.gameObject.transform.localScale = Vector3.one;
        }
        else
        {
            temp = OnHideList[0];
            OnHideList.RemoveAt(0);
        }
        temp.gameObject.SetActive(true);
        return temp;
    }
    public void NextMonth(GameObject go)
    {
        // Stops at the current month, so the calendar never shows future months.
        if (SelectMonth < curTime.Month)
        {
            SelectMonth++;
            SigninPopUIPanel.Requst();
        }
    }
    public void PreMonth(GameObject go)
    {
        // Only steps back from the current month or later, so the earliest reachable month is the
        // one before the current month. In January SelectMonth would drop to 0, so it is set back
        // to 1 and no request is sent.
        if (SelectMonth >= curTime.Month)
        {
            SelectMonth--;
            if (SelectMonth > 0)
                SigninPopUIPanel.Requst();
            else
                SelectMonth = 1;
        }
    }

    public void Reward7Click(GameObject go)
    {
        string tips = null;
        bool iscanClick = true;
        // The count check runs second, so when both apply its message replaces the claimed
        // message.
        if (curInfo.Day7Award)
        {
            tips = LanguageManager.GetLanguage(4857);
            iscanClick = false;
        }
        if (CurDays.Count < 7)
        {
            tips = LanguageManager.GetLanguage(4856);
            iscanClick = false;
        }
        List<IDValue> tempId;
        tempId = Config.ConfigObj.CheckinConfig.CheckinYearDic[curTime.Year][SelectMonth-1].Days7;
        // On a successful claim the flag is set locally and the texts are redrawn without a new
        // request.
        SigninTakePop.Show(7,SelectMonth, tempId, iscanClick, tips, () =>
         {
             curInfo.Day7Award = true;
             RefrashText();
         });
    }
    public void Reward14Click(GameObject go)
    {
        string tips = null;
        bool iscanClick = true;
        if (curInfo.Day14Award)
        {
            tips = LanguageManager.GetLanguage(4857);
            iscanClick = false;
        }
        // Same threshold rule as the 7-day chest, with 14 days.
        if (CurDays.Count < 14)
        {
            tips = LanguageManager.GetLanguage(4856);
            iscanClick = false;
        }
        List<IDValue> tempId;
        tempId = Config.ConfigObj.CheckinConfig.CheckinYearDic[curTime.Year][SelectMonth-1].Days14;
        SigninTakePop.Show(14,SelectMonth , tempId, iscanClick, tips, () =>
         {
             curInfo.Day14Award = true;
             RefrashText();
         });

    }
    public void Reward28Click(GameObject go)
    {
        string tips = null;
        bool iscanClick = true;
        if (curInfo.Day28Award)
        {
            tips = LanguageManager.GetLanguage(4857);
            iscanClick = false;
        }
        // Same threshold rule as the 7-day chest, with 28 days.
        if (CurDays.Count < 28)
        {
            tips = LanguageManager.GetLanguage(4856);
            iscanClick = false;
        }
        List<IDValue> tempId;
        tempId = Config.ConfigObj.CheckinConfig.CheckinYearDic[curTime.Year][SelectMonth-1].Days28;
        SigninTakePop.Show(28,SelectMonth , tempId, iscanClick, tips, () =>
         {
             curInfo.Day28Award = true;
             RefrashText();
         });
    }
    /// <summary>
    /// Counts the unsigned days from SelectDay up to yesterday and prices each at
    /// CheckinConfig.Money. In the current month with SelectDay 3, Today 7 and CurDays {4}, days 3,
    /// 5 and 6 count, giving LeakCount 3 and LeakMoney 3 * Money.
    /// </summary>
    public void ResigninClick(GameObject go)
    {
        int LeakMoney = 0;
        int LeakCount = 0;

        if (SelectMonth == CurMonth)
        {
            for (int i = SelectDay; i < Today; i++)
            {
                if (!CurDays.Contains(i))
                {
                    LeakMoney += Config.ConfigObj.CheckinConfig.Money;
                    ++LeakCount;
                }
            }
        }
        else
        {
            // For an earlier month, the count covers SelectDay to month end plus the current
            // month's missed days before today.
            for (int i = SelectDay; i <= TotalDays; i++)
            {
                if (!CurDays.Contains(i))
                {
                    LeakMoney += Config.ConfigObj.CheckinConfig.Money;
                    ++LeakCount;
                }
            }
            for (int i = 1; i < Today; i++)
            {
                if (!CurMonthDays.Contains(i))
                {
                    LeakMoney += Config.ConfigObj.CheckinConfig.Money;
                    ++LeakCount;
                }
            }
        }

        // Confirming the dialog sends the batch makeup request through FillSigninClick.
        MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(1872, LeakMoney, LeakCount), () => { FillSigninClick(null); }, null, false, LanguageManager.GetLanguage(1873), false, false);
        MessageBoxUIPanel.instance.SetMoney(Config.ConfigObj.CheckinConfig.MoneyType, LeakMoney);
    }
    public void SigninClick(GameObject go)
    {
        // Bound only when the selected day is today in the current month; the request sends
        // SelectTime's month and day.
        NetworkUpdater.instance.AddSignin((usercmd.RetAddSignin sign, usercmd.RetErrorMsg err) =>
        {
            // The instance check skips UI work if the panel was destroyed before the reply came
            // back.
            if (err == null && sign != null && instance != null)
            {

                // The day is marked locally so its cell redraws at once, before Requst refreshes
                // the counts from the server.
                CurDays.Add(SelectDay);
                OnShowList[SelectDay - 1].SetInfo(SelectDay);
                if (sign.Objs.Count > 0)
                {
                    // Only the first returned reward is shown.
                    RewardPop.Show(sign.Objs[0].Id, sign.Objs[0].Num);
                }
                Requst();

                if (RightButtonPanel.instance != null)
                {
                    // Lets the side button panel update its reminder after a sign-in.
                    RightButtonPanel.instance.CheckRed();
                }
            }
        }, SelectTime.Month, SelectTime.Day);
    }
    public void FillSigninClick(GameObject go)
    {
        NetworkUpdater.instance.AddSignins((usercmd.RetAddSignins sign, usercmd.RetErrorMsg err) =>
        {
            if (err == null && sign != null && instance != null)
            {
                // All rewards from a batch makeup are gathered into one popup.
                List<KeyValuePair<uint, uint>> rewards = new List<KeyValuePair<uint, uint>>();
                foreach (var reward in sign.Objs)
                {
                    rewards.Add(new KeyValuePair<uint, uint>(reward.Id, reward.Num));
                }
                OnShowList[SelectDay - 1].SetInfo(SelectDay);
                RewardPop.Show(rewards);
                Requst();
            }
        }, SelectTime.Month, SelectTime.Day);
    }

    /// <summary>
    /// Stores the server's month info into the static state that Init and RefrashText read.
    /// </summary>
    public static void HandelInfo(usercmd.SigninInfo info)
    {
        curInfo = info;

        LeakNum = info.LeakNum;
        SigninNum = info.SigninNum;

        CurDays.Clear();
        // Each entry flags one day: index i is day i + 1, and a positive value means signed, so
        // [1, 0, 2] gives CurDays {1, 3}.
        for (int i = 0; i < info.CurDays.Count; i++)
        {
            if (info.CurDays[i] > 0)
                CurDays.Add(i + 1);
        }
        CurMonth = curTime.Month;
        if (SelectMonth == CurMonth)
        {
            CurMonthDays = new List<int>(CurDays);
        }
        Today = curTime.Day;

        if (info.FirstTime > 0)
        {
            // FirstTime is taken as Unix seconds, counted from a base of 1970-01-01 08:00, which
            // is the epoch shifted to UTC+8.
            FirstCheckTime = new DateTime(1970, 1, 1, 8, 0, 0);
            FirstCheckTime = FirstCheckTime.AddSeconds(info.FirstTime);
        }
        else
        {
            // With no first check-in time, the current date is used instead.
            FirstCheckTime = curTime;
        }
    }
}
