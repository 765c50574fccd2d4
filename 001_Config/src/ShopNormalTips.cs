/*
 * Shows a detail popup for a shop item id and picks the popup from the item's EquipType. Show
 * looks up the ShopConfig. Types 2, 3, 4 and 11 go to a panel built on demand from the
 * "ShopNormalTips" prefab. Types 7 and 13 go to ShopShellTips, except type 7 with no SourceItem,
 * which goes to EquipInfoTips. All other types go to EquipInfoTips too. Awake binds widgets from
 * fixed UIReference.ObjectList slots, Open fills them from CurID, which Show must set first, and
 * Close destroys the panel.
 */
using UnityEngine;
using Config.ConfigObj;

public class ShopNormalTips : BasePanel
{
    private static ShopNormalTips instance;
    /// <summary>
    /// EquipType values shown by this panel; Open has a switch case for each of them, so adding a
    /// value here needs a matching case there.
    /// </summary>
    private static System.Collections.Generic.List<int> NomalType = new System.Collections.Generic.List<int>() { 2, 3, 4, 11 };
    /// <summary>
    /// EquipType values handed to ShopShellTips by Show, apart from the type 7 exception below.
    /// </summary>
    private static System.Collections.Generic.List<int> ShellType = new System.Collections.Generic.List<int>() { 7, 13 };



    UILabel Title;
    UITexture ballTexture;
    UILabel Name;
    UILabel Des;
    UILabel QualityCount;
    UITexture QualitySprite;
    GameObject curEffectGo;
    Transform effectTF;
    GameObject BlackGO;
    UILabel ShopLevel;
    Animation ballAnimation;

    GameObject JueBanGO;
    int CurID;
    ShopConfig CurConfig;
    int iconid = 0;
    private static void Init()
    {
        // instance is a Unity object, so once Close has destroyed its GameObject this test reads
        // null and the next Show rebuilds the panel.
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("ShopNormalTips");
            go.transform.parent = UICenter.instance.Root2;
            go.transform.localPosition = new Vector3(0, 0, -200);
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<ShopNormalTips>();
            LanguageManager.FilterUILable(go.transform);
        }
    }
    public static void Show(int id)
    {
        ShopConfig shopConfig = ShopConfig.getEquip(id);
        if (NomalType.Contains(shopConfig.EquipType))
        {
            Init();
            // Open reads CurID, so it has to be set before Open is called.
            instance.CurID = id;
            instance.Open();
        }
        else if (ShellType.Contains(shopConfig.EquipType))
        {
            // Type 7 with an empty SourceItem list falls back to EquipInfoTips; type 13 always
            // reaches ShopShellTips.
            if (shopConfig.EquipType == 7 && shopConfig.SourceItem.Count == 0)
            {
                EquipInfoTips.instance.Show(id);
            }
            else
            {
                ShopShellTips.Show(id);
            }
        }
        else
        {
            EquipInfoTips.instance.Show(id);
        }
    }

    public override void Awake()
    {
        base.Awake();
        UIReference UI = GetComponent<UIReference>();
        if (UI != null)
        {
            // The ObjectList indices must match the prefab's UIReference order: slot 0 is the
            // close button, and the rest are bound below out of index order.
            NGUITools.AddMissingComponent<MyUIButtonListener>(UI.ObjectList[0]).onClick = (go) => { Close(); };
            Name = UI.ObjectList[1].GetComponent<UILabel>();
            Des = UI.ObjectList[2].GetComponent<UILabel>();
            QualityCount = UI.ObjectList[5].GetComponent<UILabel>();
            QualitySprite = UI.ObjectList[4].GetComponent<UITexture>();
            ballTexture = UI.ObjectList[3].GetComponent<UITexture>();
            // AddMissingComponent guarantees an Animation exists on the ball texture, which the
            // type 3 case needs to add and play clips.
            ballAnimation = NGUITools.AddMissingComponent<Animation>(ballTexture.gameObject);
            // Effects spawned in Open are parented under the ball texture's transform.
            effectTF = ballTexture.transform;
            BlackGO = UI.ObjectList[6];
            Title = UI.ObjectList[7].GetComponent<UILabel>();
            ShopLevel = UI.ObjectList[8].GetComponent<UILabel>();
            JueBanGO = UI.ObjectList[9];
        }
    }

    public override void Open()
    {
        base.Open();
        curPopTempPanel = this;
        CurConfig = ShopConfig.getEquip(CurID);
        Name.text = LanguageManager.GetLanguage(CurConfig.Name);
        // The level label is shown only above level 1, but its text is still set on every open.
        ShopLevel.gameObject.SetActive(CurConfig.ShopLevel > 1);
        ShopLevel.text = LanguageManager.GetLanguage(8001, CurConfig.ShopLevel);
        // Cleared first because every switch case writes Des again.
        Des.text = string.Empty;
        QualitySprite.gameObject.SetActive(CurConfig.Quality > 0);
        if (CurConfig.Quality > 0)
        {
            ShopConfig.SetQulityInfo(QualitySprite, QualityCount, CurConfig.Quality);
        }
        // Hidden by default; only cases 2 and 4 turn it back on.
        BlackGO.SetActive(false);
        JueBanGO.SetActive(ShopUIPanel.CheckJueBan(CurConfig));
        switch (CurConfig.EquipType)
        {
            case 2:
                Title.text = LanguageManager.GetLanguage(7963, LanguageManager.GetLanguage(4180));
                // The texture comes from a material named "M" plus the returned id, or "M0" when
                // the id is 0 or less; for example, id 12 loads "M12".
                iconid = CheckIcon.Instance.CheckIconWithName(LocalDataManager.PlayerName);
                ballTexture.mainTexture = ResManager.GetResouse<Material>("M" + (iconid > 0 ? iconid.ToString() : "0")).mainTexture;
                ballTexture.height = ballTexture.width = 150;
                // Case 2 loads its effect from IconP, while case 4 uses Icon; both effects are
                // skipped when the load returns null.
                curEffectGo = ResManager.GetGameObj(CurConfig.IconP);
                if (curEffectGo != null)
                {
                    curEffectGo.transform.parent = effectTF;
                    curEffectGo.transform.localScale = Vector3.one * 240f;
                    curEffectGo.transform.localPosition = new Vector3(0, 0, -0.5f);
                    // Effects are moved to the UI layer and passed through UICenter's shader and
                    // render-queue helpers, as in every case that spawns one.
                    UICenter.ChangeLayer(curEffectGo, LayerMask.NameToLayer("UI"));
                    UICenter.ResetShader(curEffectGo);
                    UICenter.AddRenderQueue(curEffectGo);
                }
                BlackGO.SetActive(true);
                Des.text = LanguageManager.GetLanguage(CurConfig.Tips);
                break;
            case 3:
                Title.text = LanguageManager.GetLanguage(7963, LanguageManager.GetLanguage(4181));
                ballTexture.transform.localScale = Vector3.one * 0.75f;
                ballTexture.height = ballTexture.width = 160;
                ballTexture.mainTexture = ResManager.GetResouse<Texture2D>(CurConfig.Icon);
                Des.text = LanguageManager.GetLanguage(CurConfig.Tips);
                // An empty Animation name means no clip is played.
                if (CurConfig.Animation.Length > 0)
                {
                    // The clip is added under its own name only when the Animation does not
                    // already hold it, then played by that name.
                    if (ballAnimation.GetClip(CurConfig.Animation) == null)
                    {
                        ballAnimation.AddClip(ResManager.GetResouse<AnimationClip>(CurConfig.Animation), CurConfig.Animation);
                    }
                    ballAnimation.Play(CurConfig.Animation);
                }
                break;
            case 4:
                Title.text = LanguageManager.GetLanguage(7963, LanguageManager.GetLanguage(4182));
                iconid = CheckIcon.Instance.CheckIconWithName(LocalDataManager.PlayerName);
                ballTexture.mainTexture = ResManager.GetResouse<Material>("M" + (iconid > 0 ? iconid.ToString() : "0")).mainTexture;
                ballTexture.height = ballTexture.width = 117;
                curEffectGo = ResManager.GetGameObj(CurConfig.Icon);
                if (curEffectGo != null)
                {
                    curEffectGo.transform.parent = effectTF;
                    curEffectGo.transform.localScale = Vector3.one * 160f;
                    curEffectGo.transform.localPosition = Vector3.zero;
                    curEffectGo.transform.localEulerAngles = new Vector3(0, 0, -22);
                    UICenter.ChangeLayer(curEffectGo, LayerMask.NameToLayer("UI"));
                    UICenter.ResetShader(curEffectGo);
                    UICenter.AddRenderQueue(curEffectGo);
                }
                BlackGO.SetActive(true);
                Des.text = LanguageManager.GetLanguage(CurConfig.Tips);
                break;
            case 11:
                Title.text = LanguageManager.GetLanguage(7963, LanguageManager.GetLanguage(4759));
                // Type 11 hides the ball texture and shows only the spawned effect.
                ballTexture.enabled = false;
                int equipLevel = CurConfig.Id % 10;
                // The last digit of Id picks the icon: when it is above 1 the item's own Icon is
                // used, otherwise the next id's. For example, 1201 gives 1 and uses config 1202's
                // Icon, while 1203 uses its own.
                curEffectGo = ResManager.GetGameObj((CurConfig.Id % 10 > 1) ? CurConfig.Icon : ShopConfig.getEquip(CurConfig.Id + 1).Icon);
                curEffectGo.transform.parent = effectTF;
                curEffectGo.transform.localPosition = Vector3.zero;
                curEffectGo.transform.localScale = Vector3.one * 100f;
                UICenter.ChangeLayer(curEffectGo, LayerMask.NameToLayer("UI"));
                UICenter.ResetShader(curEffectGo);
                UICenter.AddRenderQueue(curEffectGo);
                Des.text = LanguageManager.GetLanguage(CurConfig.Tips);
                break;
        }
    }

    public override void Close()
    {
        base.Close();
        // The panel is destroyed rather than hidden, so the next Show creates a fresh one through
        // Init.
        Destroy(gameObject);
    }


}
