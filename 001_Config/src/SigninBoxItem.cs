/*
 * Renders one day cell of the check-in calendar and handles its selection. All calendar context
 * lives in statics on SigninPopUIPanel: current time, selected month, signed days, first check
 * time and selection. SetInfo uses them to mark today, signed, make-up or greyed, and reward-icon
 * states. OnClick moves the shared selection here and re-renders the previously selected cell and
 * this one.
 */
using UnityEngine;
using System;
using Config.ConfigObj;

/// <summary>
/// 签到日历中的单个日期格子
/// </summary>
public class SigninBoxItem : MonoBehaviour
{
    public UILabel NumLabel;

    /// <summary>
    /// 已签到标记
    /// </summary>
    public GameObject SignGO;

    public UISprite SignSprite;

    /// <summary>
    /// 今日标记
    /// </summary>
    public GameObject TodayGO;

    public UISprite BackSprite;

    /// <summary>
    /// 补签标记
    /// </summary>
    public UITexture BuTexture;

    public GameObject BuLable;

    /// <summary>
    /// 奖励货币图标
    /// </summary>
    public UITexture Money;

    public bool CanCheck;

    public bool isSelect;

    private int day;

    private bool today;

    private bool canbu;

    private DateTime theTime;

    /// <summary>
    /// The number, signed mark and today mark stay hidden until SetInfo runs; the click listener is
    /// on the background object.
    /// </summary>
    public void Awake()
    {
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            NumLabel = r.Get<UILabel>(0);
            SignGO = r.ObjectList[1];
            SignSprite = SignGO.GetComponent<UISprite>();
            TodayGO = r.ObjectList[2];
            BackSprite = r.ObjectList[3].GetComponent<UISprite>();
            r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = OnClick;
            NumLabel.enabled = false;
            SignGO.SetActive(false);
            TodayGO.SetActive(false);
            BuTexture = r.ObjectList[4].GetComponent<UITexture>();
            BuLable = r.ObjectList[5];
            Money = r.ObjectList[6].GetComponent<UITexture>();
        }
    }

    public void SetInfo(int day)
    {
        this.day = day;
        NumLabel.enabled = true;
        NumLabel.text = day.ToString();

        // Today needs the day and the month to match; the year is not compared.
        today = SigninPopUIPanel.Today == day && SigninPopUIPanel.SelectMonth == SigninPopUIPanel.curTime.Month;
        TodayGO.SetActive(today);

        // The date always uses curTime's year, so SelectMonth and day must form a valid date
        // there, or DateTime throws.
        theTime = new DateTime(SigninPopUIPanel.curTime.Year, SigninPopUIPanel.SelectMonth, day);
        // With curTime on the 15th and a cell on the 10th of the same month, pastDays is 5; future
        // days are negative.
        int pastDays = (SigninPopUIPanel.curTime - theTime).Days;
        canbu = pastDays <= 30;

        BuTexture.gameObject.SetActive(false);
        BuLable.SetActive(false);
        BackSprite.color = Color.white;
        CanCheck = false;
        Money.enabled = false;

        // The reward is indexed by year, month (SelectMonth - 1) and day (day - 1), and every
        // level must exist.
        int rewardId = CheckinConfig.CheckinYearDic[SigninPopUIPanel.curTime.Year][SigninPopUIPanel.SelectMonth - 1].Days[day - 1].Normal.ID;
        ShopConfig reward = ShopConfig.getEquip(rewardId);

        if (SigninPopUIPanel.CurDays.Contains(day))
        {
            SignGO.SetActive(true);
        }
        else
        {
            bool showMoney = true;
            SignGO.SetActive(false);
            // A past unsigned day can be made up only within 30 days and not before
            // FirstCheckTime; otherwise it is greyed and gets no reward icon. Today is checkable;
            // future days are not.
            if (pastDays > 0)
            {
                if (canbu && (theTime - SigninPopUIPanel.FirstCheckTime).Days >= 0)
                {
                    BuTexture.gameObject.SetActive(true);
                    BuLable.SetActive(true);
                    CanCheck = true;
                }
                else
                {
                    BackSprite.color = new Color(0.882f, 0.882f, 0.882f, 1f);
                    showMoney = false;
                }
            }
            else if (pastDays == 0)
            {
                CanCheck = true;
            }

            // The currency icon is shown only for rewards whose Id is 1002 or 1010.
            if (showMoney && (reward.Id == 1002 || reward.Id == 1010))
            {
                Money.enabled = true;
                Money.mainTexture = ResManager.GetResouse<Texture2D>(reward.Icon);
            }
        }

        isSelect = SigninPopUIPanel.SelectTime == theTime;
        BackSprite.spriteName = isSelect ? "xuanze_2" : "ltkd_1";
    }

    /// <summary>
    /// SelectDay is saved before it is overwritten so the old cell can be re-rendered without its
    /// highlight; OnShowList is indexed by day - 1.
    /// </summary>
    public void OnClick(GameObject go)
    {
        SigninPopUIPanel.SelectTime = new DateTime(SigninPopUIPanel.curTime.Year, SigninPopUIPanel.SelectMonth, day);
        int lastDay = SigninPopUIPanel.SelectDay;
        SigninPopUIPanel.SelectDay = day;
        SigninPopUIPanel.instance.OnShowList[lastDay - 1].SetInfo(lastDay);
        SetInfo(day);
        SigninPopUIPanel.instance.RefrashText(true);
    }
}
