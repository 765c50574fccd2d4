/*
 * VIP tab of the recharge window. Awake creates a VIPDisplayUIPanel under this object, and Open
 * passes through to it. The static RefreshUI redraws the display only while this tab is active in
 * the hierarchy.
 */
using UnityEngine;
using usercmd;
using Config.ConfigObj;

public class BuyVIPUIPanel : BaseUIPanel
{


    public static BuyVIPUIPanel Instance { get; private set; }

    private VIPDisplayUIPanel mVIPDisplayUIPanel;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        var r = GetComponent<UIReference>();
        mVIPDisplayUIPanel = VIPDisplayUIPanel.Init(transform);
    }

    public static void RefreshUI()
    {
        if (Instance != null && Instance.gameObject.activeInHierarchy == true)
        {
            Instance.mVIPDisplayUIPanel.RefreshUI();
        }
    }

    public override void Open()
    {
        base.Open();
        mVIPDisplayUIPanel.Open();
    }

    public override void Close()
    {
        base.Close();
    }
}
