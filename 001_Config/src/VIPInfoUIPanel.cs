/*
 * Shows the player's paid membership. For a non-member it hosts a separate display panel; for a
 * member it fills in name, level, experience bar, expiry date, card perks and a reward chest with
 * a live countdown. Show requests the membership record over HTTP, keeps it in the static Info,
 * creates the panel under the given parent and opens it, while RefreshUI reuses the record cached
 * in UINetData. Open and RefreshData both end in RefreshShow, which picks one of the two roots.
 * RefreshPanel then writes the labels and restarts the chest countdown that Update runs every
 * frame, and claiming the chest refetches the record so the new cooldown is loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using usercmd;
using Config.ConfigObj;
using static Config.ConfigObj.VIPConfig;

/// <summary>
/// VIP信息
/// </summary>
public class VIPInfoUIPanel : BaseUIPopPanel
{
    /// <summary>
    /// Assigned in Awake and again in Init; ToClose and RefreshUI treat null as no panel.
    /// </summary>
    public static VIPInfoUIPanel Instance { get; private set; }
    private GameObject IsVipObj;
    private PlayerNameItem NameItem;
    private UILabel ChestsCD;
    private UISlider VIPExp;
    private UILabel ExpLabel;
    private GameObject NotVIP;
    private UILabel BtnLabel;

    private UISprite CardPoint1;
    private UISprite CardPoint2;
    private UICenterOnChild mCenterOnChild;
    private GameObject Card1;
    private GameObject Card2;
    private UILabel LevelLabel;
    private UILabel VipValidity;
    private UILabel YearVipValidity;
    private UISprite VipIcon;
    private GameObject PrivilegeRoot;
    private UILabel PrivilegeItem;
    private UILabel PrivilegeItem1;
    private TweenAlpha PrivilegeTweenAlpha;
    private UIScrollView CardScrollView;
    private GameObject InfoRootObj;
    private GameObject DisPlayObj;
    private UILabel EndTime;

    private UISprite BoxSprite;
    private UITexture ChestsIcon;


    private VIPDisplayUIPanel mVIPDisplayUIPanel;
    /// <summary>
    /// Static, so it outlives the panel object and is shared by Show, RefreshUI, RefreshData and
    /// the per-frame countdown; null until the first reply with a record.
    /// </summary>
    static VipInfo Info = null;
    private uint maxLevel;
    private uint curLevel;
    /// <summary>
    /// Seconds left before the chest can be claimed, loaded from Info.VipBoxCd on each panel
    /// refresh and lowered by Update every frame.
    /// </summary>
    private float chestscd;
    /// <summary>
    /// Creates the panel from its prefab only once; later calls keep the existing instance even if
    /// a different parent is passed.
    /// </summary>
    public static void Init(Transform parent)
    {
        if (Instance == null)
        {
            GameObject obj = ResManager.GetGameObj("VIPInfoUIPanel");
            obj.transform.parent = parent;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            Instance = obj.AddComponent<VIPInfoUIPanel>();
            LanguageManager.FilterUILable(obj.transform);
        }
    }

    public static void Show(Transform parent)
    {
        // The panel is built and opened only after the reply arrives; a null reply, or a parent
        // gone by then, leaves nothing opened.
        NetworkUpdater.instance.HttpReqVipInfo(delegate (RetVipInfo vip, RetErrorMsg err) {
            if (vip == null)
            {
                return;
            }
            if (parent == null)
            {
                return;
            }
            Info = vip.Info;
            Init(parent);
            Instance.Open();
        });
    }

    public static void ToClose()
    {
        if (Instance != null)
        {
            Instance.Close();
        }
    }

    /// <summary>
    /// Uses the record already cached in UINetData instead of a new request, and does nothing while
    /// the panel is hidden or not yet created.
    /// </summary>
    public static void RefreshUI()
    {
        if (Instance != null && Instance.gameObject.activeInHierarchy)
        {
            Info = UINetData.Instance.RoleVipInfo;
            Instance.RefreshShow();
        }
    }
    public override void Awake()
    {
        base.Awake();
        Instance = this;
        // Every widget comes from the UIReference list by index, so the prefab's list order must
        // match these indices; index 23 is the card centering component.
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            InfoRootObj = r.ObjectList[0];
            IsVipObj = r.ObjectList[1];
            NameItem = r.ObjectList[2].AddComponent<PlayerNameItem>();
            ChestsCD = r.Get<UILabel>(3);
            VIPExp = r.Get<UISlider>(4);
            ExpLabel = r.Get<UILabel>(5);
            r.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = ChestsClick;
            NotVIP = r.ObjectList[7];
            r.ObjectList[8].AddComponent<MyUIButtonListener>().onClick = BuyVIPClick;
            BtnLabel = r.Get<UILabel>(9);
            CardPoint1 = r.Get<UISprite>(10);
            CardPoint2 = r.Get<UISprite>(11);
            mCenterOnChild = r.Get<UICenterOnChild>(23);
            CardScrollView = r.Get<UIScrollView>(12);
            Card1 = r.ObjectList[13];
            Card2 = r.ObjectList[14];
            // Runs OnCenter whenever the card scroll view settles on a card, which updates the two
            // page dots.
            mCenterOnChild.onCenter = OnCenter;
            r.ObjectList[15].AddComponent<MyUIButtonListener>().onClick = LastClick;
            r.ObjectList[16].AddComponent<MyUIButtonListener>().onClick = NextClick;
            LevelLabel = r.Get<UILabel>(17);
            VipValidity = r.Get<UILabel>(18);
            YearVipValidity = r.Get<UILabel>(19);
            VipIcon = r.Get<UISprite>(20);
            PrivilegeRoot = r.ObjectList[21];
            PrivilegeTweenAlpha = r.ObjectList[21].GetComponent<TweenAlpha>();

            PrivilegeItem = r.Get<UILabel>(22);
            PrivilegeRoot.GetComponent<UIGrid>().Reposition();
            EndTime = r.ObjectList[24].GetComponent<UILabel>();
            // AddMissingComponent reuses a listener already on this object instead of adding a
            // second one.
            NGUITools.AddMissingComponent<MyUIButtonListener>(r.ObjectList[25]).onClick = (GameObject go) =>
            {
                HowTipsItem.Show(LanguageManager.GetLanguage(7964), LanguageManager.GetLanguage(7965));
            };
            DisPlayObj = r.ObjectList[26];
            BoxSprite = r.ObjectList[27].GetComponent<UISprite>();
            ChestsIcon = r.ObjectList[28].GetComponent<UITexture>();
            ChestsIcon.mainTexture = ResManager.GetResouse<Texture2D>("chests_3");
            PrivilegeItem1 = r.ObjectList[29].GetComponent<UILabel>();
        }
    }

    public override void Update()
    {
        base.Update();
        // Counts down only once a record has arrived; when the counter has run out, the label
        // shows the ready text and the box sprite switches from huiyuanbx_2 to huiyuanbx_1.
        if (Info != null)
        {
            if (chestscd > 0)
            {
                chestscd -= Time.deltaTime;
                // The remaining time is truncated to whole seconds before formatting, so 2.7
                // seconds left is shown as 2.
                ChestsCD.text = QQMath.GetLeftTime((int)chestscd);
                BoxSprite.spriteName = "huiyuanbx_2";
            }
            else
            {
                ChestsCD.text = LanguageManager.GetLanguage(4852);
                BoxSprite.spriteName = "huiyuanbx_1";
            }
        }

    }

    public override void Open()
    {
        base.Open();
        RefreshShow();
    }
    /// <summary>
    /// Hides both the member and non-member roots, so the next Open shows only the one RefreshShow
    /// picks.
    /// </summary>
    public override void Close()
    {
        base.Close();
        InfoRootObj.SetActive(false);
        DisPlayObj.SetActive(false);
    }

    void RefreshData()
    {
        // Same request as Show, but it refreshes the open panel; the IsVipObj check drops a reply
        // that arrives when the panel's objects were never set up or are gone.
        NetworkUpdater.instance.HttpReqVipInfo(delegate (RetVipInfo vip, RetErrorMsg err) {
            if (vip == null)
            {
                return;
            }
            if (IsVipObj == null)
            {
                return;
            }
            Info = vip.Info;
            RefreshShow();
        });
    }

    void RefreshShow()
    {
        if (Info == null)
        {
            return;
        }
        // A VipCard of 0 means no card: the display panel is created under DisPlayObj the first
        // time it is needed and reopened on later refreshes, instead of the member root being
        // filled in.
        if (Info.VipCard == 0)
        {
            InfoRootObj.SetActive(false);
            DisPlayObj.SetActive(true);
            if (mVIPDisplayUIPanel == null)
                mVIPDisplayUIPanel = VIPDisplayUIPanel.Init(DisPlayObj.transform);
            mVIPDisplayUIPanel.Open();
        }
        else
        {
            InfoRootObj.SetActive(true);
            DisPlayObj.SetActive(false);
            RefreshPanel();
        }
    }

    void RefreshPanel()
    {
        // The level is kept between 1 and the configured maximum, so a reported level of 0 becomes
        // 1 and one above the maximum becomes the maximum.
        maxLevel = (uint)VIPConfig.GetVIPMaxLevel();
        curLevel = (uint)Mathf.Clamp(Info.VipLevel, 1, maxLevel);

        // Dragging between the two card pages is switched off; the card shown is chosen by VipCard
        // below.
        CardScrollView.enabled = false;

        // Both validity labels are blanked first because each card case fills in only its own
        // label.
        YearVipValidity.text = string.Empty;
        VipValidity.text = string.Empty;
        if (Info.VipCard == 0)
        {
            IsVipObj.SetActive(false);
            NotVIP.SetActive(true);

            VipValidity.text = string.Empty;
            YearVipValidity.text = string.Empty;
        }
        else
        {
            IsVipObj.SetActive(true);
            NotVIP.SetActive(false);
            VIPLevelConfig level = VIPConfig.GetVIPLevel(Info.VipLevel);

            NameItem.SetInfo(Info.VipCard, Info.VipLevel, Info.Account, Info.Icon,Info.PassIcon);
            // The bar fills as experience over the level's maxexp, so 30 of 120 sets it to 0.25
            // and the label reads 30/120.
            VIPExp.value = Info.VipExp * 1f / level.maxexp;
            ExpLabel.text = Info.VipExp + "/" + level.maxexp;
            // VipTime is added as seconds to the current server time, so 86400 gives the date one
            // day ahead, shown as year/month/day.
            DateTime dt = UINetData.SeverTime.AddSeconds(Info.VipTime);
            EndTime.text = dt.ToString("yyyy/MM/dd");
            VIPCardConfig card = VIPConfig.GetVIPCard((int)Info.VipCard);
            PrivilegeItem.text = LanguageManager.GetLanguage(7978, card.sign);
            // Cards above 1 get perk text 8029; card 1 gets 7975.
            PrivilegeItem1.text = LanguageManager.GetLanguage(Info.VipCard > 1 ? 8029 : 7975);

            // Card 1 shows the first card page and writes VipId into VipValidity; card 2 shows the
            // second page and uses YearVipValidity; any other value leaves the icon and pages as
            // they were.
            switch (Info.VipCard)
            {
                case 1:
                    VipIcon.spriteName = "kayue_1";
                    if (Info.VipId > 0)
                    {
                        VipValidity.text = LanguageManager.GetLanguage(7997) + Info.VipId + "";
                    }
                    Card1.SetActive(true);
                    Card2.SetActive(false);
                    break;
                case 2:
                    VipIcon.spriteName = "kanian_2";
                    if (Info.VipId > 0)
                    {
                        YearVipValidity.text = LanguageManager.GetLanguage(7997) + Info.VipId + "";
                    }
                    Card1.SetActive(false);
                    Card2.SetActive(true);
                    break;
            }
        }
        // The button reads 4835 for non-members and 4834 for members, and the chest countdown
        // restarts from the server's VipBoxCd on every refresh.
        BtnLabel.text = LanguageManager.GetLanguage(Info.VipCard == 0 ? 4835 : 4834);
        chestscd = Info.VipBoxCd;
    }

    void RefreshPrivilege(uint level)
    {
    }

    /// <summary>
    /// The dot sprites swap so the page centred on is marked fy1; any object other than Card1 is
    /// treated as the second page.
    /// </summary>
    void OnCenter(GameObject obj)
    {
        if (obj == Card1)
        {
            CardPoint1.spriteName = "fy1";
            CardPoint2.spriteName = "fy2";
        }
        else
        {
            CardPoint1.spriteName = "fy2";
            CardPoint2.spriteName = "fy1";
        }
    }

    void ChestsClick(GameObject obj)
    {
        // While the countdown is running, a click only shows the time still left and sends no
        // request.
        if (Info == null || chestscd > 0)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage(7911, QQMath.GetLeftTime((int)chestscd)));
            return;
        }
        NetworkUpdater.instance.HttpRecvVipBox(delegate (usercmd.RetRecvVipBox rec, RetErrorMsg err) {
            if (rec == null)
            {
                return;
            }
            // Received items become id and count pairs for the reward popup, and an open shop
            // panel is told its state changed.
            if (rec.Objs != null&&rec.Objs.Count>0)
            {
                List<KeyValuePair<uint, uint>> list = new List<KeyValuePair<uint, uint>>();
                foreach (ObjNode obj in rec.Objs)
                {
                    list.Add(new KeyValuePair<uint, uint>(obj.Id, obj.Num));
                }
                RewardPop.Show(list);
                if (ShopUIPanel.instance != null)
                {
                    ShopUIPanel.instance.StateChanged();
                }
            }
                // The record is always refetched after a reply, even when no items came back, so
                // the new chest cooldown replaces the old one.
                RefreshData();
        });
    }
    void LastClick(GameObject obj)
    {
        // Stepping below 1 is undone, keeping the value within 1 to maxLevel.
        curLevel--;
        if (curLevel < 1)
        {
            curLevel = 1;
            return;
        }
    }
    void NextClick(GameObject obj)
    {

        curLevel++;
        // Stepping past maxLevel is undone the same way.
        if (curLevel > maxLevel)
        {
            curLevel = maxLevel;
            return;
        }
    }

    void BuyVIPClick(GameObject obj)
    {
        RechargeUIPanel.Show(2);
    }
}
