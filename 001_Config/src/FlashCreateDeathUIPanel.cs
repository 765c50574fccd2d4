/*
 * Shows the end-of-round panel for a created room in one of two modes, chosen by the static
 * isDeath flag, and both modes display the static Rank. Open reads those statics, so they must be
 * set before the panel opens. In death mode, continue calls WatchFirst; in the other mode it
 * leaves the room, just like the exit button.
 */
using UnityEngine;
using usercmd;
using Config;

public class FlashCreateDeathUIPanel : BaseUIPanel
{
    public GameObject ExitGO;
    public GameObject CotinueGO;
    public UILabel RankLable;
    public UILabel TopLable;
    public UILabel CotinueLable;
    public static uint Rank;

    public static bool isDeath = true;
    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.FlashCreateDeath;
        UIReference init = this.GetComponent<UIReference>();
        if (init != null)
        {
            ExitGO = init.ObjectList[3];
            CotinueGO = init.ObjectList[0];
            CotinueLable = init.ObjectList[1].GetComponent<UILabel>();
            RankLable = init.ObjectList[2].GetComponent<UILabel>();
            TopLable = init.ObjectList[4].GetComponent<UILabel>();
            ExitGO.AddComponent<MyUIButtonListener>().onClick = ExitClick;
            CotinueGO.AddComponent<MyUIButtonListener>().onClick = ContinueClick;

        }
    }

    public override void Open()
    {
        base.Open();     
        if (isDeath)
        {
            // Fills language entry 112 with the eater's name in its own color, and wraps the
            // result in color tags for the rest of the line.
            TopLable.text = "[859c72]"
                + LanguageManager.GetLanguage("112", "[-][ff8d87]" +
                    PlayerManager.instance.EatedName + "[-][859c72]")
                + "[-]";

            CotinueLable.text = LanguageManager.GetLanguage(4048);
        }
        else
        {
            TopLable.text = "[859c72]" +  LanguageManager.GetLanguage(4047) + "[-]";
            // In the non-death mode the continue caption is text 198 when EndRoomisRealSelf is
            // true, otherwise 4065. Either way, the button exits the room.
            if (PlayerManager.instance.EndRoomisRealSelf)
            {
                CotinueLable.text = LanguageManager.GetLanguage(198);
            }
            else
            {
                CotinueLable.text = LanguageManager.GetLanguage(4065);
            }
        }
        RankLable.text = Rank.ToString();
    }
    public override void Close()
    {
        base.Close();
    }
    public void ExitClick(GameObject go)
    {
        PlayerManager.instance.LeaveRoom();
    }

    public void ContinueClick(GameObject go)
    {
        if (isDeath)
        {
            PlayerManager.instance.WatchFirst();
        }
        else
        {
            ExitClick(null);
        }
    }
}
