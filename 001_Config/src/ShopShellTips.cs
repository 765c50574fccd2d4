/*
 * Shows a popup for a shell-type shop item, built once on demand from the "ShopShellTips" prefab
 * the same way ShopNormalTips does it. Open looks up the item that CurID composes into and names
 * it in UseLable. It then shows that parent's effect by the parent's EquipType, either 6 or 11.
 * For other parent types, Des and the effect are left as the prefab has them. Close destroys the
 * panel, so the next Show builds it again.
 */
using UnityEngine;
using Config.ConfigObj;

public class ShopShellTips : BasePanel
{
    private static ShopShellTips instance;
    UITexture IconTexture;
    UILabel Name;
    UILabel Des;
    GameObject curEffectGo;
    Transform effectTF;
    UILabel UseLable;
    UILabel ShopLevel;

    int CurID;
    ShopConfig CurConfig;
    private static void Init()
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("ShopShellTips");
            go.transform.parent = UICenter.instance.Root2;
            go.transform.localPosition = new Vector3(0, 0, -200);
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<ShopShellTips>();
            LanguageManager.FilterUILable(go.transform);
        }
    }
    public static void Show(int id)
    {
        Init();
        // CurID must be set before Open, which reads it.
        instance.CurID = id;
        instance.Open();
    }

    public override void Awake()
    {
        base.Awake();
        UIReference UI = GetComponent<UIReference>();
        if (UI != null)
        {
                // Slot 0 is the close button; the other slots are bound out of index order and
                // must match the prefab.
                NGUITools.AddMissingComponent<MyUIButtonListener>(UI.ObjectList[0]).onClick = (go) => { Close(); };
                Name = UI.ObjectList[1].GetComponent<UILabel>();
                Des = UI.ObjectList[2].GetComponent<UILabel>();
                IconTexture = UI.ObjectList[4].GetComponent<UITexture>();
                effectTF = UI.ObjectList[5].transform;
                UseLable = UI.ObjectList[3].GetComponent<UILabel>();
                ShopLevel = UI.ObjectList[6].GetComponent<UILabel>();
        }
    }

    public override void Open()
    {
        base.Open();
        curPopTempPanel = this;
        CurConfig = ShopConfig.getEquip(CurID);
        // The level label is visible only above level 1.
        ShopLevel.gameObject.SetActive(CurConfig.ShopLevel > 1);
        ShopLevel.text = LanguageManager.GetLanguage(8001, CurConfig.ShopLevel);
        IconTexture.mainTexture = ResManager.GetResouse<Texture2D>(CurConfig.Icon);
        Name.text = LanguageManager.GetLanguage(CurConfig.Name);
        // The shown effect and usage text belong to the item CurID composes into, not to CurID
        // itself.
        int peiFangID = ShopConfig.GetCanToComposeID(CurID, true);
        ShopConfig ParentConfig = ShopConfig.getEquip(peiFangID);
        UseLable.text = LanguageManager.GetLanguage(7872, LanguageManager.GetLanguage(ParentConfig.Name));
        switch (ParentConfig.EquipType)
        {
            case 6:
                curEffectGo = ResManager.GetGameObj(ParentConfig.Icon);
                curEffectGo.transform.parent = effectTF;
                curEffectGo.transform.localPosition = Vector3.zero;
                // The type 6 effect is scaled by 1000 and Des shows the item's own Tips.
                curEffectGo.transform.localScale = Vector3.one * 1000f;
                Des.text = LanguageManager.GetLanguage(CurConfig.Tips);
                UICenter.ChangeLayer(curEffectGo, LayerMask.NameToLayer("UI"));
                UICenter.ResetShader(curEffectGo);
                UICenter.AddRenderQueue(curEffectGo);
                break;
            case 11:
                int equipLevel = ParentConfig.Id % 10;
                // For type 11, Des is built from the parent's KeyName and Name instead of this
                // item's Tips.
                Des.text = LanguageManager.GetLanguage(7891, LanguageManager.GetLanguage(ParentConfig.KeyName), LanguageManager.GetLanguage(ParentConfig.Name));
                // The last digit of the parent's Id picks the icon: above 1 uses its own Icon,
                // otherwise the next id's. For example, parent 1201 uses 1202's Icon.
                curEffectGo = ResManager.GetGameObj((ParentConfig.Id % 10 > 1) ? ParentConfig.Icon : ShopConfig.getEquip(ParentConfig.Id + 1).Icon);
                curEffectGo.transform.parent = effectTF;
                curEffectGo.transform.localPosition = Vector3.zero;
                curEffectGo.transform.localScale = Vector3.one * 120f;
                UICenter.ChangeLayer(curEffectGo, LayerMask.NameToLayer("UI"));
                UICenter.ResetShader(curEffectGo);
                UICenter.AddRenderQueue(curEffectGo);
                break;
        }
    }

    public override void Close()
    {
        base.Close();
        Destroy(gameObject);
    }


}
