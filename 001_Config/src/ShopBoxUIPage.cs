/*
 * Drives the chest page of the shop. It requests the chest list from the server, fills three chest
 * slots and two merchant entries from UINetData and VIPConfig, and plays the chest-opening
 * effects. ReqRefreshChests is the entry point from Open, ForceOpen and a successful unlock. Its
 * callback either calls RefreshChests, RefreshBlackShopList and ReqBlackShopList, or shows one of
 * the two unlock roots. Opening a chest expects SetChestsTarget, then OpenChests, then
 * ShowChestsHideEffect, and these share Target, chestsid, isopenchests and lastlevel. A single
 * static instance is kept and checked again inside network callbacks.
 */
using UnityEngine;
using System.Collections;
using Config.ConfigObj;
using System.Collections.Generic;
using Config;

public class ShopBoxUIPage : BasePanel
{
    UIScrollView ScrollView;
    UIGrid ChestsGrid;
    UIGrid MerrchantGrid;
    GameObject MerrchantRoot;

    GameObject FxEXPAdd;
    GameObject FxChestsHide;
    UIPlayTween ExpAddTween;
    UILabel ExpAddLabel;

    List<ChestsUIItem> ChestsUIItems;
    ChestsMerchantItem ZhenMerchant;
    ChestsMerchantItem NormalMerchant;

    GameObject SelfGo;

    GameObject NotUnLockGO;
    GameObject CanUnLockGO;
    private static ShopBoxUIPage _instance;
    /// <summary>
    /// Read once in Awake from the IsMerchantOpen config entry; it stays false when the entry is
    /// missing.
    /// </summary>
    public static bool IsMerchantOpen { get; private set; }
    public static ShopBoxUIPage Instance { get { return _instance; } }
    UISprite NormalBoxBack;  //普通宝箱背景图, 用于变灰
    UILabel NormalBoxLable;  //普通宝箱地址文本, 变灰后要换成"立即升级"
    Transform WarringTF;     //升级警告标签,变灰后要隐藏

    /// <summary>
    /// 开宝箱前的商店等级, 与开启后的等级比较, 就知道商店等级是否提升了
    /// </summary>
    uint lastlevel;

    /// <summary>
    /// Set by OpenChests and cleared by ShowChestsHide, so the hide effect plays at most once per
    /// opened chest.
    /// </summary>
    bool isopenchests;
    /// <summary>
    /// Chest config id stored by SetChestsTarget and looked up with ShopConfig.getEquip when
    /// opening and animating.
    /// </summary>
    int chestsid;
    /// <summary>
    /// Slot transform the effects fly from; it is set while an opening animation is pending and
    /// reset to null when the experience effect finishes.
    /// </summary>
    Transform Target;

    public static ShopBoxUIPage Init(Transform parent)
    {
        // The page is built once from the ShopBoxUIPage prefab under the given parent; later calls
        // return the existing instance and ignore parent.
        if (_instance == null)
        {
            GameObject obj = ResManager.GetGameObj("ShopBoxUIPage");
            obj.transform.parent = parent;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            _instance = obj.AddComponent<ShopBoxUIPage>();
            LanguageManager.FilterUILable(obj.transform);
        }

        return _instance;
    }

    public override void Awake()
    {
        base.Awake();

        _instance = this;
        SelfGo = gameObject;

        var consta = Config.ConfigObj.GameConfig.Get("IsMerchantOpen");
        // A value of 0 or below, or a missing entry, leaves the merchant flag false; int.Parse
        // throws if the Key is not a number.
        IsMerchantOpen = consta != null ? int.Parse(consta.Key) > 0 : false;

        // Every slot below is read by index from UIReference, so the prefab's object order must
        // match these indices.
        UIReference r = GetComponent<UIReference>();
        if(r != null)
        {
            ScrollView = r.Get<UIScrollView>(0);
            ChestsGrid = r.Get<UIGrid>(1);
            MerrchantGrid = r.Get<UIGrid>(2);
            MerrchantRoot = r.ObjectList[3];

            ChestsUIItems = new List<ChestsUIItem>();
            // Exactly three chest slots are created and hidden; RefreshChests later maps server
            // chests onto them by Index.
            for (int i = 0; i < 3; i++)
            {
                ChestsUIItem item = GameUtils.LoadShopItem<ChestsUIItem>(ChestsGrid.gameObject, "ChestsUIItem");
                item.gameObject.SetActive(false);
                ChestsUIItems.Add(item);
            }
            ChestsGrid.Reposition();

            r.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = (go)=> {
                HowTipsItem.Show(LanguageManager.GetLanguage((int)GLanguageKeyEnum.IDKEY_GLZH_7905)
                    , LanguageManager.GetLanguage((int)GLanguageKeyEnum.IDKEY_GLZH_7906));
            };

            FxEXPAdd = r.ObjectList[6];
            FxChestsHide = r.ObjectList[7];
            ExpAddTween = r.Get<UIPlayTween>(8);
            ExpAddLabel = r.Get<UILabel>(8);

            NotUnLockGO = r.ObjectList[9];
            CanUnLockGO = r.ObjectList[10];
            r.ObjectList[11].AddComponent<MyUIButtonListener>().onClick = BBtLockClick;
            r.ObjectList[13].AddComponent<MyUIButtonListener>().onClick = ToUnLocakClick;

            // Default icon ids for the locked preview; the preview textures below read them by
            // position.
            int[] idlist =
            {
                2105,
                2107,
                2109,
                3109,
                3105,
                3106,
                111073,
                112013,
                113013,
                113053,
            };
            if(Config.ConfigObj.GameConfig.Get("UnLockShopBoxShowIcon") != null)
            {
                var idStrList = Config.ConfigObj.GameConfig.Get("UnLockShopBoxShowIcon").Key.Split(',');
                // The config override is applied only when it lists exactly as many ids as the
                // defaults; any other count keeps the defaults.
                if(idStrList.Length == idlist.Length)
                {
                    for (int i = 0; i < idlist.Length; i++)
                    {
                        idlist[i] = int.Parse(idStrList[i]);
                    }
                }
            }

            // Twenty preview textures (objects 14 to 33) cycle through the ten ids: object 27
            // gives (27 - 14) % 10 = 3, so it uses idlist[3], the same icon as object 17.
            for (int i = 14; i < 34; i++)
            {
                // The index is copied because the for-loop variable is shared across iterations;
                // without the copy every queued action would see 34.
                int index = i;
                Loom.QueueOnOneAction(delegate
                {
                    // The action runs later through Loom, so it stops if the reference is gone by
                    // then.
                    if (r == null)
                    {
                        return;
                    }
                    r.ObjectList[index].GetComponent<UITexture>().mainTexture = ResManager.GetResouse<Texture2D>(Config.ConfigObj.ShopConfig.getIcon(idlist[(index - 14) % 10]));
                });
            }

            NotUnLockGO.SetActive(false);
            CanUnLockGO.SetActive(false);
            ScrollView.gameObject.SetActive(false);
            NormalBoxBack = r.ObjectList[34].GetComponent<UISprite>();
            NormalBoxLable = r.ObjectList[35].GetComponent<UILabel>();
            WarringTF = r.ObjectList[36].transform;
        }
    }

    public override void Open()
    {
        // The page only opens when no chest result panel is visible; ForceOpen skips this check.
        if (ChestsResultPanel.Instance == null || !ChestsResultPanel.Instance.gameObject.activeInHierarchy)
        {
            base.Open();
            ReqRefreshChests();
        }
    }

    /// <summary>
    /// 强行开启
    /// </summary>
    public void ForceOpen()
    {
        base.Open();
        ReqRefreshChests();
    }

    void OnDisable()
    {
        // OnDisable can run during teardown, so it returns before touching any effect object.
        if(_instance == null)
        {
            return;
        }
        if (SelfGo == null)
            return;

        if (FxChestsHide != null)
            FxChestsHide.SetActive(false);
        if (FxEXPAdd != null)
            FxEXPAdd.SetActive(false);
        if(ExpAddTween != null && ExpAddTween.gameObject != null)
            ExpAddTween.gameObject.SetActive(false);

        //异常处理
        if (ZhenMerchant != null && ZhenMerchant.progress != null)
        {
            ZhenMerchant.canSet = true;
            ZhenMerchant.SetType(2,ZhenMerchant.progress);
        }
    }

    public void ReqRefreshChests()
    {
        if (null == _instance || SelfGo == null)
        {
            return;
        }

        // All three roots are hidden until the server replies, so stale content is not shown in
        // the meantime.
        NotUnLockGO.SetActive(false);
        CanUnLockGO.SetActive(false);
        ScrollView.gameObject.SetActive(false);

        NetworkUpdater.instance.HttpReqNewBoxList((list,err) =>
        {
            // A null list stops here, before ShopUIPanel is told anything.
            if (list == null)
                return;
            if (ShopUIPanel.instance != null)
            {
                ShopUIPanel.instance.OnChsetsInfo(list, err);
            }

            // The reply can arrive after the page is gone, so the instance is checked again before
            // touching its objects.
            if (_instance != null && SelfGo != null)
            {
                if (list.IsOpen)
                {
                    ScrollView.gameObject.SetActive(true);

                    RefreshChests();
                    RefreshBlackShopList();
                    ReqBlackShopList();
                }
                else//活动宝箱的特殊解锁显示
                {
                    // The can-unlock root shows when the configured UnLockBoxNeedBBT amount is at
                    // most WidgetShop.HEMoney, or when the player has any VipCard; without that
                    // entry only VipCard counts.
                    if ((Config.ConfigObj.GameConfig.Get("UnLockBoxNeedBBT")!= null && int.Parse(Config.ConfigObj.GameConfig.Get("UnLockBoxNeedBBT").Key) <= UINetData.Instance.WidgetShop.HEMoney) || UINetData.Instance.SelfPlayerDetailInfo.VipCard > 0)
                    {
                        //可购买且钱够
                        NotUnLockGO.SetActive(false);
                        CanUnLockGO.SetActive(true);
                    }
                    else
                    {
                        //不可购买
                        NotUnLockGO.SetActive(true);
                        CanUnLockGO.SetActive(false);
                    }
                }
            }
        });
    }

    public void RefreshChests()
    {
        // Every slot is first activated with its content hidden, so slots without a chest stay
        // empty after this pass.
        for (var i = 0; i < ChestsUIItems.Count; i++)
        {
            var item = ChestsUIItems[i];
            item.gameObject.SetActive(true);
            item.ShowHide(false);
        }
        int notnullnum = 0;
        for (int i = 0; i < ChestsUIItems.Count; i++)
        {
            if (i < UINetData.Instance.ChestsInfoList.Count)
            {
                var info = UINetData.Instance.ChestsInfoList[i];
                if (info.Id != 0)
                {
                    notnullnum++;
                    // Index is treated as 1-based, so a chest with Index 2 fills ChestsUIItems[1].
                    // Only the first three server entries are considered, and entries with Id 0
                    // count as empty.
                    var item = ChestsUIItems[(int)info.Index - 1];
                    item.ShowHide(true);
                    item.SetInfo(info);
                }
            }
        }

        //普通宝箱背景图的处理
        bool cantUpLevelNow = notnullnum == 3;
        // With two filled slots notnullnum is 2, so neither flag is set and the normal background
        // with the hidden warning is used. Three filled slots switch to the full state, and zero
        // marks the boxes as locked.
        bool boxLock = notnullnum == 0;

        if (boxLock)
        {
            ChestsUIItems[0].ShowTips(LanguageManager.GetLanguage((int)GLanguageKeyEnum.IDKEY_GLZH_4782));
        }
        if (cantUpLevelNow)
        {
            NormalBoxBack.spriteName = "bxman";
            NormalBoxLable.text = LanguageManager.GetLanguage((int)GLanguageKeyEnum.IDKEY_GLZH_7935);
            WarringTF.localScale = Vector3.one;
        }
        else
        {
            NormalBoxBack.spriteName = "xuanze_2";
            NormalBoxLable.text = LanguageManager.GetLanguage((int)GLanguageKeyEnum.IDKEY_GLZH_4846);
            // The warning is hidden by squashing its x scale to zero rather than by deactivating
            // it.
            WarringTF.localScale = new Vector3(0, 1, 1);
        }

        bool noChestIsCanBuy = false;

        bool someIsTiming = false;

        // Among chests with State 1, a running Cd marks some slot as timing, while a Cd of 0 or
        // below sets noChestIsCanBuy, which later lights the red dot.
        foreach (var item in UINetData.Instance.ChestsInfoList)
        {
            if (item.Id != 0)
            {
                if (item.State == 1)
                {
                    if (item.Cd > 0)
                        someIsTiming = true;
                    else
                        noChestIsCanBuy = true;
                }
            }
        }

        // When nothing is counting down and at least one chest exists, every slot holding Info
        // shows the same tip.
        if (!someIsTiming && !boxLock)
        {
            for (int i = 0; i < ChestsUIItems.Count; i++)
            {
                if (ChestsUIItems[i].Info != null)
                    ChestsUIItems[i].ShowTips(LanguageManager.GetLanguage((int)GLanguageKeyEnum.IDKEY_GLZH_7948));
            }
        }

        // The red dot shows when chests are not yet open on the server or when a State 1 chest has
        // no remaining Cd.
        ShopUIPanel.instance.ShowHideBoxRed(!UINetData.Instance.ChestsInfo.IsOpen || noChestIsCanBuy);

        //切换的时候 手动关闭 结果界面
        if (RewardLittlePop.Info != null)
        {
            RewardLittlePop.Info = null;
        }
    }

    /// <summary>
    /// 请求购买商店的数据,视图显示
    /// </summary>
    public void ReqBlackShopList()
    {
        NetworkUpdater.instance.HttpReqBlackShopList((list, err) =>
        {
            if (list == null)
                return;
            if (_instance == null)
                return;
            // The same list goes to both merchants, with type 1 for NormalMerchant and type 2 for
            // ZhenMerchant.
            if (NormalMerchant != null)
                NormalMerchant.SetType(1, list);
            if (ZhenMerchant != null)
                ZhenMerchant.SetType(2, list);
        });
    }
    /// <summary>
    /// 刷新每日限时商店的视图(静态数据)
    /// </summary>
    public void RefreshBlackShopList()
    {
		MerrchantRoot.transform.localScale = Vector3.one;

        // The purchase config is chosen by the current shop level. When there is none, the
        // merchant entries keep what they showed before, although the root has already been scaled
        // to one.
        var config = Config.ConfigObj.VIPConfig.GetChestPurchase(UINetData.Instance.WidgetShop.Level);
        if (config == null)
            return;

        // Both merchant items are created lazily on the first refresh and reused afterwards;
        // NormalMerchant is loaded into the grid first.
        if (NormalMerchant == null)
            NormalMerchant = GameUtils.LoadShopItem<ChestsMerchantItem>(MerrchantGrid.gameObject, "ChestsMerchantItem");
        NormalMerchant.SetInfo(config.diamondchest);

        if (ZhenMerchant == null)
            ZhenMerchant = GameUtils.LoadShopItem<ChestsMerchantItem>(MerrchantGrid.gameObject, "ChestsMerchantItem");
        ZhenMerchant.SetInfo(config.treasurechest);

        MerrchantGrid.Reposition();
    }

    public void SetChestsTarget(int id, Transform target)
    {
        // A new target while a previous animation is pending stops its coroutines and hides its
        // effects, so the earlier opening's animation does not continue.
        if (Target != null)
        {
            StopAllCoroutines();
            FxChestsHide.SetActive(false);
            FxEXPAdd.SetActive(false);
            ExpAddTween.gameObject.SetActive(false);
        }

        Target = target;
        chestsid = id;
    }

    public void OpenChests()
    {
        if (UINetData.Instance.WidgetShop == null)
            return;
        // The level before opening is saved so ShowChestsHide can show the old level first and
        // detect a rise afterwards.
        lastlevel = UINetData.Instance.WidgetShop.Level;
        isopenchests = true;
        ShopConfig equip = ShopConfig.getEquip(chestsid);

        if (equip != null)
        {
            ExpAddLabel.text = "+" + equip.AddShopExp + LanguageManager.GetLanguage((int)GLanguageKeyEnum.IDKEY_GLZH_7873);
        }
    }

    public void ShowChestsHideEffect()
    {
        if (SelfGo.activeInHierarchy)
            StartCoroutine(ShowChestsHide());
    }

    IEnumerator ShowChestsHide()
    {
        // Runs only once after OpenChests, and not at all without a target.
        if (!isopenchests)
            yield break;
        isopenchests = false;

        if (Target == null) yield break;

        ShopConfig config = ShopConfig.getEquip(chestsid);
        // For a chests_4 chest while the Zhen merchant is not open, canSet is cleared and the
        // progress is held at curCount until the fly-in below adds one; other chests just
        // re-enable canSet.
        if (ZhenMerchant != null && !ZhenMerchant.IsOpenObj.activeInHierarchy && config.Icon == "chests_4")
        {
            ZhenMerchant.canSet = false;
            ZhenMerchant.SetProgress(ZhenMerchant.curCount);
        }
        else if (ZhenMerchant != null)
        {
            ZhenMerchant.canSet = true;
        }

        FxEXPAdd.SetActive(false);
        FxChestsHide.transform.position = Target.position;
        FxChestsHide.SetActive(true);
        // The old level is displayed first; the real level is set only after the effect reaches
        // the experience marker.
        ShopUIPanel.instance.SetShopLevel(lastlevel);
        SoundManager.instance.PlayEvent("MagicRoom_LevelUp");

        // After a one-second pause, the hide effect flies from the slot to the experience effect
        // over 0.5 seconds.
        yield return new WaitForSeconds(1f);

        if (SelfGo != null && Target != null)
        {
            StartCoroutine(AccUtils.MoveTo(FxChestsHide.transform, Target.position, FxEXPAdd.transform.position, 0.5f, () =>
            {
                if (SelfGo != null)
                {
                    FxChestsHide.SetActive(false);
                    FxEXPAdd.SetActive(true);
                    ExpAddTween.gameObject.SetActive(true);
                    ExpAddTween.Play(true);
                    SoundManager.instance.PlayEvent("MagicRoom_LevelUp_Star");
                    ShopUIPanel.instance.SetShopLevel(UINetData.Instance.WidgetShop.Level);

                    // A level higher than the one saved in OpenChests opens the shop unlock
                    // pop-up.
                    if (UINetData.Instance.WidgetShop.Level > lastlevel)
                    {
                        UICenter.instance.OpenPopPanel(UIPopPanelType.ShopUnlockPopPanel);
                    }

                    Target = null;
                }
            }));

            // In parallel, the Zhen merchant's experience effect flies to the position for
            // curCount, then advances the progress to curCount + 1 and restores canSet.
            if (chestsid > 0 && config.Icon == "chests_4" && ZhenMerchant != null 
                && !ZhenMerchant.IsOpenObj.activeInHierarchy && !ZhenMerchant.canSet)
            {
                ZhenMerchant.AddExpFx.SetActive(true);
                StartCoroutine(AccUtils.MoveTo(ZhenMerchant.AddExpFx.transform, Target.position, ZhenMerchant.GetProgressPos(ZhenMerchant.curCount), 0.5f, () =>
                {
                    ZhenMerchant.AddExpFx.SetActive(false);
                    ZhenMerchant.SetProgress(ZhenMerchant.curCount + 1);
                    ZhenMerchant.canSet = true;
                }));
            }
        }
    }

    private void BBtLockClick(GameObject go)
    {
        ShopBoxUnLockPop.Show();
    }
    private void ToUnLocakClick(GameObject go)
    {
        NetworkUpdater.instance
        .HttpReqUnLockNewBox((err) =>
        {
            // Only a RetCode of 0 plays the state change and, in its callback, requests the chest
            // list again; any other code does nothing here.
            if (err.RetCode == 0)
            {
                //打开动画
                ShopUIPanel.instance.StateChanged(null, () =>
                {
                    ReqRefreshChests();
                });
                UICenter.instance.OpenPopPanel(UIPopPanelType.ChestsUnlockPopPanel);
            }
        });
    }
}
