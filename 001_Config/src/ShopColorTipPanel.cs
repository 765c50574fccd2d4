/*
 * Shows a sideways-scrolling carousel of the shop color items in the series held by ColorFollowID,
 * and runs one buy / wear / take-off button for whichever item is centered. Open rebuilds the
 * carousel with InitList, hides the shop panel's skin page and clears the selection. It then
 * centers on the worn item (state 2), or on the first item if none is worn. Centering calls
 * onCenterSelect, which stores the item and its config and calls RefreshUI. RefreshUI reads the
 * item's state from ShopUIPanel.instance and checks prerequisites before choosing which controls
 * to show. BuyAndUseBtn sends the request that matches that state and passes the reply to
 * ShopUIPanel.StateChanged.
 */
using System.Collections.Generic;
using Config.ConfigObj;
using UnityEngine;


/// <summary>
/// 商店游戏币的详细弹窗
/// </summary>
public class ShopColorTipPanel : BaseUIPopPanel
{
    //页面代表
    public static int ColorFollowID = 0;
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened panel.
    /// </summary>
    public static ShopColorTipPanel Instance;

    UIPage curPage;



    /// UI控件
    private UIScrollView ScrollView;
    private UILabel buyWeightLable;
    private UILabel NameLabel;
    private UICenterOnChild mCenterOnChild;
    private GameObject curCenterObj;
    private ShopConfig curConfig;
    private Transform CenterRoot;
    private UISprite buyType;
    private UILabel buyMoney;
    private GameObject MoneyGO;
    private GameObject BuyGO;
    public GameObject QieHuanShengYiEffect;
    public GameObject mFxInUseObj;
    private UILabel BuyLabel;
    private UIToggle shengyitoggle;
    private UILabel TitleLabel;
    /// <summary>
    /// State from ShopUIPanel.CheckState for curConfig: 0 not bought, 1 owned, 2 worn. BuyAndUseBtn
    /// switches on it, so it is only as fresh as the last RefreshUI call.
    /// </summary>
    private int curState;
    private ShopColorTipItem currColorTipItem;
  

    /// <summary>
    /// Pool of carousel items, reused by index across rebuilds. New items are loaded only when a
    /// series has more configs than the pool, so the list never shrinks.
    /// </summary>
    List<ShopColorTipItem> ItemList = new List<ShopColorTipItem>();

    public override void Awake()
    {
        base.Awake();
        Instance = this;

        // Every control is looked up by its fixed slot in the prefab's UIReference. Slots 5, 6, 20
        // and 21 all close the popup by opening UIPopPanelType.None.
        UIReference mUIReference = GetComponent<UIReference>();
        if (mUIReference != null)
        {
            ScrollView = mUIReference.ObjectList[1].GetComponent<UIScrollView>();
            CenterRoot = mUIReference.ObjectList[2].transform;
            mUIReference.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go) { UICenter.instance.OpenPopPanel(UIPopPanelType.None); };
            mUIReference.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go) { UICenter.instance.OpenPopPanel(UIPopPanelType.None); };
            mUIReference.ObjectList[20].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go) { UICenter.instance.OpenPopPanel(UIPopPanelType.None); };
            mUIReference.ObjectList[21].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go) { UICenter.instance.OpenPopPanel(UIPopPanelType.None); };
            buyWeightLable = mUIReference.Get<UILabel>(9);
            NameLabel = mUIReference.Get<UILabel>(10);

            mCenterOnChild = mUIReference.Get<UICenterOnChild>(11);
            // Selecting an item means centering it: onCenterSelect sets curCenterObj,
            // currColorTipItem and curConfig from the centered object.
            mCenterOnChild.onCenter = onCenterSelect ;
            
            buyType = mUIReference.Get<UISprite>(12);
            
            // Slot 13 gives both the price container, which is shown or hidden, and the label that
            // holds the price.
            MoneyGO = mUIReference.ObjectList[13];
            buyMoney = mUIReference.Get<UILabel>(13);

            BuyGO = mUIReference.ObjectList[14];

            BuyGO.AddComponent<MyUIButtonListener>().onClick = BuyAndUseBtn;


            BuyLabel = mUIReference.Get<UILabel>(15);
            shengyitoggle = mUIReference.Get<UIToggle>(16);
            mUIReference.ObjectList[16].AddComponent<MyUIButtonListener>().onClick = ShengyiToggleClick;

            TitleLabel = mUIReference.Get<UILabel>(17);
            QieHuanShengYiEffect = mUIReference.ObjectList[18];
            QieHuanShengYiEffect.SetActive(false);
            mFxInUseObj = mUIReference.ObjectList[19];
            mFxInUseObj.SetActive(false);

            // Parent under which pooled items are parked while hidden during a rebuild.
            backupGO = mUIReference.ObjectList[22] ;

            BuyTipLabel = mUIReference.ObjectList[23].GetComponent<UILabel>() ;
        }
    }
    public override void Open()
    {
        base.Open();
        // InitList runs first so that localTF points at the worn item of the new series before
        // centering below.
        InitList();

        //暂时屏蔽左右
        if (ShopUIPanel.instance != null)
        {
            ShopUIPanel.instance.DisplayPiFuPage(false);
        }
        if (currColorTipItem != null)
        {
            // The old item's ShengYi display is switched off, and the selection is cleared.
            // Without clearing curCenterObj, centering the same object again would hit the early
            // return in onCenterSelect and the labels would not refresh.
            currColorTipItem.ShowHideShengYi(false);
        }
        curCenterObj = null ;
        currColorTipItem = null;
        curState = 0;

        if( mCenterOnChild != null && ItemList != null && ItemList.Count>0 )
        {
            // localTF is the last item whose CurrState was 2 in InitList. If ColorFollowID is 0 it
            // keeps its value from the previous open.
            if (localTF != null)
            {
                mCenterOnChild.CenterOn(localTF);
            }
            else
            {
                mCenterOnChild.CenterOn(ItemList[0].transform);
            }
        }
 

    }

    public override void Close()
    {
        // Shows the skin page again after Open hid it.
        base.Close();
        if (ShopUIPanel.instance != null)
        {
            ShopUIPanel.instance.DisplayPiFuPage(true);
        }
    }

    public void RefreshShopData()
    {
        // Refreshes every pooled item, including parked hidden ones, then redraws the button area
        // for the current config.
        foreach (ShopColorTipItem item in ItemList)
        {
            item.RefreshState();
        }
        RefreshUI();
    }

    GameObject backupGO ;

    Transform localTF;

    UILabel BuyTipLabel;
    /// <summary>
    /// 创建列表
    /// </summary>
    void InitList()
    {
        // Rebuilds the carousel only when a series is set; the ShengYi toggle is reset in either
        // case.
        if (ColorFollowID != 0)
        {
            //首先保存一个null遮罩
            localTF = null ;
            // Every pooled item is first parked and hidden. The loop below then reactivates only
            // as many items as the series has configs, so leftovers from a longer series stay
            // hidden.
            foreach (ShopColorTipItem _item in ItemList)
            {
                if( _item!= null && _item.transform!=null && backupGO != null )
                {
                    _item.transform.parent = backupGO.transform ;
                    _item.gameObject.SetActive(false);
                }
            }

            Dictionary<int, ShopConfig> dic = ShopConfig.getColorDicByType(ColorFollowID);
            // The star total passed to SetStar is the config count clamped to 3..9. Example: with
            // 2 configs, the items get SetStar(1,3) and SetStar(2,3); with 12 configs the total is
            // 9 while the first argument goes up to 12.
            int count = Mathf.Clamp(dic.Values.Count, 3, 9);

            int i = 0;

            ShopColorTipItem item ;

            foreach (ShopConfig itemConfig in dic.Values)
            {
                if (i < ItemList.Count)
                {
                    item = ItemList[i];
                }
                else
                {
                    // Loaded under CenterRoot and run through LanguageManager.FilterUILable once,
                    // when first created.
                    item = GameUtils.LoadShopItem<ShopColorTipItem>(CenterRoot.gameObject, "ShopColorTipItem");
                    if (item != null)
                    {
                        LanguageManager.FilterUILable(item.transform);
                    }
                    ItemList.Add(item);
                }

                item.transform.parent = CenterRoot.transform;
                // Items sit 320 units apart along x; the third item (i = 2) is at x = 640.
                item.transform.localPosition = Vector3.right * 320 * i;
                item.gameObject.SetActive(true);
                item.SetInfo(itemConfig);
                item.SetStar(i + 1, count);

                if (item.CurrState == 2)
                {
                    // If several items are worn, the last one wins the initial centering.
                    localTF = item.transform;
                }
                i++;
            }
        }

        // The ShengYi toggle appears only when ShopUIPanel.instance.MyShellDic has entries, and it
        // is switched off on every rebuild.
        shengyitoggle.gameObject.SetActive(ShopUIPanel.instance.MyShellDic.Count>0);
        shengyitoggle.value = false;
    }

        
    /// <summary>
    /// 当前选中的选项
    /// </summary>
    /// <param name="go"></param>
    private void onCenterSelect(GameObject go)
    {
        // Called by UICenterOnChild; centering the object that is already selected is ignored.
        if (curCenterObj == go)
            return;
        

        ShopColorTipItem mShopColorTipItem = null;
        if (curCenterObj != null)
        {
            // The centered object may be a child of the item, so the ShopColorTipItem is looked up
            // through the parent chain.
            mShopColorTipItem = NGUITools.FindInParents<ShopColorTipItem>(curCenterObj);
            mShopColorTipItem.SetBGSelect(false);
            mShopColorTipItem.ShowHideShengYi(false);
        }
        curCenterObj = go;
        currColorTipItem = NGUITools.FindInParents<ShopColorTipItem>(curCenterObj);
        if (currColorTipItem != null)
        {
            // If no item is found, curConfig keeps its previous value.
            curConfig = currColorTipItem.config;
        }
        

        // A newly centered item inherits ShengYi display only when the toggle is on.
        if (shengyitoggle.value)
        {
            currColorTipItem.ShowHideShengYi(shengyitoggle.value);
        }

        currColorTipItem.SetBGSelect(true);
        RefreshUI();
    }

    private void RefreshUI()
    {
        // Nothing is drawn until some item has been centered.
        if (curConfig == null)
            return;
        TitleLabel.text = LanguageManager.GetLanguage(curConfig.SeriesName);
        
        buyWeightLable.text = LanguageManager.GetLanguage("770", "5000"+LanguageManager.GetLanguage("138")); 
        NameLabel.text = LanguageManager.GetLanguage(curConfig.Name);
        buyMoney.text = curConfig.Money.ToString();
        ShopConfig.GetMoneySpriteName(curConfig.MoneyType, buyType);

        if (ShopUIPanel.instance != null)
        {
            // If ShopUIPanel.instance is null, curState keeps its last value.
            curState = ShopUIPanel.instance.CheckState(curConfig.Id);
        }
        // Premisefulfil also sets premiseConfig, which the locked tip below uses.
        bool isfulfil = Premisefulfil();

        switch (curState)
        {
            case 0:
                // For an unbought item, the button text depends on whether the item is the first
                // star in the series.
                if (currColorTipItem.CurrStar == 1)
                {
                    BuyLabel.text = LanguageManager.GetLanguage("765");
                }
                else
                {
                    BuyLabel.text = LanguageManager.GetLanguage("1761"); 
                }
                
                break;
            case 1:
                BuyLabel.text =LanguageManager.GetLanguage("771") ;
                break;
            case 2:
                BuyLabel.text =LanguageManager.GetLanguage("772") ;  
                break;
        }

        // With an unmet prerequisite, the price and button are hidden and a tip names the
        // prerequisite. Otherwise the price shows only for state 0, and the button always shows.
        if (!isfulfil)
        {
            MoneyGO.SetActive(false);
            BuyGO.SetActive(false);
            BuyTipLabel.gameObject.SetActive(true);
            if (premiseConfig != null)
            {
                BuyTipLabel.text = LanguageManager.GetLanguage("兑换[33cc00]{0}[-]后可解锁", LanguageManager.GetLanguage(premiseConfig.Name));
            }
        }
        else
        {
            if (curState == 0)
            {
                MoneyGO.SetActive(true);
            }
            else
            {
                MoneyGO.SetActive(false); 
            }
            BuyGO.SetActive(true);
            BuyTipLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The unmet prerequisite found by the last Premisefulfil call; it stays null when there is no
    /// premise list or all premises are met.
    /// </summary>
    ShopConfig premiseConfig;

    private bool Premisefulfil()
    {
        premiseConfig = null ;
        // Returns true with no premise list. Otherwise it returns false if any id has state 0. The
        // loop does not stop early, so premiseConfig ends at the last unmet id. Example:
        // PremiseList {A, B} with both unbought gives false and premiseConfig = getEquip(B). When
        // ShopUIPanel.instance is null, no premise counts as unmet.
        if (curConfig != null && curConfig.PremiseList != null && curConfig.PremiseList.Count != 0)
        {
            bool islock = true;
            foreach (int typeid in curConfig.PremiseList)
            {
                if (ShopUIPanel.instance != null && ShopUIPanel.instance.CheckState(typeid) == 0)
                {
                    premiseConfig = ShopConfig.getEquip(typeid);

                    islock=false;
                }
            }
            return islock;
        }
        else 
        {
            return true;    
        }
    }

    private void ShengyiToggleClick(GameObject go)
    {
        // Does nothing until an item has been centered.
        if (curCenterObj == null)
        {
            return; 
        }
        ShopColorTipItem mShopColorTipItem =  NGUITools.FindInParents<ShopColorTipItem>(curCenterObj);
        mShopColorTipItem.ShowHideShengYi(shengyitoggle.value);
    }

    public void BuyAndUseBtn(GameObject go)
    {
        if( curConfig != null )
        {
            //皮肤是状态变成购买状态  其他变成穿戴状态
            switch (curState)
            {
                case 0://未购买

                    // Money is checked only for types 1, 2 and 7, each against its own balance in
                    // curShopList with its own tip. Any other type goes straight to the request.
                    switch (curConfig.MoneyType)
                    {
                        case 1:
                            if (curConfig.Money > ShopUIPanel.instance.curShopList.Money)
                            {
                                NetworkUpdater.ErrCodeTips(22);
                                return;
                            }
                            break;
                        case 2:
                            if (curConfig.Money > ShopUIPanel.instance.curShopList.EMoney)
                            {
                                ChongZhiTipPopPanel.Show(3);
                                return;
                            }
                            break;
                        case 7:
                            if (curConfig.Money > ShopUIPanel.instance.curShopList.Mushroom)
                            {
                                ChongZhiTipPopPanel.Show(2);
                                return;
                            }
                            break;
                    }

                    NetworkUpdater.instance.RetBuyWidget((err) =>
                    {
                        // Only a reply with RetCode 0 shows a message and reaches StateChanged; a
                        // failed or null reply is dropped here.
                        if (err != null && err.RetCode == 0)
                        {
                            if(currColorTipItem.CurrStar ==1 )
                            {
                                PopMessageUIItem.Show(4186);
                            }
                            else
                            {
                                PopMessageUIItem.Show(4978);   
                            }
                            if (ShopUIPanel.instance != null)
                            {
                                ShopUIPanel.instance.StateChanged(err);
                            }
                        }
                    }, curConfig.Id);
                    break;
                case 1://穿戴

                        // For wearing, the reply goes to StateChanged whatever its RetCode; only
                        // success plays the effect.
                        NetworkUpdater.instance.RetUseWidget((err) =>
                        {
                            if (err.RetCode == 0)
                            {
                                ShopUIPanel.instance.ShowBlendSuccesFx(true, null);
                            }
                            if (ShopUIPanel.instance != null)
                            {
                                ShopUIPanel.instance.StateChanged(err);
                            }

                        }, curConfig.Id);
                    

                    break;
                case 2://卸下
                        // For taking off, StateChanged is passed directly as the reply callback.
                        NetworkUpdater.instance.RetUnloadWidget(ShopUIPanel.instance.StateChanged, curConfig.Id);
                    break;
            }
        }
    }

	}
