/*
 * Drives one cell of the shop grid, covering price or compose progress, ownership, locked look,
 * countdowns and click routing. Awake binds every widget from the UIReference object list by fixed
 * index. SetInfo then lays the cell out from a ShopConfig and an ownership state, and SetLock may
 * be applied afterwards to turn it into a locked cell. CheckTime and CheckLimitTime arm two
 * countdown flags, and Update ticks them each frame. When the ownership countdown ends, Update
 * re-renders the cell as unowned; when a limited-time sale ends, it asks ShopUIPanel to refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using usercmd;
using Config.ConfigObj;

public class ShopItem : BaseUIItem
{
    /// <summary>
    /// Source of all widget bindings; its ObjectList order must match the indices read in Awake.
    /// </summary>
    UIReference r;

    public static InvidingPanel SelfPanel;

    /// <summary>
    /// 购买区域
    /// </summary>
    public GameObject BuyGO;

    public UILabel Money;

    public UISprite MoneyType;

    public UILabel Name;

    public UILabel State;

    /// <summary>
    /// 使用中 打勾勾
    /// </summary>
    public GameObject UsedGO;

    public UITexture Icon;

    public GameObject TimeBack;
    /// <summary>
    /// 道具已显示的时间
    /// </summary>
    public UILabel TimeLable;

    /// <summary>
    /// 显示已有的数量
    /// </summary>
    public UILabel CountLable;

    /// <summary>
    /// 显示赠送箭头
    /// </summary>
    public UILabel PresentLable;

    /// <summary>
    /// 显示已有购买箭头
    /// </summary>
    public UISprite PCoinSprite;

    /// <summary>
    /// 显示购买的钱
    /// </summary>
    public UILabel PMoneyLable;

    /// <summary>
    /// 显示限时购买的倒计时
    /// </summary>
    public UILabel LimitLable;

    /// <summary>
    /// 星级框
    /// </summary>
    public UITexture QualitySprite;

    /// <summary>
    /// 星星
    /// </summary>
    public GameObject StarsGO;

    /// <summary>
    /// 合成区域
    /// </summary>
    public GameObject ComposeGO;

    public UISlider ComposeSlider;

    /// <summary>
    /// 途径显示
    /// </summary>
    public UILabel ComposePercent;

    /// <summary>
    /// 钥匙显示
    /// </summary>
    public UILabel KeyName;

    public GameObject xingjiGO;

    public UILabel xingjiLabel;

    private UISprite composeSp;

    private UISprite arrowSp;

    private GameObject newGO;

    private UISprite topSp;

    public List<UISprite> StarList = new List<UISprite>();

    private GameObject JueBanGO;

    private GameObject ColorGO;

    private UISprite DownSprite;

    private UILabel DownLable;

    /// <summary>
    /// Every widget is taken from ObjectList by position, so reordering the prefab's list breaks
    /// the bindings; index 19 supplies both ComposeGO and its UISlider.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        // A click anywhere on the cell goes to Click.
        gameObject.AddComponent<MyUIButtonListener>().onClick += Click;

        r = GetComponent<UIReference>();

        BuyGO = r.ObjectList[0];
        Money = r.ObjectList[2].GetComponent<UILabel>();
        MoneyType = r.ObjectList[1].GetComponent<UISprite>();
        Name = r.ObjectList[4].GetComponent<UILabel>();
        State = r.ObjectList[5].GetComponent<UILabel>();
        UsedGO = r.ObjectList[6];
        Icon = r.ObjectList[3].GetComponent<UITexture>();
        TimeBack = r.ObjectList[8];
        TimeLable = r.ObjectList[7].GetComponent<UILabel>();
        CountLable = r.ObjectList[9].GetComponent<UILabel>();
        PresentLable = r.ObjectList[10].GetComponent<UILabel>();
        PCoinSprite = r.ObjectList[11].GetComponent<UISprite>();
        PMoneyLable = r.ObjectList[12].GetComponent<UILabel>();
        LimitLable = r.ObjectList[13].GetComponent<UILabel>();
        TimeBack.SetActive(true);
        QualitySprite = r.ObjectList[14].GetComponent<UITexture>();
        StarsGO = r.ObjectList[15];
        // Indices 16 to 18 give exactly three stars, which matches the three-step star loop in
        // SetInfo.
        for (int i = 16; i < 19; i++ )
        {
            StarList.Add(r.ObjectList[i].GetComponent<UISprite>());
        }
        ComposeGO = r.ObjectList[19];
        ComposeSlider = r.ObjectList[19].GetComponent<UISlider>();
        ComposePercent = r.ObjectList[20].GetComponent<UILabel>();
        KeyName = r.ObjectList[21].GetComponent<UILabel>();
        xingjiGO = r.ObjectList[22];
        // AddMissingComponent reuses an existing listener, and assigning onClick with = replaces
        // any earlier handler instead of stacking another one.
        NGUITools.AddMissingComponent<MyUIButtonListener>(xingjiGO).onClick = (go) =>
        {
            HowTipsItem.Show(LanguageManager.GetLanguage(4986), LanguageManager.GetLanguage(4987));
        };
        xingjiLabel = r.ObjectList[23].GetComponent<UILabel>();

        composeSp = r.ObjectList[24].GetComponent<UISprite>();
        arrowSp = r.ObjectList[25].GetComponent<UISprite>();
        newGO = r.ObjectList[26];
        topSp = r.ObjectList[27].GetComponent<UISprite>();

        JueBanGO = r.ObjectList[29];
        NGUITools.AddMissingComponent<MyUIButtonListener>(JueBanGO).onClick = (go) =>
        {
            HowTipsItem.Show(LanguageManager.GetLanguage(8010), LanguageManager.GetLanguage(8011));
        };

        ColorGO = r.ObjectList[30];
        NGUITools.AddMissingComponent<MyUIButtonListener>(ColorGO).onClick = (go) =>
        {
            HowTipsItem.Show(LanguageManager.GetLanguage(8081), LanguageManager.GetLanguage(8082));
        };


        DownSprite = r.ObjectList[31].GetComponent<UISprite>();
        DownLable = r.ObjectList[32].GetComponent<UILabel>();
    }

    /// <summary>
    /// Stays null until SetInfo runs; Click and SetLock read it.
    /// </summary>
    public ShopConfig curconfig = null;

    /// <summary>
    /// 当前状态
    /// </summary>
    int curState = 0;

    /// <summary>
    /// 当前类型
    /// </summary>
    int curType = 0;

    public int IconID = 0;

    /// <summary>
    /// Set by SetLock and cleared by SetInfo; it switches Click to the locked handling.
    /// </summary>
    bool isLock = false;

    /// <summary>
    /// In state 0 the price and buy area are shown, states 1 and 2 start the ownership countdown
    /// through CheckTime, and state 2 also shows the in-use tick. Both countdown flags are reset
    /// here so a reused cell does not keep the previous item's timer.
    /// </summary>
    public void SetInfo(ShopConfig sc, int state)
    {
        isLock = false;
        // The colour badge and the JueBan badge are never shown together; a nonzero ColorFollow
        // wins.
        if (sc.ColorFollow != 0)
        {
            ColorGO.SetActive(true);
            JueBanGO.SetActive(false);
        }
        else
        {
            ColorGO.SetActive(false);
            JueBanGO.SetActive(ShopUIPanel.CheckJueBan(sc));
        }

        isshowTime = false;
        isshowLimitTime = false;

        curState = state;
        curType = sc.EquipType;
        curconfig = sc;

        if (curconfig != null)
        {
            if (state == 2)
            {
                UsedGO.SetActive(true);
                topSp.color = new Color(121 / 255f, 1f, 62 / 255f);
                DownSprite.color = new Color(255 / 255f, 230 / 255f, 64 / 255f);
            }
            else
            {
                UsedGO.SetActive(false);
                topSp.color = new Color(206 / 255f, 242 / 255f, 175 / 255f);
                DownSprite.color = new Color(255 / 255f, 230 / 255f, 64 / 255f);
            }

            // The state text shows for any owned item, or for an unowned item whose MoneyType is
            // 0.
            State.enabled = state > 0 || (sc.MoneyType == 0 && state == 0);

            State.transform.localPosition = new Vector3(0, -100, 0);
            State.color = new Color(103 / 255f, 125 / 255f, 85 / 255f);

            TimeBack.SetActive(true);
            TimeLable.enabled = true;
            // This static text is later replaced by a live countdown if CheckTime arms the timer,
            // or hidden if CheckLimitTime starts a sale countdown.
            TimeLable.text = QQMath.getShopTime(curconfig.UseTime);//显示永久的时间
            // topSp appears only when UseTime is nonzero; CheckLimitTime can switch it on again
            // for a running sale.
            if (curconfig.UseTime != 0)
            {
                topSp.gameObject.SetActive(true);
            }
            else
            {
                topSp.gameObject.SetActive(false);
            }

            // The activity banner needs both ActivityDes text and an unowned item.
            DownSprite.gameObject.SetActive(curconfig.ActivityDes.Length > 0 && state == 0);
            if (curconfig.ActivityDes.Length > 0)
            {
                DownLable.text = LanguageManager.GetLanguage(curconfig.ActivityDes);
            }

            // The gift-price widgets start hidden and are re-enabled only in the present branch
            // below.
            PMoneyLable.enabled = false;
            PCoinSprite.enabled = false;


            StarsGO.SetActive(curType == (int)EquipType.TrailBlazerShip);
            KeyName.text = string.Empty;
            // The compose area replaces the buy area when the config has a formula and either a
            // TrailBlazerShip still has a higher level, or a type 2 or 3 item is unowned. For
            // example, Id 123 reads level group 12 at level 3; if EquipLevelDic[12] holds 5
            // entries, 5 > 3 and compose is shown.
            if (curconfig.Formula.Count > 0 && ((curType == (int)EquipType.TrailBlazerShip && ShopConfig.EquipLevelDic[curconfig.Id / 10].Count > curconfig.Id % 10)
                || ((curconfig.EquipType == 2 || curconfig.EquipType == 3) && state == 0)))
            {
                ComposeGO.SetActive(true);
                BuyGO.SetActive(false);
            }
            else
            {
                ComposeGO.SetActive(false);
                // Without compose, the buy area appears only for unowned items whose MoneyType is
                // greater than 0.
                BuyGO.SetActive(state == 0&&sc.MoneyType>0);
            }


            // The new marker needs the unlock sign for this equip type to be 1 and the item's shop
            // level to equal the player's current shop level.
            if (LocalDataManager.GetUnlockSign(curconfig.EquipType) == 1 && curconfig.ShopLevel == UINetData.Instance.ShopLevel)
            {
                newGO.SetActive(true);
            }
            else
            {
                newGO.SetActive(false);
            }

            if (ShopUIPanel.CurPresentPlayer == 0)
            {
                PresentLable.enabled = false;
                switch (state)
                {
                    case 0:
                        Money.enabled = true;
                        MoneyType.enabled = true;

                        Money.text = curconfig.Money.ToString();
                        ShopConfig.GetMoneySpriteName(curconfig.MoneyType, MoneyType);
                        // Items with MoneyType 0 and TrailBlazerShip items show their HowtoGet
                        // text in white instead of the default grey.
                        if (sc.MoneyType == 0 || curType == (int)EquipType.TrailBlazerShip)
                        {
                            State.color = Color.white;
                            State.text = LanguageManager.GetLanguage(curconfig.HowtoGet);
                        }
                        break;
                    case 1:
                        CheckTime();
                        State.text = LanguageManager.GetLanguage("764");
                        break;
                    case 2:
                        State.text = LanguageManager.GetLanguage("763");
                        CheckTime();
                        break;
                }
            }
            else//赠送模式
            {
                // The owned count comes from MyWidgetDic; the gift price shows when the item is
                // unowned or the count is 0.
                int count = CheckCount();
                PresentLable.enabled = true;
                State.enabled = false;
                BuyGO.SetActive(true);
                Money.enabled = false;
                MoneyType.enabled = false;
                if (state == 0 || count == 0)
                {
                    PMoneyLable.enabled = true;
                    PCoinSprite.enabled = true;
                    PMoneyLable.text = curconfig.Money.ToString();
                    PCoinSprite.spriteName = curconfig.MoneyType == 1 ? "caidou" : "bbtang";
                }
            }

            Name.text = LanguageManager.GetLanguage(curconfig.Name);

            // activeInHierarchy also needs every parent to be active, so the compose block runs
            // only while the cell is in an active hierarchy.
            if (ComposeGO.activeInHierarchy)
            {
                // The target is the item itself when it is unowned or a Pet, otherwise the next
                // Id. An owned ship with Id 122 therefore shows progress toward 123.
                int id = state == 0 || curType == (int)EquipType.Pet ? curconfig.Id : curconfig.Id + 1;
                float percent = ShopUIPanel.CheckComposePercent(id);
                ShopConfig numconfig = ShopConfig.getEquip(id);
                ComposeSlider.value = percent;
                // Only the first formula entry is shown: keyList[0] is the material id and
                // valueList[0] the amount needed. Owning 3 of 10 gives "3/10".
                List<int> keyList = new List<int>(numconfig.Formula.Keys);
                List<int> valueList = new List<int>(numconfig.Formula.Values);

                State.enabled = true;
                State.transform.localPosition = new Vector3(0, -130, 0);
                // A ratio of 1 or more turns the text green, swaps to the full progress sprite and
                // shows the arrow; the message differs between unowned and owned.
                if (percent >= 1)
                {
                    State.color = new Color(42 / 255f, 175 / 255f, 1 / 255f);
                    if (state == 0)
                    {
                        State.text = LanguageManager.GetLanguage(4748);
                    }
                    else
                    {
                        State.text = LanguageManager.GetLanguage(4754);
                    }
                    ComposePercent.text = string.Format("{0}/{1}", ShopUIPanel.instance.GetMyWidgetCountByID(keyList[0]), valueList[0]);

                    composeSp.spriteName = "jljingdu_5";
                    arrowSp.spriteName = "jljingdu_6";
                    arrowSp.gameObject.SetActive(true);
                }
                else
                {
                    ComposePercent.text = string.Format("{0}/{1}", ShopUIPanel.instance.GetMyWidgetCountByID(keyList[0]), valueList[0]);
                    composeSp.spriteName = "jljingdu_2";
                    arrowSp.gameObject.SetActive(false);
                }
            }


            // Guns use Icon at 100 px, while other types use IconI at 166 px; only TrailBlazerShip
            // uses the circle shader and stars.
            switch (curType)
            {
                case (int)EquipType.Gun://武器
                    {
                        Icon.width = Icon.height = 100;
                        Icon.mainTexture = ResManager.GetResouse<Texture2D>(curconfig.Icon);
                        Icon.shader = Shader.Find("Unlit/Transparent Colored");
                        break;
                    }
                case (int)EquipType.TrailBlazerShip://先锋
                    {
                        Icon.width = Icon.height = 166;
                        Icon.mainTexture = ResManager.GetResouse<Texture2D>(curconfig.IconI);
                        Icon.shader = Shader.Find("Unlit/Transparent Colored Circle");
                        // Lit stars equal Id % 10 when owned and 0 when unowned; owned Id 122
                        // lights 2 of the 3 stars.
                        int starCount = state == 0 ? 0 : curconfig.Id % 10;
                        for (int i = 0; i < 3; i++)
                        {
                            StarList[i].spriteName = i < starCount ? "xing_2" : "xing_1";
                        }
                        break;
                    }
                default:
                    {
                        Icon.width = Icon.height = 166;
                        Icon.mainTexture = ResManager.GetResouse<Texture2D>(curconfig.IconI);
                        Icon.shader = Shader.Find("Unlit/Transparent Colored");
                        break;
                    }
            }

            // The quality badge shows only for Quality above 0.
            xingjiGO.SetActive(curconfig.Quality > 0);
            ShopConfig.SetQulityInfo(null, xingjiLabel, curconfig.Quality);

            // This runs last because it may override TimeLable, topSp, State and BuyGO, all set
            // above.
            CheckLimitTime();
        }
    }

    /// <summary>
    /// 锁定的道具
    /// </summary>
    public void SetLock()
    {
        if (curconfig != null)
        {
            // An IsVisiable value of 0 swaps the icon for a fixed placeholder texture at 128 px;
            // otherwise the existing icon is greyed.
            if (curconfig.IsVisiable == 0)
            {
                Icon.width = Icon.height = 128;
                Icon.mainTexture = ResManager.GetResouse<Texture2D>("mfwwenhao");
            }
            else
            {
                GameUtils.SetTextureGray(Icon, true);
            }
          
        }

        TimeBack.SetActive(false);
        BuyGO.SetActive(false);
        UsedGO.SetActive(false);
        StarsGO.SetActive(false);
        ComposeGO.SetActive(false);
        State.text = string.Empty;


        // The hint text is chosen in order: JueBan text, then a blue shop-level requirement when
        // the item's level is above the player's, otherwise HowtoGet.
        if (JueBanGO.activeInHierarchy)
        {
            KeyName.text = LanguageManager.GetLanguage(curconfig.HowToGetJueBan);
            KeyName.color = Color.white;
        }
        else if (curconfig.ShopLevel >= (UINetData.Instance.ShopLevel + 1))
        {
            KeyName.text = LanguageManager.GetLanguage(4966,curconfig.ShopLevel);
            KeyName.color = new Color(0 / 255f, 153 / 255f, 1f);
        }
        else
        {
            KeyName.text = LanguageManager.GetLanguage(curconfig.HowtoGet);
            KeyName.color = Color.white;
        }

        KeyName.transform.localPosition = new Vector3(0, -108, 0);

        isLock = true;
    }

    /// <summary>
    /// 显示时间
    /// </summary>
    public void CheckTime()
    {
        if (curconfig.UseTime > 0)
        {
            RetWidgetShop.WidNode wnode = null;
            ShopUIPanel.instance.MyWidgetDic.TryGetValue(curconfig.Id, out wnode);
            if (wnode != null)
            {
                isshowTime = true;
                OverTime = DateTime.Now.AddSeconds(wnode.Cd);
            }
        }
    }

    /// <summary>
    /// The end time on the local clock, read by Update.
    /// </summary>
    private DateTime OverTime;
    private DateTime OverLimitTime;

    bool isshowTime = false;
    public bool isshowLimitTime = false;

    /// <summary>
    /// Only unowned items with Limit &gt; 0 are checked against server time. The end must be ahead,
    /// the start must be past, and the end must be under 20000 days away before the countdown is
    /// armed. A sale that has not started shows a message and hides the buy area.
    /// </summary>
    public void CheckLimitTime()
    {
        if (curState == 0 && curconfig.Limit > 0)
        {
            if ((curconfig.EndTime - UINetData.SeverTime).TotalSeconds > 0)
            {
                if ((UINetData.SeverTime - curconfig.StartTime).TotalSeconds > 0)
                {
                    if ((curconfig.EndTime - UINetData.SeverTime).TotalDays < 20000)
                    {
                        isshowLimitTime = true;
                        topSp.gameObject.SetActive(true);
						TimeLable.enabled = false;
                    }
                    else
                    {
                        isshowLimitTime = false;
                        LimitLable.text = string.Empty;
                    }
                }
                else
                {
                    isshowLimitTime = false;
                    LimitLable.text = string.Empty;
                    State.enabled = true;
                    State.text = LanguageManager.GetLanguage(1962);
                    BuyGO.SetActive(false);
                }
            }
            else
            {
                LimitLable.text = string.Empty;
            }
        }
        else
        {
            LimitLable.text = string.Empty;
        }
    }

    /// <summary>
    /// 显示重复个数
    /// </summary>
    public int CheckCount()
    {
        int count = 0;
        RetWidgetShop.WidNode wnode = null;
        ShopUIPanel.instance.MyWidgetDic.TryGetValue(curconfig.Id, out wnode);
        if (wnode != null)
        {
            count = (int)wnode.Num;
        }
        CountLable.enabled = false;
        if (count > 0)
        {
            CountLable.text = LanguageManager.GetLanguage(1725) + count;
        }
        return count;
    }

    /// <summary>
    /// For the ownership countdown, reaching 0 calls SetInfo with state 0, which clears isshowTime
    /// and stops this branch. It also closes the buy tips if they belong to this item.
    /// </summary>
    public void Update()
    {
        if (isshowTime)
        {
            int LeftTime = (int)(OverTime - DateTime.Now).TotalSeconds;

            if (LeftTime > 0)
            {
                TimeLable.text = QQMath.GetChinaTime(LeftTime);
            }
            else
            {
                SetInfo(curconfig, 0);

                if (ShopUIPanel.instance.BuyTips.activeInHierarchy && curconfig.Id == ShopUIPanel.instance.curconfig.Id)
                {
                    ShopUIPanel.instance.CloseBuyTips();
                }
            }
        }
        if (isshowLimitTime)
        {
            // This countdown uses server time, while OverTime uses the local clock.
            int LeftTime = (int)(curconfig.EndTime - UINetData.SeverTime).TotalSeconds;

            if (LeftTime > 0)
            {
                LimitLable.text = string.Format(LanguageManager.GetLanguage("1960",QQMath.GetOneTime((uint)LeftTime)));
            }
            else
            {
                ShopUIPanel.instance.RefreshSkin();
                if (ShopUIPanel.instance.BuyTips.activeInHierarchy && curconfig.Id == ShopUIPanel.instance.curconfig.Id)
                {
                    ShopUIPanel.instance.CloseBuyTips();
                }
            }
        }
    }

    /// <summary>
    /// Does nothing until curconfig is set and the panel has a shop list. Locked items give either
    /// a shop-level toast or buy tips in mode 4. Unlocked items respond only outside present mode.
    /// </summary>
    public void Click(GameObject go)
    {
        if (curconfig != null && ShopUIPanel.instance.curShopList!=null)
        {
            if (isLock)
            {
                if (curconfig.IsVisiable == 0)
                {
                    PopMessageUIItem.Show(LanguageManager.GetLanguage(4966, curconfig.ShopLevel));
                }
                else
                {
                    ShopUIPanel.instance.SHowBuyTips(this, curconfig, 4);
                }
               
            }
            else
            {
                if (ShopUIPanel.CurPresentPlayer == 0)
                {
                    if (curconfig.ColorFollow == 0)
                    {
                        ShopUIPanel.instance.SHowBuyTips(this, curconfig, curState);
                    }
                    else
                    {
                        // The static ID is set before opening so the colour panel can read it.
                        ShopColorTipPanel.ColorFollowID = curconfig.ColorFollow;
                        UICenter.instance.OpenPopPanel(UIPopPanelType.ShopColorTipPanel);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 购买之后要显示一个购买成功的效果
    /// </summary>
    public void ShowBuyEffectSuccessFx()
    {
        // The effect is parented to the cell and its local transform is reset, so it plays at the
        // cell's centre.
        GameObject beObj = GameUtils.LoadRes<GameObject>("Shop", "BuyEffectSuccessFx");
        if (beObj != null)
        {
            beObj.transform.parent = this.transform;
            beObj.transform.localScale = Vector3.one;
            beObj.transform.localEulerAngles = Vector3.zero;
            beObj.transform.localPosition = Vector3.zero;
        }

        //延迟隐藏
        Loom.QueueOnMainThread(
            () =>
            {
                // The null check covers a load that returned nothing.
                if (beObj != null) { Destroy(beObj); }
            }
            , 3f);
    }

}
