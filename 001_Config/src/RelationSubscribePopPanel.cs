/*
 * Lets the player choose subscription updates for one other player, with an online toggle and a
 * game toggle. The caller sets the three static fields before opening the panel through UICenter.
 * Open copies those values into the toggles, and the confirm button sends the choices back. The
 * close button, the background and the confirm button all close the panel by opening the None pop
 * panel.
 */
using System.IO.IsolatedStorage;
using UnityEngine;

public class RelationSubscribePopPanel : BaseUIPopPanel {

    private GameObject closeBtn;
    private GameObject CloseBG;
    private GameObject sureBtn;
    private UIToggle OnlineToggle;
    private UIToggle GameToggle;
    /// <summary>
    /// Values taken from the server, where 1 turns the toggle on and any other value leaves it off.
    /// </summary>
    public static uint OnlineToggleValue = 0;
    public static uint GameToggleValue = 0;
    public static ulong CheckID = 0;
	public override void Awake () {
		base.Awake();
        var re = GetComponent<UIReference>();
        if (re != null) {
            closeBtn = re.ObjectList[0];
            closeBtn.AddComponent<MyUIButtonListener>().onClick = go => {
		        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
	        };
            CloseBG = re.ObjectList[1];
            CloseBG.AddComponent<MyUIButtonListener>().onClick = go =>
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            };
            sureBtn = re.ObjectList[2];
            sureBtn.AddComponent<MyUIButtonListener>().onClick = go => {
                int value1 = OnlineToggle.value ? 1 : 0;
                int value2 = GameToggle.value ? 1 : 0;
                // Sends each toggle as 1 or 0 together with CheckID; the panel closes right away
                // without waiting for the reply, and the reply only shows a message on success.
                NetworkUpdater.instance.RetSubscribeDynamic((err) =>
                {
                    if (err != null && err.RetCode == 0)
                    {
                        PopMessageUIItem.Show("订阅完成",  PopMessageUIItem.PopType.Success);   
                    }
                }, value1, value2, CheckID);
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
	        };
            OnlineToggle = re.ObjectList[3].GetComponent<UIToggle>();
            GameToggle = re.ObjectList[4].GetComponent<UIToggle>();
            
        }
	}

    public override void Open()
    {
        base.Open();
        OnlineToggle.value = (OnlineToggleValue == 1) ? true : false;
	    GameToggle.value = GameToggleValue == 1 ? true : false;
    }
}
