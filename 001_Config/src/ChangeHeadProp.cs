/*
 * Head-settings popup with two tabs, one for the icon page and one for the honor-circle page. It
 * is created once under the UI root and destroyed on close. DoomTxt is the single tab switch: it
 * records the tab in static curButtonType, underlines the active tab label, opens that page and
 * closes the other. Show stores a callback that the child pages fire through OnSeted after a
 * successful server change. ChangeHeadButton components send their clicks back through the static
 * SelfPanel.
 */
using UnityEngine;

public class ChangeHeadProp : BaseUIPopPanel
{
    public static ChangeHeadButton.ButtonType curButtonType = ChangeHeadButton.ButtonType.ChangeIcon;
    private static ChangeHeadProp instance;
    public static ChangeHeadProp Instant { get { return instance; } }
    private UILabel mIconBtnLabel;
    private UILabel mCicleBtnLabel;
    private ChangeHonorCirclePage mChangeHonorCirclePanel;
    private ChangeIconPopPage mChangeIconPopPanel;


    private int currentItemIndex = 0;

    private static void Init()
    {
        if (instance == null)
        {
            GameObject tmpobj = ResManager.GetGameObj("ChangeHeadProp");
            tmpobj.transform.parent = UICenter.instance.Root;
            tmpobj.transform.localPosition = Vector3.zero;
            tmpobj.transform.localScale = Vector3.one;
            instance = tmpobj.AddComponent<ChangeHeadProp>();
            LanguageManager.FilterUILable(tmpobj.transform);
        }
    }


    /// <summary>
    /// Each Show replaces the previously stored callback.
    /// </summary>
    public static void Show(System.Action onset)
    {
        Init();
        instance.Open();
        instance.OnSetedOK = onset;
    }

    public override void Awake()
    {
        base.Awake();


        // SelfPanel is set before any ChangeHeadButton is added, so every button reaches this
        // instance.
        ChangeHeadButton.SelfPanel = this;
        curPanel = UIPopPanelType.ChangeHeadProp;
        UIReference reference = GetComponent<UIReference>();
        if (reference != null)
        {
            mIconBtnLabel = reference.ObjectList[1].GetComponent<UILabel>();
            mCicleBtnLabel = reference.ObjectList[2].GetComponent<UILabel>();

            // Both slot 0 and slot 5 act as close buttons.
            ChangeHeadButton tmpComponent = reference.ObjectList[0].AddComponent<ChangeHeadButton>();
            tmpComponent.Button = ChangeHeadButton.ButtonType.CloseHeadPanel;

            tmpComponent = reference.ObjectList[5].AddComponent<ChangeHeadButton>();
            tmpComponent.Button = ChangeHeadButton.ButtonType.CloseHeadPanel;

            ChangeHeadButton tmpIconBtn = reference.ObjectList[1].AddComponent<ChangeHeadButton>();
            tmpIconBtn.Button = ChangeHeadButton.ButtonType.ChangeIcon;

            ChangeHeadButton tmpCircleBtn = reference.ObjectList[2].AddComponent<ChangeHeadButton>();
            tmpCircleBtn.Button = ChangeHeadButton.ButtonType.ChangeHonorCircle;

            mChangeIconPopPanel = reference.ObjectList[3].AddComponent<ChangeIconPopPage>();
            mChangeHonorCirclePanel = reference.ObjectList[4].AddComponent<ChangeHonorCirclePage>();
        }
    }

    public override void Open()
    {
        base.Open();
        // Every open starts on the icon tab.
        DoomTxt(ChangeHeadButton.ButtonType.ChangeIcon);
    }

    public override void Close()
    {
        base.Close();
        Destroy(this.gameObject);
    }

    public void DoomTxt(ChangeHeadButton.ButtonType type)
    {
        curButtonType = type;
        // Exactly one label is underlined and exactly one page is opened, the one whose type
        // matches.
        SetDoom(mIconBtnLabel, LanguageManager.GetLanguage("1718"), type.Equals(ChangeHeadButton.ButtonType.ChangeIcon));
        SetDoom(mCicleBtnLabel, LanguageManager.GetLanguage("1719"), type.Equals(ChangeHeadButton.ButtonType.ChangeHonorCircle));
        SetDoom(mChangeIconPopPanel, type.Equals(ChangeHeadButton.ButtonType.ChangeIcon));
        SetDoom(mChangeHonorCirclePanel, type.Equals(ChangeHeadButton.ButtonType.ChangeHonorCircle));
    }

    public void SetDoom(UILabel label, string name, bool doom)
    {
        // The [u]...[/u] tags are NGUI markup that underlines the active tab's text.
        label.text = doom ? "[u]" + name + "[/u]" : name;
    }
    public void SetDoom(BasePanel panel, bool doom)
    {
        if (doom) panel.Open(); else panel.Close();
    }

    /// <summary>
    /// Both tab handlers simply switch to the type the button passed.
    /// </summary>
    public void OnChangeIcon(ChangeHeadButton.ButtonType type)
    {
        DoomTxt(type);
    }

    public void OnChangeHonorCircle(ChangeHeadButton.ButtonType type)
    {
        DoomTxt(type);
    }

    public void OnCloseHeadPanel()
    {
        Close();
    }



    #region 外部接口
    public void OnSeted()
    {
        // Calling it with no callback stored does nothing.
        if (OnSetedOK != null)
        {
            OnSetedOK();
        }
    }

    System.Action OnSetedOK;
    #endregion



}
