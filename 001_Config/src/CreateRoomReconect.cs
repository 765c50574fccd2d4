/*
 * A singleton popup offering to rejoin a game the player left, filled from one of two reconnect
 * messages. Show stores the message on the lazily built instance and opens it. Open picks the room
 * or team/camp layout and sets a countdown deadline. Update ticks that countdown and closes the
 * popup when it runs out. Reconect asks NetworkUpdater to start the matching game type, and Close
 * destroys the popup's GameObject.
 */
using System;
using UnityEngine;

public class CreateRoomReconect : BasePanel {

    static CreateRoomReconect instance;
    usercmd.RetTReConnect curConnect;
    usercmd.RetBReConnect curBConnect;

    UILabel RoomName;
    UILabel PlayerCount;
    UILabel GameType;
    UILabel CutTime;
    UILabel CorpTitle;

    DateTime endTime;

    /// <summary>
    /// Game-mode captions indexed by the clamped room Model in Open; entry 2 catches every Model of
    /// 2 or more.
    /// </summary>
    string[] GameTypeString = new string[]
    {
        LanguageManager.GetLanguage(4001),
        LanguageManager.GetLanguage(4002),
        LanguageManager.GetLanguage(1693),
    };

    public CreateRoomReconect()
    {

    }

    /// <summary>
    /// Unity's overloaded null check treats a destroyed component as null, so after Close destroys
    /// the panel the next Show builds a fresh one from the prefab.
    /// </summary>
    static void Init()
    {
        if (instance == null)
        {

            GameObject go = ResManager.GetGameObj("CreateRoomReconect");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one; //缩放

            instance = go.AddComponent<CreateRoomReconect>();
            LanguageManager.FilterUILable(go.transform);
        }
    }
    /// <summary>
    /// A null message returns before Init, so no panel is created or shown.
    /// </summary>
    public static void Show(usercmd.RetTReConnect trconnect)
    {
        if (trconnect == null)
        {
            return;
        }
        Init();
        instance.curConnect = trconnect;
        instance.Open();
    }
    public static void Show(usercmd.RetBReConnect trconnect)
    {
        if (trconnect == null)
        {
            return;
        }
        Init();
        instance.curBConnect = trconnect;
        instance.Open();
    }
    public override void Awake()
    {
        base.Awake();

        // ObjectList slots are read by position: 0 countdown, 1 room name, 2 player count, 3
        // reconnect button, 4 close button, 5 game type, 6 team/camp title; the prefab must keep
        // this order.
        UIReference reference = gameObject.GetComponent<UIReference>();
        if (reference != null)
        {
            CutTime = reference.ObjectList[0].GetComponent<UILabel>();
            RoomName = reference.ObjectList[1].GetComponent<UILabel>();
            PlayerCount = reference.ObjectList[2].GetComponent<UILabel>();
            reference.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = (go) => { Reconect(); };
            reference.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = (go) => { Close(); };
            GameType = reference.ObjectList[5].GetComponent<UILabel>();

            CorpTitle = reference.ObjectList[6].GetComponent<UILabel>();

        }
    }
    public override void Open()
    {
        base.Open();
        // Registers this panel as the current temporary popup in the shared BasePanel slot.
        BasePanel.curPopTempPanel = this;

        // The room message is checked first, so if both messages were set, the room layout wins.
        if (curConnect != null)
        {
            CorpTitle.enabled = false;

            RoomName.enabled = true;
            PlayerCount.enabled = true;
            GameType.enabled = true;

            RoomName.text = curConnect.RoomName;
            // The capacity is fixed at 50, so 12 users reads "(12/50)".
            PlayerCount.text = string.Format("({0}/{1})", curConnect.UserNum, 50);
            // Out-of-range modes are clamped: Model 7 shows caption index 2, and Model 0 shows
            // index 0.
            GameType.text = LanguageManager.GetLanguage(4000) + GameTypeString[Mathf.Clamp((int)curConnect.Model, 0, 2)];
            // The deadline is three seconds before the server's EndTime, so EndTime 60 starts the
            // countdown at 57 seconds.
            endTime = DateTime.Now.AddSeconds((int)(curConnect.EndTime - 3));
        }
        else if (curBConnect != null)
        {
            CorpTitle.enabled = true;

            RoomName.enabled = false;
            PlayerCount.enabled = false;
            GameType.enabled = false;
            endTime = DateTime.Now.AddSeconds((int)(curBConnect.EndTime - 3));
            // An RType other than these two leaves CorpTitle with whatever text the prefab had.
            switch (curBConnect.RType)
            {
                case (uint)usercmd.BConnectRoomType.BConnectRoomType_BRT_RedTeam:
                    CorpTitle.text = LanguageManager.GetLanguage(4002);
                    break;
                case (uint)usercmd.BConnectRoomType.BConnectRoomType_BRT_Camp:
                    CorpTitle.text = LanguageManager.GetLanguage(4485);
                    break;

            }
        }

        
    }
    public override void Close()
    {
        base.Close();
        Destroy(gameObject);
    }
    public override void Update()
    {
        base.Update();

        // Recomputed every frame from wall-clock time; the uint cast below truncates, so 12.7
        // seconds shows as 12.
        double intv = (endTime - DateTime.Now).TotalSeconds;
        if (intv >= 0)
        {
            CutTime.text = QQMath.GetCountTime((uint)intv);
        }
        else
        {
            // When the deadline passes, the popup closes and destroys itself without reconnecting.
            Close();
        }
        
    }
    public void Reconect()
    {
        if (curConnect != null)
        {
            NetworkUpdater.instance.StartRoomGame();
        }
        else if (curBConnect != null)
        {
            // For an unrecognised RType nothing is sent, but the popup still closes below.
            switch (curBConnect.RType)
            {
                case (uint)usercmd.BConnectRoomType.BConnectRoomType_BRT_RedTeam:
                    NetworkUpdater.instance.ReqStartTeamGame();
                    break;
                case (uint)usercmd.BConnectRoomType.BConnectRoomType_BRT_Camp:
                    NetworkUpdater.instance.ReqStartBGame(0);
                    break;
            }


        }

        this.Close();
    }
   
}
