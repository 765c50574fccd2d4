/*
 * Popup frame around a ZhanDuiDIYPage. Show creates the single instance under the UI root on first
 * use, stores the caller's callback and opens it. Awake attaches the DIY page to a child object
 * and binds two close buttons and an OK button that forwards to the page's OnOK.
 */
using UnityEngine;

public class ZhanDuiLogoPop : BasePanel
{
    #region 单例
    static ZhanDuiLogoPop instance;
    System.Action OnUpdate;
    ZhanDuiDIYPage DIYPage;

    static void Init()
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("ZhanDuiLogoPop");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<ZhanDuiLogoPop>();
            LanguageManager.FilterUILable(go.transform);
        }
    }

    public static void Show(System.Action update)
    {
        Init();
        instance.OnUpdate = update;
        instance.Open();
    }
    #endregion

    #region 显示
    public override void Awake()
    {
        base.Awake();
        UIReference Reference = base.GetComponent<UIReference>();
        if (Reference != null)
        {

            Reference.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (go) => { Close(); };
            Reference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (go) => { Close(); };
            Reference.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = OnOK;
            // The page is added here, so its own Awake has wired the swatches before Open calls
            // DIYPage.Open.
            DIYPage = Reference.ObjectList[5].AddComponent<ZhanDuiDIYPage>();
        }
    }

    public override void Open()
    {
        base.Open();
        BasePanel.curPopTempPanel = this;
        DIYPage.Open();
        // The page's success callback runs the caller's OnUpdate and then Close, which destroys
        // this popup. OnUpdate is invoked without a null check, so Show needs a non-null callback.
        DIYPage.OnUpdate = () => { OnUpdate(); Close(); };
    }

    public override void Close()
    {
        base.Close();
        // Destroying on close means each Show builds a fresh popup and a fresh DIY page.
        Destroy(gameObject);
    }
    #endregion

    public void OnOK(GameObject go)
    {
        DIYPage.OnOK();
    }
}
