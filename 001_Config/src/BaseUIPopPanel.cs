/*
 * Base of the pop-ups, with a one-slot queue. DelayOpen opens a pop-up at once when none is
 * showing; otherwise it stores the type for TakeDelayOpen to hand out later.
 */
using UnityEngine;

// Base of the pop-up panels that UICenter opens over the current screen (one current: UICenter.instance.CurUIPopPanel).
public class BaseUIPopPanel : BasePanel
{
    // LBS定位请求的来源 (NetworkUpdater.GetGPS的_getGPSType)
    public static class LBSType
    {
        public const int Normal = 0;
        public const int yao = 1;
        public const int Radar = 2;
    }

    /// <summary>
    /// There is only one slot, so a second DelayOpen before the first is taken replaces it.
    /// </summary>
    static UIPopPanelType delayType = UIPopPanelType.None;

    // 当前弹窗关闭后再打开
    public static void DelayOpen(UIPopPanelType type)
    {
        if (UICenter.instance.CurUIPopPanel == UIPopPanelType.None)
        {
            UICenter.instance.OpenPopPanel(type);
        }
        else
        {
            delayType = type;
        }
    }

    public static UIPopPanelType TakeDelayOpen()
    {
        // Reading also clears the slot, so each stored type is returned once.
        UIPopPanelType type = delayType;
        delayType = UIPopPanelType.None;
        return type;
    }

    public UIPopPanelType curPanel = UIPopPanelType.None;

    public override void Close()
    {
        base.Close();
        gameObject.SetActive(false);
    }
}
