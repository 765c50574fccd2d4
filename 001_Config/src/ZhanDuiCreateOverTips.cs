/*
 * Shows a one-off result popup for a corps, given as a CorpInfo plus an integer type, and runs an
 * optional callback when it closes. Show builds the panel from a prefab on first use, stores its
 * arguments on the single instance and then opens it. Open reads that stored CorpInfo to load the
 * icon, the level frame and the trimmed name, and fills the title and six description labels from
 * language keys chosen by the type. Any of the three close buttons tears the panel down and
 * destroys it, so the next Show builds a fresh one.
 */
using UnityEngine;
using usercmd;
using LitJson;

public class ZhanDuiCreateOverTips : BasePanel
{
    /// <summary>
    /// Single shared panel; it stays null until the first Show, and becomes null-equal again once
    /// Close has destroyed its GameObject, which lets Init rebuild it.
    /// </summary>
    static ZhanDuiCreateOverTips instance;

    UITexture ZhanduiIcon;
    UITexture zhanduiBox;
    UILabel zhanduiName;
    UILabel Title;
    UILabel Des0;
    UILabel Des1;
    UILabel Des2;
    UILabel Des3;
    UILabel Des4;
    UILabel Des5;
    public System.Action OnClose;

    /// <summary>
    /// Both are written by Show just before Open runs, so Open always reads the values from the
    /// current call, not from an earlier one.
    /// </summary>
    CorpInfo CurCorpInfo;
    int curType = 0;

    /// <summary>
    /// Builds the popup once: it loads the prefab, parents it under the UI root with zero position
    /// and unit scale, and attaches this component. AddComponent runs Awake immediately on an
    /// active object, so label references are wired before Show uses them.
    /// </summary>
    static void Init()
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("ZhanDuiCreateOverTips");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<ZhanDuiCreateOverTips>();
            LanguageManager.FilterUILable(go.transform);
        }
    }

    /// <summary>
    /// The order matters: the callback, type and corps info are stored before Open, because Open
    /// reads CurCorpInfo and curType at once.
    /// </summary>
    public static void Show(CorpInfo curcorpinfo, int type, System.Action onclose)
    {
        Init();
        instance.OnClose = onclose;
        instance.curType = type;
        instance.CurCorpInfo = curcorpinfo;
        instance.Open();
    }

    /// <summary>
    /// Wires the prefab's UIReference slots by fixed index: slots 0 to 2 are close buttons, and
    /// slots 4 to 13 are the icon, frame, name, description labels and title. Nothing is wired when
    /// the UIReference component is absent.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        UIReference reference = GetComponent<UIReference>();
        if (reference != null)
        {
            reference.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                Close();
            };
            reference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                Close();
            };
            reference.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                Close();
            };

            ZhanduiIcon = reference.ObjectList[4].GetComponent<UITexture>();
            zhanduiBox = reference.ObjectList[5].GetComponent<UITexture>();
            zhanduiName = reference.ObjectList[6].GetComponent<UILabel>();
            // The title sits in slot 13, after the six description slots 7 to 12.
            Title = reference.ObjectList[13].GetComponent<UILabel>();
            Des0 = reference.ObjectList[7].GetComponent<UILabel>();
            Des1 = reference.ObjectList[8].GetComponent<UILabel>();
            Des2 = reference.ObjectList[9].GetComponent<UILabel>();
            Des3 = reference.ObjectList[10].GetComponent<UILabel>();
            Des4 = reference.ObjectList[11].GetComponent<UILabel>();
            Des5 = reference.ObjectList[12].GetComponent<UILabel>();
        }
    }

    /// <summary>
    /// Fills the panel from CurCorpInfo each time it opens; the icon texture arrives later through
    /// the download callback, while the frame and name are set at once.
    /// </summary>
    public override void Open()
    {
        base.Open();
        curPopTempPanel = this;
        DXLoad.instance.DownLoadZhanDuiIcon(CurCorpInfo.ClassicLogo, CurCorpInfo.Logo, (tex) =>
        {
            ZhanduiIcon.mainTexture = tex;
        });
        // The frame texture name is the level appended to a prefix, e.g. Level 3 gives "zdbox_3".
        zhanduiBox.mainTexture = ResManager.GetResouse<Texture2D>("zdbox_" + CurCorpInfo.Level);

        zhanduiName.text = UICenter.Trim(CurCorpInfo.Name, true);

        // Types 0 and 1 differ only in the first description key. Any type other than 0 to 3
        // leaves every label with its prefab text.
        switch(curType)
        {
            case 0://首次声明战队
                    Title.text = LanguageManager.GetLanguage("L0277");
                    Des0.text = LanguageManager.GetLanguage("L0278");
                    Des1.text = LanguageManager.GetLanguage("L0279");
                    Des2.text = LanguageManager.GetLanguage("L0280");
                    Des3.text = LanguageManager.GetLanguage("L0281");
                    Des4.text = LanguageManager.GetLanguage("L0282");
                    Des5.text = LanguageManager.GetLanguage("L0283");
                break;
            case 1://创建战队
                    Title.text = LanguageManager.GetLanguage("L0277");
                    Des0.text = LanguageManager.GetLanguage("L0293");
                    Des1.text = LanguageManager.GetLanguage("L0279");
                    Des2.text = LanguageManager.GetLanguage("L0280");
                    Des3.text = LanguageManager.GetLanguage("L0281");
                    Des4.text = LanguageManager.GetLanguage("L0282");
                    Des5.text = LanguageManager.GetLanguage("L0283");
                break;
            case 2://恢复战队
                    // Type 2 sets text only when the member type is Leader; for anyone else the
                    // labels are not touched.
                    if (CurCorpInfo.MemType == (uint)CorpMemberType.Leader)
                    {
                        if (CurCorpInfo.Level > 0)
                        {
                            Title.text = LanguageManager.GetLanguage("L0309");
                            Des0.text = LanguageManager.GetLanguage("L0313");
                            Des1.text = LanguageManager.GetLanguage("L0310");
                            Des2.text = LanguageManager.GetLanguage("L0300");
                            Des3.text = LanguageManager.GetLanguage("L0311");
                            Des4.text = LanguageManager.GetLanguage("L0305");
                            Des5.text = LanguageManager.GetLanguage("L0307");
                        }
                        else
                        {
                            Title.text = LanguageManager.GetLanguage("L0309");
                            Des0.text = LanguageManager.GetLanguage("L0308");
                            Des1.text = LanguageManager.GetLanguage("L0279");
                            Des2.text = LanguageManager.GetLanguage("L0280");
                            Des3.text = LanguageManager.GetLanguage("L0305");
                            Des4.text = LanguageManager.GetLanguage("L0307");
                            Des5.text = LanguageManager.GetLanguage("L0306");
                        }
                    }
                break;
            case 3://退回战队
                    // Type 3 shares its title, which gets the corps name filled in, and its first
                    // three lines across both branches; the level only changes the last three
                    // lines.
                    if (CurCorpInfo.Level > 0)
                    {
                        Title.text = LanguageManager.GetLanguage("L0298", CurCorpInfo.Name);
                        Des0.text = LanguageManager.GetLanguage("L0299");
                        Des1.text = LanguageManager.GetLanguage("L0294");
                        Des2.text = LanguageManager.GetLanguage("L0295");
                        Des3.text = LanguageManager.GetLanguage("L0300");
                        Des4.text = LanguageManager.GetLanguage("L0305");
                        Des5.text = LanguageManager.GetLanguage("L0306");
                    }
                    else
                    {
                        Title.text = LanguageManager.GetLanguage("L0298", CurCorpInfo.Name);
                        Des0.text = LanguageManager.GetLanguage("L0299");
                        Des1.text = LanguageManager.GetLanguage("L0294");
                        Des2.text = LanguageManager.GetLanguage("L0295");
                        Des3.text = LanguageManager.GetLanguage("L0279");
                        Des4.text = LanguageManager.GetLanguage("L0296");
                        Des5.text = LanguageManager.GetLanguage("L0297");
                    }
                break;
        }
    }

    /// <summary>
    /// Runs the base close first, then the callback, then destroys the GameObject, so the callback
    /// still runs while the panel object exists.
    /// </summary>
    public override void Close()
    {
        base.Close();
        if (OnClose != null)
            OnClose();
        GameObject.Destroy(gameObject);
    }
}
