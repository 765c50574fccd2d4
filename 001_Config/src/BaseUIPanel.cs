using UnityEngine;

// Base of the full screens that UICenter switches (one current: UICenter.instance.CurUIPanel).
public class BaseUIPanel : BasePanel
{
    public UIPanelType curPanel = UIPanelType.None;

    public override void Close()
    {
        base.Close();
        gameObject.SetActive(false);
    }
}
