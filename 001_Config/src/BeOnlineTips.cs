/*
 * Shows a pop-up for each followed player who comes online, one at a time, taken from the shared
 * static queue. Callers enqueue a push message and call Show. Open dequeues the next message,
 * fills the panel and starts a ten-second timer. ToClose is reached by the close button, the timer
 * or a finished action; it stops the timer and calls Open again for the next entry. When the queue
 * runs dry, Open calls Close, which destroys the panel and empties the queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using usercmd;

public class BeOnlineTips : BasePanel
{
    /// <summary>
    /// The single live panel. Unity's overloaded null check treats it as null once the destroyed
    /// object is gone, so a later Show builds a fresh panel.
    /// </summary>
    private static BeOnlineTips instance;

    #region UIReference
    GameObject PushItem;
    GameObject CloseBtn;
    UILabel titleLabel;
    GameObject ZhanDuiGO;
    UITexture duihuikuangSp;
    UITexture duihuiSp;
    UILabel ZDNameLabel;
    GameObject PlayerGO;
    UISprite sexSp;
    UILabel nameLabel;
    UITexture playerIconSp;
    UILabel desLabel;
    GameObject guanzhanBtn;
    UILabel btnLabel;
    #endregion

    /// <summary>
    /// The message currently on screen. The button handlers read it, and ToClose clears it before
    /// moving on.
    /// </summary>
    private RetPushMsgCmd pushCmd;

    /// <summary>
    /// Callers fill this before Show. Messages that arrive while the panel is open wait here and
    /// are shown in turn; Close discards whatever is still queued.
    /// </summary>
    public static Queue<RetPushMsgCmd> OnlineTipQueue = new Queue<RetPushMsgCmd>();

    public static void Show()
    {
        // A panel already on screen picks up newly queued messages as earlier ones close, so a
        // second Show does nothing.
        if (instance != null)
        {
            //已经存在
            return;
        }
        
        Init();
        instance.Open();
    }

    public static void Hide()
    {
        if (instance != null)
        {
            instance.Close();
        }
    }

    static void Init()
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("BeOnlineTips", null);
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<BeOnlineTips>();
            LanguageManager.FilterUILable(go.transform);
        }
    }

    public override void Awake()
    {
        base.Awake();
        UIReference reference = this.GetComponent<UIReference>();
        if (reference != null)
        {
            PushItem = reference.ObjectList[0];
            CloseBtn = reference.ObjectList[1];
            // The close button only advances to the next queued message; the panel is destroyed
            // when none is left.
            CloseBtn.AddComponent<MyUIButtonListener>().onClick = 
            (ButtonObj) =>
                {
                    ToClose();
                };
            titleLabel = reference.ObjectList[2].GetComponent<UILabel>();
            ZhanDuiGO = reference.ObjectList[3];
            duihuikuangSp = reference.ObjectList[4].GetComponent<UITexture>();
            duihuiSp = reference.ObjectList[5].GetComponent<UITexture>();
            ZDNameLabel = reference.ObjectList[6].GetComponent<UILabel>();
            PlayerGO = reference.ObjectList[7];
            PlayerGO.AddComponent<MyUIButtonListener>().onClick =
                (ButtonObj) =>
                {
                    if (pushCmd != null)
                    {
                        PlayerMiniInfoUIPanel.Show(pushCmd.FUser.UID, null, null, true);
                    }
                };
            sexSp = reference.ObjectList[8].GetComponent<UISprite>();
            nameLabel = reference.ObjectList[9].GetComponent<UILabel>();
            playerIconSp = reference.ObjectList[10].GetComponent<UITexture>();
            desLabel = reference.ObjectList[11].GetComponent<UILabel>();
            guanzhanBtn = reference.ObjectList[12];
            guanzhanBtn.AddComponent<MyUIButtonListener>().onClick =
            (ButtonObj) =>
            {
                if (pushCmd != null)
                {
                    // Type 6 needs chat permission first. If the request fails, nothing happens
                    // and the panel stays up until its timer runs out.
                    if (pushCmd.MsgType == 6)
                    {
                        //战绩观战
                        if (UICenter.instance.CurUIPanel == UIPanelType.ViewerInGame)
                        {
                            PlayerManager.instance.LeaveRoom();
                        }
                        RetPushMsgCmd cmd = pushCmd;
                        Singleton<chatspace.ChatModule>.Instance.ToReqChatPower(0, cmd.FUser.UID,
                            (bool succ) =>
                            {
                                if (succ)
                                {
                                    // Only once the private contact is set does the callback
                                    // switch the game center to table 1 and advance the tips.
                                    Singleton<chatspace.ChatData>.Instance.SetCurContact(chatspace.ChatType.Private, string.Empty, cmd.FUser.UID,
                                    () =>
                                    {
                                        GameCenterPanel.Instance.SetCurTable(1);
                                        if (this != null && pushCmd == cmd)
                                        {
                                            ToClose();
                                        }
                                    });
                                }
                            });
                    }
                    else if (pushCmd.MsgType == 7)
                    {
                        //段位赛观战
                        NetworkUpdater.instance.LoginWatchFriend(pushCmd.FUser.UID);
                        ToClose();
                    }
                }
            };
            btnLabel = reference.ObjectList[13].GetComponent<UILabel>();
            
            #region 新添加需求 - 关掉战队通知

            ZhanDuiGO.SetActive(false);

            #endregion
        }
    }

    public override void Open()
    {
        base.Open();
        // An empty queue leaves nothing to show, so the panel closes itself; this is how the chain
        // of tips ends.
        if (OnlineTipQueue.Count > 0)
        {
            pushCmd = OnlineTipQueue.Dequeue();
            RetPushMsgCmd.FollowUser user = pushCmd.FUser;
            // Only types 6 and 7 set the texts; any other type keeps the prefab's labels while
            // still showing the player.
            if (pushCmd.MsgType == 6)
            {
                titleLabel.text = LanguageManager.GetLanguage(4943);
                desLabel.text = LanguageManager.GetLanguage(4944);
                btnLabel.text = LanguageManager.GetLanguage(171);
            }
            else if (pushCmd.MsgType == 7)
            {
                titleLabel.text = LanguageManager.GetLanguage(4945);
                desLabel.text = LanguageManager.GetLanguage(4946);
                btnLabel.text = LanguageManager.GetLanguage(111);
            }
            sexSp.spriteName = ResNameTool.GetSex((int)user.Sex);
            nameLabel.text = user.Account;

            // The icon arrives asynchronously and is applied whenever the download finishes.
            RetPushMsgCmd shownCmd = pushCmd;
            DXLoad.instance.DownLoadIcon((int)user.Icon, user.PassIcon, (Texture2D t) =>
            {
                if (this != null && pushCmd == shownCmd)
                {
                    playerIconSp.mainTexture = t;
                }
            });

            // Each shown message gets its own countdown. ToClose stops it before the next Open
            // starts another, so only one runs at a time.
            StartCoroutine(delayDispose());
        }
        else
        {
            Close();
        }
    }

    IEnumerator delayDispose()
    {
        yield return new WaitForSeconds(10);
        ToClose();
    }

    public override void Close()
    {
        base.Close();
        GameObject.Destroy(gameObject);
        
        // Clearing here means queued messages never carry over to the next Show.
        OnlineTipQueue.Clear();
    }

    public void ToClose()
    {
        // Stopping coroutines first keeps a pending ten-second timer from skipping the message
        // that Open is about to show.
        StopAllCoroutines();
        pushCmd = null;
        Open();
    }
}
