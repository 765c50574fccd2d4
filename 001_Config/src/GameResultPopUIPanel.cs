/*
 * Runs the respawn popup after the local player is eaten. It shows who ate them, counts down a
 * respawn time taken from config, and offers quick respawn and, outside Team rooms, exit. Open
 * only prepares the labels. After 1.6 s RestartGame actually shows the panel, sends the relife
 * message and starts the countdown, provided this popup is still current and GetLastTime is at
 * least 1. Update then ticks the timer and calls Over when it passes zero. In Flash rooms the
 * heart tally is shown first at its old value and changes to the current value 1.6 s later.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameResultPopUIPanel : BaseUIPopPanel
{
    public static GameResultPopUIPanel instance
    {
        get;
        private set;
    }

    public UILabel TopEndLabel;
    public UILabel GameTimeLable;
    public UILabel HeartCountLable;
    public GameObject ExitGO;
    public GameObject HeartRootGO;
    public GameObject AddFx;
    public GameObject MinFx;
    public GameObject RelifeGO;

    public List<UISprite> HeartList = new List<UISprite>();

    /// <summary>
    /// Seconds left on the respawn countdown, counted down in Update.
    /// </summary>
    private float time = 3;
    /// <summary>
    /// lasttime is when the label was last refreshed. canUpdate turns on only once RestartGame has
    /// run.
    /// </summary>
    private float lasttime;

    private bool canUpdate;

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.GameResultPop;
        addScript();
    }

    private void addScript()
    {
        var reference = GetComponent<UIReference>();
        if (reference != null)
        {
            GameTimeLable = reference.ObjectList[0].GetComponent<UILabel>();
            TopEndLabel = reference.ObjectList[1].GetComponent<UILabel>();
            ExitGO = reference.ObjectList[2];
            reference.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = (go) => { Exit(); };
            reference.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = (go) => { QuickRelife(); };
            RelifeGO = reference.ObjectList[3];

            HeartRootGO = reference.ObjectList[5];
            for (int i = 6; i < 9; i++)
            {
                HeartList.Add(reference.ObjectList[i].GetComponent<UISprite>());
            }
            HeartCountLable = reference.ObjectList[9].GetComponent<UILabel>();

            AddFx = reference.ObjectList[10];
            MinFx = reference.ObjectList[11];
        }
    }

    public override void Open()
    {
        // The panel is not shown yet. base.Open is called later, from RestartGame.
        base.Close();
        instance = this;
        RefreshPanel();
    }

    public override void Close()
    {
        base.Close();
        instance = null;
    }

    private void RefreshPanel()
    {
        if (Config.ConfigObj.GameConfig.Get("RelifeTime") != null)
        {
            // The extra 0.3 s keeps the first number shown equal to the configured value. For
            // example, "5" gives 5.3, which displays as 5 and then rounds down toward 0 as it
            // counts.
            time = int.Parse(Config.ConfigObj.GameConfig.Get("RelifeTime").Key) + 0.3f;
        }
        else
        {
            time = 5.3f;
        }

        TopEndLabel.text = LanguageManager.GetLanguage("112", new object[] { "[ff8d87]" + PlayerManager.instance.EatedName + "[-]" });
        GameTimeLable.text = LanguageManager.GetLanguage(4340) + string.Format("({0})", (int)time);
        canUpdate = false;

        Loom.QueueOnMainThread(() => { RestartGame(); }, 1.6f);
        // Team rooms hide the exit button.
        ExitGO.SetActive(!(PlayerManager.instance.curRoomType == RoomType.Team));
        TopEndLabel.transform.localPosition = PlayerManager.instance.curRoomType == RoomType.Flash ?
                        new Vector3(0f, 15, 0) : new Vector3(0f, -2, 0);

        HeartRootGO.SetActive(PlayerManager.instance.curRoomType == RoomType.Flash);
        if (PlayerManager.instance.curRoomType == RoomType.Flash)
        {
            UICenter.RefreshHeartCount(HeartList, HeartCountLable, PlayerManager.lastHeartCount);

            Loom.QueueOnMainThread(() =>
            {
                // The second refresh passes the old count and both effect objects, so the change
                // from lastHeartCount to HeartCount can be animated.
                UICenter.RefreshHeartCount(HeartList, HeartCountLable, PlayerManager.HeartCount, false, PlayerManager.lastHeartCount, AddFx, MinFx);
            }, 1.6f);
        }
    }

    public void Update()
    {
        if (canUpdate)
        {
            // The label is rewritten at most every 0.5 s, while the timer itself drops every
            // frame.
            if (Time.time - lasttime > 0.5f)
            {
                GameTimeLable.text = LanguageManager.GetLanguage(4340) + string.Format("({0})", Mathf.RoundToInt(time));
                lasttime = Time.time;
            }
            time -= Time.deltaTime;
            if (time < 0)
            {
                Over();
            }
        }
    }

    public void RestartGame()
    {
        // Skips the respawn if less than 1 s remains by GetLastTime, or if another popup has
        // replaced this one during the 1.6 s wait.
        if (PlayerManager.instance.GetLastTime() < 1 || UICenter.instance.CurUIPopPanel != UIPopPanelType.GameResultPop)
            return;
        base.Open();
        NetworkUpdater.instance.MsgRelife(LocalDataManager.PlayerName);
        canUpdate = true;

    }

    public void QuickRelife()
    {
        // Works only during the countdown and while the player still has balls. It sends a move
        // with a zero vector, then ends the popup at once.
        if (canUpdate && PlayerManager.instance.SelfPlayerBalls.Count > 0)
        {
            Vector3 target = Vector3.zero;
            NetworkUpdater.instance.MsgMove(ref target);
            Over();
        }
    }
    public void Exit()
    {
        PlayerManager.instance.LeaveRoom();
    }

    public void Over()
    {
        // Hides the panel and clears the current popup without resetting `instance`.
        base.Close();
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }
}
