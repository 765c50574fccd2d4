/*
 * One slot in the chest list shows a chest's icon, name, cost and currency from shop config, and
 * drives its look from the server slot record: locked, counting down or ready. SetInfo stores the
 * record and calls Refresh. While a state-1 slot has a cooldown, Update recomputes the remaining
 * seconds each frame from a finish time fixed in Refresh. When that time runs out, the slot
 * switches to the ready look and fires a static event that refreshes every live slot. Team chests
 * with no cooldown also ask the server for a teammate whose chest is opening.
 */
using UnityEngine;

public class ChestsUIItem : MonoBehaviour
{
    #region 变量
    UITexture Icon;
    UISprite State;
    GameObject IsNullObj;
    GameObject CountDownObj;
    UILabel Cost;
    UILabel LeftTime;
    GameObject LockStateObj;
    UILabel LockLabel;
    UILabel UnLockTime;
    GameObject OpenStateObj;
    GameObject Root;
    UISprite Money;
    GameObject IsTeam;
    UnityEngine.Animator mAnimator;
    UIButtonColor mButtonColor;
    UILabel Name;
    GameObject TipsObj;
    UILabel TipsLable;
    GameObject TiemObj;

    private UIReference r;
    public usercmd.RetNewBoxList.BoxSlot Info;
    System.DateTime finishTime;

    string DefultColor = "[677D55]{0}[-]";
    string GreenColor = "[008081]{0}[-]";

    double lefttime;

    /// <summary>
    /// A static multicast shared by all slots: each adds its Refresh in Awake and removes it in
    /// OnDestroy. One slot's countdown ending therefore refreshes all of them, letting locked slots
    /// re-pick the text that depends on whether any cooldown is running.
    /// </summary>
    static System.Action RefreshAction;

    /// <summary>
    /// True only while a state-1 slot still has cooldown; Update does nothing otherwise.
    /// </summary>
    bool havecd = false;
    #endregion 变量
    private void Awake()
    {
        if (r == null)
        {
            r = GetComponent<UIReference>();

            Icon = r.Get<UITexture>(0);
            State = r.Get<UISprite>(1);
            CountDownObj = r.ObjectList[2];
            Cost = r.Get<UILabel>(3);
            LeftTime = r.Get<UILabel>(4);
            LeftTime.color = Color.white;
            IsNullObj = r.ObjectList[5];
            NGUITools.AddMissingComponent<MyUIButtonListener>(IsNullObj).onClick = ChestsNullClick;
            LockStateObj = r.ObjectList[6];
            UnLockTime = r.Get<UILabel>(7);
            LockLabel = r.Get<UILabel>(8);
            OpenStateObj = r.ObjectList[9];
            Root = r.ObjectList[10];
            NGUITools.AddMissingComponent<MyUIButtonListener>(Root).onClick = ChestsItemClick;
            mButtonColor = Root.GetComponent<UIButtonColor>();
            // Subscribed once, under the r null check.
            RefreshAction += Refresh;
            Money = r.Get<UISprite>(11);
            IsTeam = r.ObjectList[12];
            mAnimator = r.Get<UnityEngine.Animator>(14);
            Name = r.Get<UILabel>(15);
            TipsObj = r.ObjectList[16];
            TiemObj = r.ObjectList[17];
            LanguageManager.FilterUILable(transform);
            TipsLable = r.ObjectList[18].GetComponent<UILabel>();
            ShopLevel = r.ObjectList[19].GetComponent<UILabel>();
        }
    }
    void Update()
    {
        if (Info != null && Info.State == 1 && havecd)
        {
            // Remaining time comes from the wall clock, not frame deltas: a Cd of 90 set in
            // Refresh shows 90 seconds counting down to 0.
            lefttime = (finishTime - System.DateTime.Now).TotalSeconds;
            if (lefttime > 0)
            {
                CountDownObj.SetActive(true);
                TipsObj.SetActive(true);
                TipsLable.text = LanguageManager.GetLanguage(7948);
                TiemObj.SetActive(true);
                OpenStateObj.SetActive(false);
                LeftTime.text = string.Format(DefultColor, QQMath.GetTwoTime((int)lefttime));
            }
            else
            {
                // Zeroing Cd on the shared record matters: the locked-slot loop in Refresh tests
                // Cd > 0, and this slot's next Refresh derives havecd from it.
                Info.Cd = 0;
                havecd = false;
                CountDownObj.SetActive(false);
                TipsObj.SetActive(false);
                TiemObj.SetActive(false);
                OpenStateObj.SetActive(true);
                State.spriteName = "mfwbaoxiang_2";
                SoundManager.instance.PlayEvent("UIS_Invite", true, 1f);
                // This slot's own Refresh is in the event too, so it re-renders with Cd 0 and, for
                // a team chest, starts RefreshTeam.
                if (RefreshAction != null)
                {
                    RefreshAction();
                }
            }
        }
    }

    void OnDestroy()
    {
        RefreshAction -= Refresh;
    }

    public void SetInfo(usercmd.RetNewBoxList.BoxSlot Info)
    {
        if (Info == null)
        {
            return;
        }
        this.Info = Info;
        Refresh();
    }

    void RefreshTeam()
    {
        TipsObj.SetActive(false);
        // The reply may arrive after the slot's object is destroyed, which the TipsObj null check
        // covers. Each teammate in state 2 overwrites the tip, so the last one found is shown.
        NetworkUpdater.instance.HttpReqTeamBoxInfo((usercmd.RetTeamBoxInfo recv, usercmd.RetErrorMsg errr) =>
        {
            if (recv != null)
            {
                foreach (usercmd.RetTeamBoxInfo.TBoxUser teamUser in recv.TUsers)
                {
                    if (teamUser.BState == 2)
                    {
                        if (TipsObj == null) return;
                        TipsObj.SetActive(true);
                        TipsLable.text = LanguageManager.GetLanguage(4973, string.Format(GreenColor, teamUser.Account));
                    }
                }
            }
        }, Info.Index);
    }

    UILabel ShopLevel;
    void Refresh()
    {
        if (Info == null)
        {
            return;
        }

        // Skipped until Awake has fetched the widgets.
        if (Icon == null) return;

        Config.ConfigObj.ShopConfig cg = Config.ConfigObj.ShopConfig.getEquip((int)Info.Id);
        Name.text = LanguageManager.GetLanguage(cg.Name);
        ShopLevel.text = LanguageManager.GetLanguage(4968, UINetData.Instance.ShopLevel);

        Icon.mainTexture = ResManager.GetResouse<Texture2D>(cg.Icon);

        // Per-icon sizes; any other icon name keeps the current size.
        switch (cg.Icon)
        {
            case "chests_1": Icon.height = 235;
                Icon.width = 235; break;
            case "chests_2": Icon.height = 240;
                Icon.width = 240; break;
            case "chests_3": Icon.height = 245;
                Icon.width = 245; break;
            case "chests_4": Icon.height = 240;
                Icon.width = 240; break;
            case "chests_5": Icon.height = 245;
                Icon.width = 245; break;
        }

        Cost.text = cg.Money.ToString();

        IsTeam.SetActive(Info.Type == 2);
        // Currency types other than 1, 2 and 7 keep the previous sprite.
        switch (cg.MoneyType)
        {
            case 1:
                Money.spriteName = "caidou";
                break;
            case 2:
                Money.spriteName = "bbtang";
                break;
            case 7:
                Money.spriteName = "mogu";
                break;
        }

        switch (Info.State)
        {
            case 0://锁
                LockStateObj.SetActive(true);
                CountDownObj.SetActive(false);
                OpenStateObj.SetActive(false);
                TipsObj.SetActive(false);
                TiemObj.SetActive(false);
                // b becomes true when any slot in the player's list is counting down, choosing
                // between the two lock texts.
                bool b = false;
                foreach (usercmd.RetNewBoxList.BoxSlot slot in UINetData.Instance.ChestsInfoList)
                {
                    if (slot.State == 1 && slot.Cd > 0)
                    {
                        b = true;
                        break;
                    }
                }
                LeftTime.overflowMethod = UILabel.Overflow.ShrinkContent;
                LeftTime.width = 250;
                LockLabel.text = LanguageManager.GetLanguage(b ? 4639 : 4638);
                UnLockTime.text = QQMath.GetOneTime(cg.UseTime);
                State.spriteName = "mfwbaoxiang_1";
                mButtonColor.pressed = new Color32(199, 255, 150, 255);
                break;
            case 1://开箱中、已开箱
                // In state 1, a Cd of 0 means the chest is ready; a non-zero Cd starts the
                // countdown.
                havecd = Info.Cd != 0;
                if (havecd)
                {
                    LeftTime.overflowMethod = UILabel.Overflow.ResizeFreely;
                }
                else
                {
                    LeftTime.overflowMethod = UILabel.Overflow.ShrinkContent;
                    LeftTime.width = 250;
                }
                // finishTime is set even when Cd is 0; Update ignores it then because havecd is
                // false.
                finishTime = System.DateTime.Now.AddSeconds(Info.Cd);
                LockStateObj.SetActive(false);
                TiemObj.SetActive(havecd);
                CountDownObj.SetActive(havecd);
                OpenStateObj.SetActive(!havecd);
                State.spriteName = havecd ? "mfwbaoxiang_1" : "mfwbaoxiang_2";
                if (havecd)
                {
                    mButtonColor.pressed = new Color32(199, 255, 150, 255);
                }
                else
                {
                    mButtonColor.pressed = new Color32(255, 229, 55, 255);
                }
                break;
            default:
                break;
        }
        // Only team chests without a running countdown ask the server for teammate state.
        if (Info.Type == 2 && !havecd)
        {
            RefreshTeam();
        }
    }

    public void ShowHide(bool isshow)
    {
        Root.SetActive(isshow);
        IsNullObj.SetActive(!isshow);
        if (!isshow)
        {
            // Dropping the record makes Update, Refresh and clicks all stop acting on this slot.
            Info = null;
        }
        TipsObj.SetActive(false);
    }

    public void ShowTips(string text)
    {
        TipsObj.SetActive(true);
        TipsLable.text = text;
    }

    private void ChestsItemClick(GameObject obj)
    {
        if (Info == null) return;
        ChestsResultPanel.Show(Info);

        if (ShopBoxUIPage.Instance != null)
        {
            // obj is the clicked Root, so its transform is passed as the target.
            ShopBoxUIPage.Instance.SetChestsTarget((int)Info.Id, obj.transform);
        }
    }

    private void ChestsNullClick(GameObject obj)
    {
        PopMessageUIItem.Show(4782);
    }
}
