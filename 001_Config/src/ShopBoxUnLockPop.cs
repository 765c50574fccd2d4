/*
 * Shows a pop-up with ways to unlock the chest boxes, created on demand under the UI root whenever
 * Show is called. Open shows exactly one of two roots depending on the OpenVip config check. Close
 * destroys the object, so the next Show builds it again.
 */
using UnityEngine;

public class ShopBoxUnLockPop : BasePanel {

    private static ShopBoxUnLockPop instance;

    GameObject Root1;
    GameObject Root2;

    /// <summary>
    /// Unity's null check is true for a destroyed object, so after Close has destroyed the pop-up
    /// this rebuilds it.
    /// </summary>
    private static void Init()
    {
        if(instance == null)
        {
            GameObject go = ResManager.GetGameObj("ShopBoxUnLockPop");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<ShopBoxUnLockPop>();

            LanguageManager.FilterUILable(go.transform);
        }
    }
    public static void Show()
    {
        Init();
        instance.Open();
    }

    public override void Awake()
    {
        base.Awake();

        var r = GetComponent<UIReference>();
        if(r!=null)
        {
            // Objects 0, 1 and 7 close the pop-up, 2 and 5 run GoTo, and 6 runs GoToVip.
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (go)=>
            {
                Close();
            };
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (go)=>
            {
                Close();
            };
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = GoTo;

            Root1 = r.ObjectList[3];
            Root2 = r.ObjectList[4];

            r.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = (go)=>
            {
                Close();
            };
            r.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = GoTo;
            r.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = GoToVip;

        }
    }

    public override void Open()
    {
        base.Open();

        curPopTempPanel = this;

        // Root2 shows when OpenVip checks as 1, and Root1 shows otherwise.
        Root1.SetActive(!Config.ConfigObj.GameConfig.Check("OpenVip", 1));
        Root2.SetActive(Config.ConfigObj.GameConfig.Check("OpenVip", 1));
    }
    public override void Close()
    {
        base.Close();

        Destroy(gameObject);
    }

    public void GoTo(GameObject go)
    {
		// When IsWaiWangbobbeta is set, only a message is shown; otherwise the current pop panel
		// is cleared before the BBT pop-up opens.
		if (!GameData.IsWaiWangbobbeta)
        {
            UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            UICenter.instance.OpenPopPanel(UIPopPanelType.GetBBTPopPanel);
        }
        else
        {
            PopMessageUIItem.Show("测试服不支持邀请获得棒棒糖", PopMessageUIItem.PopType.Success);
        }
    }
    public void GoToVip(GameObject go)
    {
        // Clears the current pop panel before opening recharge page 2.
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        RechargeUIPanel.Show(2);
    }
}
