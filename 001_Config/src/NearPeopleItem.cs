/*
 * Fills and drives one row of the nearby-players list. SetInfo stores the RelationUser, renders
 * its fields, computes the distance from the given coordinates and syncs the follow state with
 * UINetData. The icon, voice and team buttons then act on that stored user. Follow state lives in
 * UINetData: SetFollows writes it, and CheckFollow reads it back into curUser.RelType, which
 * decides whether the friend marker shows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using usercmd;


public class NearPeopleItem : MonoBehaviour
{
    private PlayerNameItem NameItem;
    private UILabel SignLable;
    private UILabel DistanceLable;
    private UISprite SexSprite;
    private UITexture Icon;
    private UISprite State;
    private GameObject YuyinGO;
    private GameObject FriendGO;
    private LevelItem Level;
    private UISprite BackSprite;
    private UILabel m_soundtimer;
    private UISprite m_isSound;
    private UISprite m_isStop;

    private GameObject ZuDuiGo;

    private RelationUser curUser;

    public void Awake()
    {
        UIReference init = this.GetComponent<UIReference>();
        BackSprite = this.GetComponent<UISprite>();
        if (init != null)
        {
            NameItem = init.ObjectList[0].AddMissingComponent<PlayerNameItem>();
            SignLable = init.ObjectList[1].GetComponent<UILabel>();
            DistanceLable = init.ObjectList[2].GetComponent<UILabel>();
            SexSprite = init.ObjectList[3].GetComponent<UISprite>();
            Icon = init.ObjectList[5].GetComponent<UITexture>();
            init.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject g)
            {
                if (curUser != null)
                {
                    // CheckFollow is handed to the mini info panel as a callback, so the row can
                    // re-read its follow state from UINetData when that panel calls it.
                    PlayerMiniInfoUIPanel.Show(curUser.Id, CheckFollow);
                }
            };
            State = init.ObjectList[6].GetComponent<UISprite>();
            YuyinGO = init.ObjectList[7];
            YuyinGO.AddComponent<MyUIButtonListener>().onClick = OnClickListen;
            ZuDuiGo = init.ObjectList[8];
            init.ObjectList[8].AddComponent<MyUIButtonListener>().onClick = CreateTeamClick;
            FriendGO = init.ObjectList[9];
            m_soundtimer = init.ObjectList[12].GetComponent<UILabel>();
            m_isSound = init.ObjectList[13].GetComponent<UISprite>();
            m_isStop = init.ObjectList[11].GetComponent<UISprite>();
            Level = init.ObjectList[4].AddComponent<LevelItem>();
        }
    }
    public void SetInfo(RelationUser user, double longi, double lati, int index)
    {
        curUser = user;
        NameItem.SetInfo(user.VipCard, user.VipLevel, user.Account, user.Icon, user.PassIcon);
        SignLable.text = string.IsNullOrEmpty(user.Sign) ? LanguageManager.GetLanguage(189) : user.Sign;
        // The viewer's position is passed latitude first, matching the order of the user's
        // Latitude and Longitude. The distance is truncated to int before GetDistance formats it.
        DistanceLable.text = QQMath.GetDistance((int)QQMath.GetDestance(user.Latitude, user.Longitude, lati, longi));
        SexSprite.spriteName = ResNameTool.GetSex((int)user.Sex);

        // Records the server's relation type in UINetData first, so CheckFollow reads back that
        // value and shows the friend marker only for type 4.
        UINetData.Instance.SetFollows(user.Id, user.RelType);
        CheckFollow();
        RefreshSoundTimer(curUser.AudienceTime);
        YuyinGO.SetActive(!string.IsNullOrEmpty(curUser.AudienceUrl));
        State.enabled = false;
        Level.SetInfo(user.Level, user.Scores);
        // The team button is shown only when the user's State is non-zero.
        ZuDuiGo.SetActive(user.State != 0);
        // Even and odd indices alternate the row background between xjm_1 and xjm_2.
        BackSprite.spriteName = index % 2 == 0 ? "xjm_1" : "xjm_2";
    }

    /// <summary>关注用户</summary>
    public void AddFollow()
    {
        NetworkUpdater.instance.HttpAddFollow(delegate(RetErrorMsg err)
        {
            if (err.RetCode == 0u)
            {
                // 添加成功
                PopMessageUIItem.Show(240);
                // After a successful follow, UINetData is updated and CheckFollow derives RelType
                // again from it.
                UINetData.Instance.SetFollows(curUser.Id, true);
                CheckFollow();
            }
        }, curUser.Id);
    }

    public void CheckFollow()
    {
        curUser.RelType = UINetData.Instance.GetFollowsType(curUser.Id);
        FriendGO.SetActive(curUser.RelType == 4u);
    }

    private static Action<RetErrorMsg> yf;
    public void OnClickListen(GameObject go)
    {
        // Stops any current PersonalHomePage audio before this user's clip is fetched.
        PersonalHomePage.StopAudio();
        if (curUser == null)
        {
            return;
        }
        DXLoad.instance.DownLoadAudio(curUser.AudienceUrl, delegate(string audioUrl, byte[] byts)
        {
            Debuger.Log("播放地址:" + audioUrl);
            // Playback starts only for a non-empty path. The three callbacks set the playing
            // sprites, update the seconds label while the clip plays, and on finish restore the
            // full length and the stopped sprites.
            if (audioUrl != null && audioUrl != string.Empty)
            {
                PersonalHomePage.PlayAudio(audioUrl, curUser.AudienceTime, delegate
                {
                    m_isSound.enabled = true;
                    m_isStop.enabled = false;
                }, delegate(uint time)
                {
                    RefreshSoundTimer(time);
                }, delegate
                {
                    RefreshSoundTimer(curUser.AudienceTime);
                    m_isSound.enabled = false;
                    m_isStop.enabled = true;
                });
            }
        }, 0);
        // The listen report is sent right away, whether or not the download succeeds.
        NetworkUpdater.instance.AddAudience(delegate(RetErrorMsg err)
        {
            if (err.RetCode == 0u)
            {
                Debuger.Log("收听成功");
            }
        },curUser.Id);
    }
    private void RefreshSoundTimer(uint currPlayTime)
    {
        // Appends a double-quote mark to the seconds, so 12 is shown as 12 followed by a double
        // quote.
        m_soundtimer.text = currPlayTime.ToString() + @"""";
    }

    /// <summary>创建组队</summary>
    private void CreateTeamClick(GameObject go)
    {
        if (curUser == null)
        {
            return;
        }
        // Creating the team, opening the invite panel and inviting this user are wrapped in one
        // callback, so they can run now or be handed to IsTeamServerConnectd. When that call
        // returns false, this method stops without running the callback itself.
        Action connectCallback = delegate()
        {
            NetworkUpdater.instance.ReqCreateTeam(delegate()
            {
                InvidedPanel.curInvideType = InvideType.Team;
                UICenter.instance.OpenPopPanel(UIPopPanelType.InvidedPanel);
                NetworkUpdater.instance.ReqTeamInvite(new List<ulong>() { curUser.Id },0);
            });
        };
        if (!NetworkUpdater.instance.IsTeamServerConnectd(connectCallback))
        {
            return;
        }
        connectCallback();
    }
}
