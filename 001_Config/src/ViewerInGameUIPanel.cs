/*
 * In-game panel for spectators. Awake registers it as the shared instance and as the panel for
 * ViewerInGameButton, and AddScript wires the buttons by ViewerInGameButton type plus the
 * ViewDanMuPanel, the live tip and the player-list widgets. The player list works as a request and
 * reply pair: ViewPlayerListHandler hides the grid or asks the server for the room's players, and
 * OnGetPlayerList shows the grid and fills pooled rows cloned from a template. Clicking a row
 * sends its user to LoginWatchFriend.
 */
using UnityEngine;
using System.Collections.Generic;

public class ViewerInGameUIPanel : BaseInGameUIPanel
{
    public static ViewerInGameUIPanel instance;
    public ViewDanMuPanel DanMuPanel;
    GameObject LiveTip;

    GameObject BoxObj;

    public ViewerInGameUIPanel()
    {
    }

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.ViewerInGame;
        ViewerInGameButton.SelfPanel = this;
        instance = this;
    }

    public override void AddScript()
    {
        base.AddScript();

        transform.Find("Skills/ExitWatch").gameObject.AddComponent<ViewerInGameButton>().Button = ViewerInGameButton.ButtonType.ExitWatch;
       
        transform.Find("Skills/JoinGame").gameObject.AddComponent<ViewerInGameButton>().Button = ViewerInGameButton.ButtonType.JoinGame;
       
        Micing.transform.Find("MicBG").gameObject.AddComponent<ViewerInGameButton>().Button = ViewerInGameButton.ButtonType.NotMic;

        if (r != null)
        {
            DanMuPanel = r.ObjectList[10].AddComponent<ViewDanMuPanel>();
            r.ObjectList[10].SetActive(true);

            LiveTip = r.ObjectList[11];

            // The template is active only long enough to add its ViewPlayerItem, then hidden; it
            // is cloned for the rows and never shown itself.
            ViewPlayerItemGO = r.ObjectList[19];
            ViewPlayerItemGO.SetActive(true);
            ViewPlayerItemGO.AddComponent<ViewPlayerItem>();
            ViewPlayerItemGO.SetActive(false);
            ViewPlayerCenterGrid = r.ObjectList[20];
            ViewPlayerCenterGrid.SetActive(false);
            r.ObjectList[21].AddComponent<MyUIButtonListener>().onClick = ViewPlayerListHandler;
            // The list button is shown in team rooms, but a game config ON_GuanZhanShiJiao with
            // Key "0" hides it whatever the room type, because that check runs last.
            if (PlayerManager.instance != null &&
                PlayerManager.instance.curRoomType == RoomType.Team)
            {
                r.ObjectList[21].SetActive(true);
            }
            if (Config.ConfigManager.Instance.GetGameConfig("ON_GuanZhanShiJiao") != null &&
                Config.ConfigManager.Instance.GetGameConfig("ON_GuanZhanShiJiao").Key == "0")
            {
                r.ObjectList[21].SetActive(false);
            }
        }
    }

    public override void Open()
    {
        base.Open();
        ViewDanMuPanel.OnSetting(false);
    }

    public void ShowLiveTip(bool isLiving)
    {
        if (isLiving)
        {
            if (LiveTip != null)
            {
                LiveTip.SetActive(true);
                // The tip object and its btnSp sprite are toggled together.
                LiveTip.transform.Find("btnSp").GetComponent<UISprite>().enabled = true;
            }
        }
        else
        {
            if (LiveTip != null)
            {
                LiveTip.SetActive(false);
                LiveTip.transform.Find("btnSp").GetComponent<UISprite>().enabled = false;
            }
        }
    }

    public void OnOpenBoxTTL(usercmd.OpenBoxTime msg)
    {
    }

    public void OnGetPlayerList(usercmd.PlayerInRoom msg)
    {
        Debug.Log("OnGetPlayerList返回");
        ViewPlayerCenterGrid.SetActive(true);
        // All pooled rows are hidden first, so a shorter list leaves no stale rows.
        foreach (ViewPlayerItem item in ViewPlayerItemList)
        {
            item.gameObject.SetActive(false);
        }
        ViewPlayerItem itemScript = null;
        // After sorting by WNum, highest first, players matching SelfPlayerID come first and the
        // rest follow; the local user is left out of both passes.
        msg.Player.Sort(ViewPlayerSort);
        List<usercmd.PlayerInRoom.User> PlayerList = new List<usercmd.PlayerInRoom.User>();
        foreach (usercmd.PlayerInRoom.User info in msg.Player)
        {
            if (info.UID == PlayerManager.instance.SelfPlayerID && info.UID != LocalDataManager.ID)
            {
                PlayerList.Add(info);
            }
        }
        foreach (usercmd.PlayerInRoom.User info in msg.Player)
        {
            if (info.UID != PlayerManager.instance.SelfPlayerID && info.UID != LocalDataManager.ID)
            {
                PlayerList.Add(info);
            }
        }

        for (int i = 0; i < PlayerList.Count; i++)
        {
            // Copy of the loop index for the closure, so each queued action fills its own row.
            int currIndex = i;
            Loom.QueueOnOneAction(() =>
            {
                // Rows are filled later through Loom; if the grid was hidden in the meantime, the
                // remaining fills are skipped.
                if (ViewPlayerCenterGrid.activeInHierarchy == false)
                {
                    return;
                }
                var info = PlayerList[currIndex];
                if (info != null && info.UID != LocalDataManager.ID)
                {
                    //创建item    
                    itemScript = GetViewPlayerItem(currIndex);
                    if (info.UID == PlayerManager.instance.SelfPlayerID)
                    {
                        itemScript.SetInfo(info, true);
                    }
                    else
                    {
                        itemScript.SetInfo(info, false);
                    }
                }

            },false);
        }
        if (ViewPlayerCenterGrid.transform.Find("Center") != null &&
            ViewPlayerCenterGrid.transform.Find("Center").GetComponent<UIScrollView>() != null)
        {
            ViewPlayerCenterGrid.transform.Find("Center").GetComponent<UIScrollView>().ResetPosition();
        }
    }

    ViewPlayerItem GetViewPlayerItem(int index)
    {
        // Rows are created on demand: index 0 sits at the template's position and each further row
        // 30 units lower, so index 2 is at the template's y minus 60. Existing rows are reused and
        // reactivated.
        if (index >= ViewPlayerItemList.Count)
        {
            GameObject go = GameObject.Instantiate(ViewPlayerItemGO) as GameObject;
            go.SetActive(true);
            ViewPlayerItemList.Add(go.AddComponent<ViewPlayerItem>());
            go.transform.parent = ViewPlayerItemGO.transform.parent;
            go.transform.localPosition = new Vector3(ViewPlayerItemGO.transform.localPosition.x,
                                                        ViewPlayerItemGO.transform.localPosition.y - 30 * index, 0);
            go.transform.localScale = Vector3.one;
        }
        ViewPlayerItemList[index].gameObject.SetActive(true);
        return ViewPlayerItemList[index];
    }

    private int ViewPlayerSort(usercmd.PlayerInRoom.User one, usercmd.PlayerInRoom.User two)
    {
        // The arguments are compared in reverse so that a higher WNum sorts first.
        int result = two.WNum.CompareTo(one.WNum);
        return result;
    }

    GameObject ViewPlayerItemGO;
    GameObject ViewPlayerCenterGrid;
    List<ViewPlayerItem> ViewPlayerItemList = new List<ViewPlayerItem>();

    void ViewPlayerListHandler(GameObject go)
    {
        // Acts as a toggle: hide the grid if it is shown, otherwise request the list; the grid
        // appears when OnGetPlayerList handles the reply.
        if (ViewPlayerCenterGrid.activeInHierarchy)
        {
            ViewPlayerCenterGrid.SetActive(false);
        }
        else
        {
            NetworkUpdater.instance.SendGetPlayerList();
            Debug.Log("SendGetPlayerList发送");
        }
    }

    public class ViewPlayerItem : BaseUIItem
    {
        public override void Awake()
        {
            base.Awake();
            NameLable = GetComponent<UILabel>();
            gameObject.AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                // Clicking the row for SelfPlayerID does nothing; any other user is sent to
                // LoginWatchFriend.
                if (currUser != null && currUser.UID != PlayerManager.instance.SelfPlayerID)
                {
                    NetworkUpdater.instance.LoginWatchFriend(currUser.UID);
                }
            };
        }
        UILabel NameLable;
        usercmd.PlayerInRoom.User currUser = null;
        public void SetInfo(usercmd.PlayerInRoom.User user, bool isNowSee)
        {
            currUser = user;
            if (isNowSee == true)
            {
                // The highlighted row trims the account in place on the user record itself and is
                // drawn green.
                user.Account = UICenter.Trim(user.Account, true);
                NameLable.color = new Color(0, 1, 0);
            }
            else
            {
                NameLable.color = new Color(1, 1, 1);
            }
            // WNum is appended only when positive, so an account with WNum 3 reads Name(3).
            NameLable.text = user.Account + (user.WNum > 0 ? "(" + user.WNum.ToString() + ")" : string.Empty);

        }
    }
}
