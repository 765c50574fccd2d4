using UnityEngine;
using usercmd;

// The pop-up shown when a flash match cannot start at once: the reason (ErrCode of RetQuickTicket), the ticket list
// and the way to the ticket screen.
public class FlashStartUIPopPanel : BaseUIPopPanel
{
    public static FlashStartUIPopPanel instance;
    public static int ErrCode;

    public RetTicketList ListItems = new RetTicketList();
    UILabel TipLabel;
    UILabel TicketLabel;

    public override void Awake()
    {
        base.Awake();
        instance = this;
        curPanel = UIPopPanelType.FlashStart;
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (go) => { UICenter.instance.OpenPopPanel(UIPopPanelType.None); };
            TipLabel = r.ObjectList[1].GetComponent<UILabel>();
            TicketLabel = r.ObjectList[2].GetComponent<UILabel>();
            r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = (go) => { UICenter.instance.OpenPopPanel(UIPopPanelType.GetBBTPopPanel); };
            // The ticket screen (TicketUIPanel reads ListItems; its return opens this pop again).
            r.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                UICenter.instance.ChangePanel(UIPanelType.TicketPanel);
            };
        }
    }

    public override void Open()
    {
        base.Open();
        TipLabel.text = ErrCode == 0 ? string.Empty : LanguageManager.GetLanguage(ErrCode.ToString());
        NetworkUpdater.instance.RetTicketList((list, err) =>
        {
            if (err != null || list == null)
            {
                return;
            }
            ListItems = list;
            UINetData.Instance.TicketCount = list.TicketNum;
            UINetData.Instance.BBtCount = (int)list.EMoney;
            UINetData.Instance.DiYongQuanCount = (int)list.ECoupon;
            TicketLabel.text = list.TicketNum.ToString();
        });
    }
}
