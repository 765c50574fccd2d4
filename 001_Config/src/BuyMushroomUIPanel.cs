/*
 * Mushroom tab of the recharge window. It shows the player's mushroom balance and builds one
 * BuyMushroomItem per pack once. After a purchase it plays a fly animation and then rolls the
 * balance label up to the new amount. The balance comes from UINetData's cached shop data when
 * there is any. Otherwise it comes from a server request whose reply also updates that cache.
 * PlayChongZhiAnim is the entry point after a purchase: it matches PayTool.BackProduct_id and then
 * calls PlayAddMoneyAnim two seconds later.
 */
using UnityEngine;
using usercmd;
using Config.ConfigObj;
using System.Collections.Generic;
using Config;

public class BuyMushroomUIPanel : BaseUIPanel
{


    public static BuyMushroomUIPanel Instance { get; private set; }

    private GameObject mBuyMushroom;
    private GameObject Root;

    private UILabel MushroomCount;

    /// <summary>
    /// Fly-animation objects from UIReference slots 4 to 9, indexed by position in
    /// ShopConfig.MushroomList.
    /// </summary>
    private List<GameObject> chongzhiAnimList = new List<GameObject>();

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        var r = GetComponent<UIReference>();
        if (r != null)
        {
            mBuyMushroom = r.ObjectList[0];
            // mBuyMushroom is the template that RefreshPanel clones, so adding BuyMushroomItem
            // here makes every clone carry one.
            mBuyMushroom.AddComponent<BuyMushroomItem>();
            Root = r.ObjectList[1];
            MushroomCount = r.Get<UILabel>(2);
            NGUITools.AddMissingComponent<MyUIButtonListener>(r.ObjectList[3]).onClick = TipsClick;
            for (int i = 4; i < 10; ++i)
            {
                chongzhiAnimList.Add(r.ObjectList[i]);
            }
        }
    }
    public override void Open()
    {
        base.Open();
        RefreshPanel();
        // Any animation left running from the last purchase is hidden each time the tab opens.
        foreach (var go in chongzhiAnimList)
        {
            if(go != null)
                go.SetActive(false);
        }
    }

    public override void Close()
    {
        base.Close();
    }

    void RefresMushroom()
    {
        NetworkUpdater.instance.RequestShopItemsInfo(
            (info, err) =>
            {
                // The reply is passed to UINetData first, so WidgetShop is filled and later opens
                // can skip this request.
                UINetData.Instance.OnRetShopList(info, err);
                if (info != null)
                {
                    if (MushroomCount != null)
                        MushroomCount.text = info.Mushroom.ToString();
                }
            });
    }


    void RefreshPanel()
    {
        if(UINetData.Instance.WidgetShop != null)
        {
            MushroomCount.text = UINetData.Instance.WidgetShop.Mushroom.ToString();
        }
        else
        {
            RefresMushroom();
        }
        // The grid is built only on the first open; after that, only the balance label is
        // refreshed.
        if (Root.transform.childCount > 0)
            return;
        //先获取充值列表
        var list = ShopConfig.MushroomList;
        int length = list.Count;
        for (int i = 0; i < length; ++i)
        {
            var info = list[i];
            // Only packs with Type 1 are listed; other types in the same list are VIP cards bought
            // from the VIP tab.
            if (info.Type == 1)
            {
                var obj = NGUITools.AddChild(Root, mBuyMushroom);
                var item = obj.GetComponent<BuyMushroomItem>();
                item.SetInfo(info);
            }
        }
    }

    public void PlayChongZhiAnim()
    {
        for (int i = 0; i < ShopConfig.MushroomList.Count; i++)
        {
            var info = ShopConfig.MushroomList[i];
            if (info.Type == 1)
            {
                if (info.Product_id == PayTool.BackProduct_id)
                {
                    // Entries past index 2 play the larger click sound. For example, a match at
                    // index 4 plays Pay_Money_Click, while a match at index 1 plays the Mini
                    // sound.
                    if (i > 2)
                    {
                        SoundManager.instance.PlayEvent("Pay_Money_Click");
                    }
                    else
                        SoundManager.instance.PlayEvent("Pay_Money_Click_Mini");
                    var go = chongzhiAnimList[i];
                    if (go != null)
                    {
                        // Turning the object off and then on restarts its animation even if it is
                        // already active.
                        go.SetActive(false);
                        go.SetActive(true);
                        SoundManager.instance.PlayEvent("Pay_Money_Fly");
                    }
                }
            }
        }
        Loom.QueueOnMainThread(() =>
        {
            PlayAddMoneyAnim();
        }, 2.0f);
    }

    void PlayAddMoneyAnim()
    {
        // The old balance is read before the request so the roll runs from the pre-purchase amount
        // to the server's new amount.
        uint oldcount = 0;
        if (UINetData.Instance.WidgetShop != null)
            oldcount = UINetData.Instance.WidgetShop.Mushroom;
        NetworkUpdater.instance.RequestShopItemsInfo(
            (info, err) =>
            {
                UINetData.Instance.OnRetShopList(info, err);
                if (info != null)
                {
                    if (MushroomCount != null)
                        if (MushroomCount.gameObject.activeInHierarchy)
                            StartCoroutine(CommonUtil.RollNumLableAni(MushroomCount, oldcount, info.Mushroom));
                }
                if (ShopUIPanel.instance != null)
                    ShopUIPanel.instance.RefreshMoney(info);
            });
    }

    private void TipsClick(GameObject obj)
    {
        EquipInfoTips.instance.Show(1010);
    }
}
