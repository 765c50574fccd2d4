/*
 * Recharge pop-up with three tabs: mushrooms, VIP and prize pool. Awake attaches the three
 * sub-panels and the tab buttons. Each tab handler records the tab in the static CurTabel,
 * underlines that tab's label and opens only its own sub-panel. Show sets the tab and a one-shot
 * close callback before opening the pop-up. Open then selects that tab, and Close resets it to the
 * mushroom tab.
 */
using UnityEngine;
using Config.ConfigObj;

public class RechargeUIPanel : BaseUIPopPanel
{
    public static RechargeUIPanel Instance { get; private set; }

    /// <summary>
    /// Static, so a tab set by Show before the pop-up exists is still there when Open runs. 1 is
    /// mushrooms, 2 is VIP and 3 is the prize pool.
    /// </summary>
    private static int CurTabel = 1;

    private BuyVIPUIPanel mBuyVIPUIPanel;

    private BuyMushroomUIPanel mBuyMushroomUIPanel;

    private JiangJinChiPanel mJiangjinChiPanel;

    private UILabel BuyMushroomTabel;
    private UILabel BuyVipTabel;
	private UILabel JiangJinTable;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        curPanel = UIPopPanelType.RechargeUIPanel;
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            // Slots 0 and 1 are both wired to CloseUI, so either one dismisses the pop-up.
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick =(go)=> { CloseUI(); };
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (go) => { CloseUI(); };
            mBuyVIPUIPanel = r.ObjectList[2].AddComponent<BuyVIPUIPanel>();
            mBuyMushroomUIPanel = r.ObjectList[3].AddComponent<BuyMushroomUIPanel>();
            r.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = BuyMushroomClick;
            r.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = BuyVipClick;
			r.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = JiangJinClick;
            BuyMushroomTabel = r.Get<UILabel>(4);
            BuyVipTabel = r.Get<UILabel>(5);
			JiangJinTable = r.Get<UILabel>(6);
			mJiangjinChiPanel = r.ObjectList[7].AddComponent<JiangJinChiPanel>();

		}
    }

    public override void Open()
    {
        base.Open();
        // When the OpenVip setting is not 1, the VIP tab is hidden and a requested VIP tab falls
        // back to mushrooms.
        if (Config.ConfigObj.GameConfig.Check("OpenVip", 1))
        {
            BuyVipTabel.gameObject.SetActive(true);
        }
        else
        {
            BuyVipTabel.gameObject.SetActive(false);
            CurTabel = 1;
        }
        // Only tabs 1 and 2 are selected here; any other value leaves the sub-panels as they were.
        switch (CurTabel)
        {
            case 1:
                Instance.BuyMushroomClick(null);
                break;
            case 2:
                Instance.BuyVipClick(null);
                break;
        }
    }

    public override void Close()
    {
        CurTabel = 1;
        base.Close();
    }

    static System.Action OnClose;

    public static void Show(int tabel, System.Action onclose = null)
    {
        CurTabel = tabel;
        OnClose = onclose;
        UICenter.instance.OpenPopPanel(UIPopPanelType.RechargeUIPanel);
    }

    public void CloseUI()
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        // The callback is cleared after it runs, so it fires once per Show.
        if(OnClose != null)
        {
            OnClose();
            OnClose = null;
        }
    }

    void BuyMushroomClick(GameObject obj)
    {
        CurTabel = 1;
        RefreshPanel();
        mBuyMushroomUIPanel.Open();
        mBuyVIPUIPanel.Close();
        mJiangjinChiPanel.Close();
    }

    void BuyVipClick(GameObject obj)
    {
        CurTabel = 2;
        RefreshPanel();
        mBuyVIPUIPanel.Open();
        mBuyMushroomUIPanel.Close();
		mJiangjinChiPanel.Close();
	}

	private void JiangJinClick(GameObject obj)
	{
		CurTabel = 3;
		RefreshPanel();
		mJiangjinChiPanel.Open();
		mBuyVIPUIPanel.Close();
		mBuyMushroomUIPanel.Close();
	}

	void RefreshPanel()
    {
        // The [u] markup underlines the active tab's text in the NGUI label; the other tabs show
        // plain text.
        BuyMushroomTabel.text = CurTabel == 1 ?
            string.Format("[u]{0}[/u]", LanguageManager.GetLanguage(4883))
            : LanguageManager.GetLanguage(4883);
        BuyVipTabel.text = CurTabel == 2 ?
            string.Format("[u]{0}[/u]", LanguageManager.GetLanguage(4882))
            : LanguageManager.GetLanguage(4882);
		JiangJinTable.text = CurTabel == 3 ?
			string.Format("[u]{0}[/u]", LanguageManager.GetLanguage(7967))
			: LanguageManager.GetLanguage(7967);
	}
}
