/*
 * Times out the ready screen: after 8.5 s open, it returns to GameName, disconnects and starts a
 * reconnect check showing ToReconectBoxPanel.
 */
using UnityEngine;

public class ReadyUIPanel : BaseUIPanel
{
    float OverTime = TotalTime;
    const float TotalTime = 8.5f;
    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.ReadyGame;
    }

    public override void Open()
    {
        base.Open();
        OverTime = TotalTime;
    }
	// Update is called once per frame
	public override void Update ()
	{

	    OverTime -= Time.deltaTime;
	    if (OverTime < 0)
	    {
	        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            UICenter.instance.ChangePanel(UIPanelType.GameName);
	        // Reset here so the timeout fires once per 8.5 s rather than every frame while the
	        // panel stays active.
	        OverTime = TotalTime;
	        NetManager.instance.Disconnect(true);
	        NetworkUpdater.instance.StopAllCoroutines();
	        NetworkUpdater.instance.RetCheckConnect(ToReconectBoxPanel.Show);
	    }
	}
}
