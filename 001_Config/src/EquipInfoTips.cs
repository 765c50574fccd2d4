/*
 * Shows a pop-up describing one item. Show fills the icon, name, description and optional
 * how-to-get text from the shop config entry for an id, while ShowLadder, ShowXiaoHonghua and
 * ShowChuanQi fill the same panel from fixed language ids and textures. The panel is a lazily
 * created singleton. Awake binds the widgets from the UIReference slots and registers the panel as
 * the current temporary pop panel. Either Close overload destroys the GameObject, so the next
 * access to instance builds a new one.
 */
using UnityEngine;
using Config;
using Config.ConfigObj;

public class EquipInfoTips : BasePanel {

    private static EquipInfoTips minstance;
    private UIReference r;
    private UITexture Icon;
    private UILabel Title;
    private UILabel TextLable;
    private UILabel GetLable;
    private UILabel HowGet;

    private UITexture ChuanQiIcon;
    private UILabel ChuanQiTitle;
    private UILabel ChuanQiTextLable;
    private GameObject ChuanQiObj;
    private GameObject RootObj;

    /// <summary>
    /// Builds the panel on first use from the prefab resource, parents it under the UI root at z
    /// -200 with unit scale, then adds this component. After the object is destroyed, Unity's null
    /// comparison makes minstance read as null, so a fresh panel is created.
    /// </summary>
    public static EquipInfoTips instance
    {
        get
        {
            if (minstance == null)
            {
                GameObject obj = ResManager.GetGameObj("EquipInfoTips");

                obj.transform.parent = UICenter.instance.Root;
                obj.transform.localPosition = new Vector3(0, 0, -200);
                obj.transform.localScale = Vector3.one;
                minstance = obj.AddComponent<EquipInfoTips>();
            }
            return minstance;
        }

    }


    public override void Awake() {
        BasePanel.curPopTempPanel = this;
        base.Awake();
        r = GetComponent<UIReference>();
        if (r != null) {
            Icon = r.ObjectList[0].GetComponent<UITexture>();
            Title = r.ObjectList[1].GetComponent<UILabel>();
            TextLable = r.ObjectList[2].GetComponent<UILabel>();

            // Slot 3 is the close button; its click destroys the panel without running base.Close.
            r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = Close;

            GetLable = r.ObjectList[4].GetComponent<UILabel>();
            HowGet = r.ObjectList[5].GetComponent<UILabel>();

            ChuanQiObj = r.ObjectList[6];
            ChuanQiTitle = r.ObjectList[7].GetComponent<UILabel>();
            ChuanQiIcon = r.ObjectList[8].GetComponent<UITexture>();
            ChuanQiTextLable = r.ObjectList[9].GetComponent<UILabel>();
            RootObj = r.ObjectList[10];
        }
    }


    /// <summary>
    /// The parameter is ignored, which lets this overload serve as a button callback.
    /// </summary>
    public void Close(GameObject go)
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Runs the base close logic first, then destroys the object.
    /// </summary>
    public override void Close()
    {
        base.Close();
        Close(null);
    }

    public void Show(int id)
    {
        PlayTween.Play(true);
        // The config entry is used without a null check, so id must exist in the shop config.
        ShopConfig shop = ShopConfig.getEquip(id);
        Title.text = LanguageManager.GetLanguage(shop.Name);
        TextLable.text =  LanguageManager.GetLanguage(shop.Tips);
        Icon.mainTexture = ResManager.GetResouse<Texture2D>(shop.Icon);
        // Forces a 128 by 128 icon whatever the texture size.
        Icon.width = Icon.height = 128;
        // With no how-to-get text both labels are blanked, so the heading never shows without its
        // content.
        if(string.IsNullOrEmpty(shop.HowtoGet))
        {
            HowGet.text = string.Empty;
            GetLable.text = string.Empty;
        }
        else
        {
            HowGet.text = LanguageManager.GetLanguage(7894);
            GetLable.text = LanguageManager.GetLanguage(shop.HowtoGet);
        }
    }

    public void ShowLadder(int id)
    {
        // The ids -2 and -1 select two fixed ladder entries, and 0 closes the panel and returns.
        // Every other id is treated as a shop item id and passed to Show.
        if (id == -2)
        {
            PlayTween.Play(true);
            Title.text = LanguageManager.GetLanguage(4449);
            TextLable.text = LanguageManager.GetLanguage(4450);
            Icon.mainTexture = ResManager.GetResouse<Texture2D>("Ladder-2");
            Icon.width = Icon.height = 128;

        }
        else if (id == -1)
        {
            PlayTween.Play(true);
            Title.text = LanguageManager.GetLanguage(4451);
            TextLable.text = LanguageManager.GetLanguage(4452);
            Icon.mainTexture = ResManager.GetResouse<Texture2D>("Ladder-1");
            Icon.width = Icon.height = 128;
        }
        else if (id == 0)
        {
            Close();
            return;
        }
        else
        {
            Show(id);
        }
    }

    public void ShowXiaoHonghua() {
        // Removing any TweenScale on the icon stops it from changing the icon's scale, since this
        // texture is sized with MakePixelPerfect to its natural size instead of the fixed 128.
        TweenScale ts = Icon.gameObject.GetComponent<TweenScale>();
        if (ts != null) {
            Destroy(ts);
        }
        PlayTween.Play(true);
        Title.text = LanguageManager.GetLanguage(1938);
        TextLable.text = LanguageManager.GetLanguage(1939);
        Icon.mainTexture = ResManager.GetResouse<Texture2D>("xiaohuonghua");
        Icon.MakePixelPerfect();
    }

    public void ShowChuanQi() {
        TweenScale ts = Icon.gameObject.GetComponent<TweenScale>();
        if (ts != null) {
            Destroy(ts);
        }
        // Switches to the alternate layout: the alternate group is shown and the regular root
        // hidden, and only the alternate title, text and icon are filled.
        ChuanQiObj.SetActive(true);
        RootObj.SetActive(false);
        PlayTween.Play(true);
        ChuanQiTitle.text = LanguageManager.GetLanguage(4860);
        ChuanQiTextLable.text = LanguageManager.GetLanguage(4861);
        ChuanQiIcon.mainTexture = ResManager.GetResouse<Texture2D>("xunzhang");
    }
}
