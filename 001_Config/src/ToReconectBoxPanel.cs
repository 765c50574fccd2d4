/*
 * Shows a reconnect prompt with a countdown when the server reports a connection that can be
 * resumed while the game is on the name or logo screen. Show creates the single panel on demand,
 * stores the check result and sets the deadline. The connect button reruns login, team game start
 * or flash login depending on Model. Update closes the panel when the countdown runs out, and
 * Close destroys the object.
 */
using UnityEngine;
using System;

public class ToReconectBoxPanel : BasePanel
{
    static ToReconectBoxPanel instance;
    public Action OverAction;
    public UILabel Titlelable;
    usercmd.RetCheckConnect curCheckConnect;
    DateTime EndTime = DateTime.Now;
    int endtime;
    int lasttime;
    static void Init()
    {
        // A destroyed Unity object compares equal to null, so after Close destroys the panel the
        // next Show builds a fresh one.
        if (instance == null)
        {
			GameObject a = ResManager.GetGameObj("ToReconectBoxPanel",null);
            a.transform.parent = UICenter.instance.Root;
            a.transform.localPosition = Vector3.zero;
            a.transform.localScale = Vector3.one;
            instance = a.AddComponent<ToReconectBoxPanel>();

            LanguageManager.FilterUILable(a.transform);
        }
    }
    public static void Show(usercmd.RetCheckConnect cc, usercmd.RetErrorMsg msg)
    {
        // Only reconnect offers lasting more than 10 seconds are shown; the countdown ends 3
        // seconds early, so ETime 30 counts down from 27.
        if (msg == null && cc != null && cc.NeedConn && cc.ETime > 10)
        {
            if (UICenter.instance.CurUIPanel == UIPanelType.GameName || UICenter.instance.CurUIPanel == UIPanelType.GameLogo)
            {
                Init();
                instance.curCheckConnect = cc;
                instance.EndTime = DateTime.Now.AddSeconds(cc.ETime - 3);
                instance.Open();
            }
        }
    }
    public override void Awake()
    {
        base.Awake();
        var UIRef = gameObject.GetComponent<UIReference>();
        if (UIRef != null)
        {
            UIRef.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = ToConect;
            UIRef.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (GameObject go) => { Close(); };
            // With only two references, the title label is found under the child named "Title".
            if (UIRef.ObjectList.Count > 2)
                Titlelable = UIRef.ObjectList[2].GetComponent<UILabel>();
            else
                Titlelable = transform.FindChild("Title").GetComponent<UILabel>();
        }
    }

    public void ToConect(GameObject go)
    {

        // Any other Model value sends nothing, but the panel still closes.
        switch (curCheckConnect.Model)
        {
            case 0:
                NetworkUpdater.instance.Login(LocalDataManager.PlayerName);
                break;
            case 4:

                NetworkUpdater.instance.ReqStartTeamGame();
                break;
            case 5:

                NetworkUpdater.instance.LoginFlash(0);
                break;
        }
        Close();
    }
    public override void Close()
    {
        base.Close();
        Destroy(gameObject);
    }
    public override void Update()
    {
        // The label is rewritten only under 60 seconds and only when the whole-second value
        // changes; it closes the panel once it drops below 1.
        endtime = (int)(EndTime - DateTime.Now).TotalSeconds;
        if (endtime < 60 && lasttime != endtime)
        {
            Titlelable.text = string.Format("{0}({1})", LanguageManager.GetLanguage(1990), endtime);
            if (endtime < 1)
                Close();
            lasttime = endtime;
        }
    }
}
