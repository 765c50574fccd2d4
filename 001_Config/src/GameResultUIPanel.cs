/*
 * Shows the local player's end-of-game figures and restart, share and exit buttons. Awake finds
 * the labels by path and tags each GameResultButton with its ButtonType; Open fills the labels
 * from PlayerManager, and Update rewrites the remaining-time label every half second.
 */
using UnityEngine;
using usercmd;

public class GameResultUIPanel : BaseUIPanel
{
    public UILabel TopEndLabel;
    public UILabel TopWightLable;
    public UILabel TopEatLabel;
    public UILabel TopTimeLabel;
    public GameObject ExitGO;
    public UILabel GameTimeLable;

	/// <summary>
	/// Time.time of the last time-label update; Update writes again only once more than 0.5 s have
	/// passed.
	/// </summary>
	float lasttime = 0;

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.GameResult;

        addScript();

        // Static reference shared by every GameResultButton, assigned after addScript adds them.
        GameResultButton.SelfPanel = this;


    }

    void addScript()
    {
        TopEndLabel = this.Get<UILabel>(Get("Root/TopEnd"));
        TopWightLable = this.Get<UILabel>(Get("Root/Wight/Num"));
        TopEatLabel = this.Get<UILabel>(Get("Root/Eat/Num"));
        TopTimeLabel = this.Get<UILabel>(Get("Root/Time/Num"));
        GameResultButton but = this.Add<GameResultButton>(Get("Root/Group/RestartName"));
        but.Button = GameResultButton.ButtonType.RestartGame;
        but = this.Add<GameResultButton>(Get("Root/Group/Share"));
        but.Button = GameResultButton.ButtonType.ShareGame;
        but = this.Add<GameResultButton>(Get("Root/Group/Exit"));
        // Kept so RefreshPanel can hide the exit button.
        this.ExitGO = Get("Root/Group/Exit").gameObject;
        but.Button = GameResultButton.ButtonType.Exit;

        var reference = this.GetComponent<UIReference>();
        if (reference != null)
        {
            GameTimeLable = reference.ObjectList[0].GetComponent<UILabel>();
        }
    }

    public override void Open()
    {
        base.Open();
        this.RefreshPanel();
    }

    void RefreshPanel()
    {
        // The exit button is shown only in free rooms.
        this.ExitGO.SetActive(PlayerManager.instance.curRoomType == RoomType.Free);
        TopWightLable.text = QQMath.GetWight(PlayerManager.instance.MaxWight);
        // The eater's name gets its own NGUI colour tags inside language entry 112, and the outer
        // colour wraps the whole line.
        TopEndLabel.text = "[859c72]" + LanguageManager.GetLanguage("112", "[-][ff8d87]" + PlayerManager.instance.EatedName + "[-][859c72]") + "[-]";
        TopEatLabel.text = PlayerManager.instance.MaxEat.ToString();
        // Uses AliveTime when it is above 0; otherwise it uses seconds since StartTime, so
        // Time.time 95.7 with StartTime 20 gives 75.
        TopTimeLabel.text = QQMath.GetTime(PlayerManager.instance.AliveTime > 0 ? PlayerManager.instance.AliveTime : (uint)(Time.time - PlayerManager.instance.StartTime));
		GameTimeLable.text = QQMath.GetCountTime(PlayerManager.instance.GetLastTime());
    }
	
	public void Update(){
		if(Time.time-lasttime>0.5f){
			GameTimeLable.text = QQMath.GetCountTime(PlayerManager.instance.GetLastTime());
			lasttime = Time.time;
		}
	}

    public void RestartGame()
    {
        // Asks the server to respawn under the stored player name.
        NetworkUpdater.instance.MsgRelife(LocalDataManager.PlayerName);
    }
    public void ShareGame()
    {
        ShareTool.Instance.shareContent = ShareTextTool.GetShareTextTimeOut(false);
        ShareUIPopPanel.EndType = 0;
        UICenter.instance.OpenPopPanel(UIPopPanelType.ShareUIPanel);
    }

    public void Exit()
    {
        PlayerManager.instance.LeaveRoom();
    }
}
