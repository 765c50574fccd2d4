/*
 * VIP card display for a monthly card (VIP card 1) and a yearly card (VIP card 2). Init loads the
 * prefab under a parent and attaches this component. RefreshUI fills each card's sign text, price,
 * validity, ticket count, level frame and player icon from UINetData. The two buy buttons order
 * every MushroomList entry of type 2 or 3 through PayTool. Close destroys the object, so it must
 * be created again with Init before it can be shown.
 */
using System;
using Config.ConfigObj;
using usercmd;
using UnityEngine;

public class VIPDisplayUIPanel : BaseUIPopPanel
{
    private UILabel VipValidity;
    private UILabel YearVipValidity;
    private UILabel VipSign;
    private UILabel YearVipSign;
    private UILabel VipTicket;
    private UILabel YearVipTicket;
    private UILabel VipPrice;
    private UILabel YearVipPrice;
    private UITexture VipIcon;
    private UITexture YearVipIcon;
    private UITexture VipLevel;
    private UITexture YearVipLevel;


    private VipInfo Info;
    public static VIPDisplayUIPanel Init(Transform Trans)
    {
        // The prefab is placed at the parent's origin at unit scale, and its labels are passed
        // through the language filter before the component is added.
        GameObject go = ResManager.GetGameObj("VIPDisplayUIPanel");
        go.transform.parent = Trans;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        LanguageManager.FilterUILable(go.transform);
        return go.AddComponent<VIPDisplayUIPanel>();
    }

    public override void Awake()
    {
        base.Awake();
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            VipValidity = r.Get<UILabel>(0);
            YearVipValidity = r.Get<UILabel>(1);
            VipSign = r.Get<UILabel>(2);
            YearVipSign = r.Get<UILabel>(3);
            VipTicket = r.Get<UILabel>(4);
            YearVipTicket = r.Get<UILabel>(5);
            VipPrice = r.Get<UILabel>(6);
            YearVipPrice = r.Get<UILabel>(7);
            // Slot 8 buys type 2 and slot 9 buys type 3, matched against MushroomConfig.Type.
            r.ObjectList[8].AddComponent<MyUIButtonListener>().onClick = (obj) => { BuyVIPClick(2); };
            r.ObjectList[9].AddComponent<MyUIButtonListener>().onClick = (obj) => { BuyVIPClick(3); };
            VipIcon = r.Get<UITexture>(10);
            YearVipIcon = r.Get<UITexture>(11);
            VipLevel = r.Get<UITexture>(12);
            YearVipLevel = r.Get<UITexture>(13);
        }
    }
    public override void Open()
    {
        base.Open();
        RefreshUI();
    }

    public override void Close()
    {
        base.Close();
        // Closing destroys the display, so it cannot be reopened afterwards.
        Destroy(gameObject);
    }

    public void RefreshUI()
    {
        Info = UINetData.Instance.RoleVipInfo;
        // Without VIP info, nothing is refreshed and the labels keep their previous text.
        if (Info == null)
            return;
        RetDetailInfo Detail = UINetData.Instance.SelfPlayerDetailInfo;
        var VipConfg = VIPConfig.GetVIPCard(1);
        VipSign.text = LanguageManager.GetLanguage(7978, VipConfg.sign);
        VipPrice.text = PayTool.GetProductPrice(ShopConfig.MonthCardInfo);
        VipValidity.text = LanguageManager.GetLanguage(4881, VipConfg.daynum);
        VipTicket.text = LanguageManager.GetLanguage(7980,VipConfg.ticket);
        // The frame level comes from the current level, VIP experience and the card's addexp.
        uint curlevel = VIPConfig.GetNextLevel(Info.VipLevel, (int)Info.VipExp, VipConfg.addexp);
        // The texture name joins the level and the card number. For example, level 3 on the
        // monthly card gives "Pkuang_V3_1".
        VipLevel.mainTexture = ResManager.GetResouse<Texture2D>("Pkuang_V" + curlevel + "_" + 1);
        //头像
        DXLoad.instance.DownLoadIcon((int)Detail.Icon, Detail.PassIcon, (tex) => { VipIcon.mainTexture = tex; });
        VipConfg = VIPConfig.GetVIPCard(2);
        YearVipSign.text = LanguageManager.GetLanguage(7978, VipConfg.sign);
        YearVipPrice.text = PayTool.GetProductPrice(ShopConfig.YearCardInfo);
        // The yearly validity passes the fixed text "31x12" instead of a day count from the
        // config.
        YearVipValidity.text = LanguageManager.GetLanguage(4881, "31x12");
        YearVipTicket.text = LanguageManager.GetLanguage(7980, VipConfg.ticket);
        curlevel = VIPConfig.GetNextLevel(Info.VipLevel, (int)Info.VipExp, VipConfg.addexp);
        YearVipLevel.mainTexture = ResManager.GetResouse<Texture2D>("Pkuang_V" + curlevel + "_" + 2);
        DXLoad.instance.DownLoadIcon((int)Detail.Icon, Detail.PassIcon, (tex) => { YearVipIcon.mainTexture = tex; });
    }

    void BuyVIPClick(int type)
    {
        // Every entry whose Type matches requests its own order, so the number of orders equals
        // the number of matches.
        foreach (var item in ShopConfig.MushroomList)
        {
            if(type == item.Type)
            {
                PayTool.GetOrdId(item);
            }
        }
    }
}
