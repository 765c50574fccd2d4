/*
 * Turns server replies for login, relation statistics, rank lists, tickets and profile data into
 * stored client state and interface refreshes, and builds per-player display data for the match
 * view. PlayerHandle is one shared callback object: each handler drops replies that carry an error
 * or no payload, copies the payload into UINetData or LocalDataManager, then tells the matching
 * panel to redraw. The login handler also starts a chain of further requests, whose replies come
 * back into UINetData and into handlers here. PlayerBase derives a display name, team tag, icon
 * and equipped cosmetic IDs from a MsgPlayer or from explicit values, and keeps its name labels in
 * step on rename. PlayerResultData is a plain record of one player's result row.
 */
using System;
using System.Collections.Generic;
using chatspace;
using UnityEngine;
using usercmd;

#region PlayerHandle session

public class PlayerHandle
{
    private PlayerHandle() { }

    private static PlayerHandle _instance = null;

    /// <summary>
    /// Created on first access and reused afterwards; the class has no other fields, so every
    /// handler works only through the static managers it calls.
    /// </summary>
    public static PlayerHandle Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayerHandle();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Handles a login reply. On success it updates the newbie flag and player ID, stores the
    /// account and password, registers the account locally, connects to the team server and then
    /// fires the follow-up requests one after another; none of these requests waits for another's
    /// reply.
    /// </summary>
    public void OnRecordIDAndAccount(RetLoginMsg msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            // Error code 11 opens the change-name popup in account mode, unless that popup is
            // already the current one.
            if (err != null && err.RetCode == 11 && UICenter.instance.CurUIPopPanel != UIPopPanelType.ChangeName)
            {
                // ForceOpen is true only when no GameSettingPopPanel instance exists.
                ChangeNamePopPanel.ForceOpen = GameSettingPopPanel.Instant == null;
                ChangeNamePopPanel.InputNameString = string.Empty;
                ChangeNamePopPanel.type = ChangeNamePopPanel.ChangeType.ChangeAccount;
                UICenter.instance.OpenPopPanel(UIPopPanelType.ChangeName);
            }
            return;
        }

        // Acts only when the flag changes; the old-user tip check runs only on a change to
        // not-newbie.
        if (LocalDataManager.NetFirstGame != msg.IsNewbie)
        {
            LocalDataManager.NetFirstGame = msg.IsNewbie;
            if (UICenter.instance.CurUIPanel == UIPanelType.GameName)
            {
                BaseGameNameUIPanel.instance.CheckFirstGame();
            }
            if (!LocalDataManager.NetFirstGame && VersionTool.Instance != null)
            {
                VersionTool.Instance.CheckOldUserNoPayTip();
            }
        }

        // A different ID means another account, so both the data store and the UI are reset
        // through ReLogin before the new account's data arrives.
        if (LocalDataManager.ID != msg.Id)
        {
            LocalDataManager.ID = msg.Id;
            UINetData.Instance.ReLogin();
            UICenter.instance.ReLogin();
        }

        LocalDataManager.PlayerAccount = msg.Account;
        // A password typed at the login screen replaces the stored one; the pending login account
        // and password are then emptied so that later replies don't apply them again.
        if (NetworkUpdater.LogoPassword.Length > 0)
        {
            LocalDataManager.PlayerPassword = NetworkUpdater.LogoPassword;
            NetworkUpdater.LogoAccount = string.Empty;
            NetworkUpdater.LogoPassword = string.Empty;
        }

        // Runs after the password step, so the account list gets the newest password.
        LocalDataManager.AddAccount(msg.Id.ToString(), LocalDataManager.PlayerAccount, LocalDataManager.PlayerPassword);
        NetworkUpdater.SetNextReConnect(0);
        // Chat local data is set up only in the callback, after the team-server connection attempt
        // completes.
        NetworkUpdater.instance.ConnectTeamSever(() =>
        {
            Singleton<ChatData>.Instance.LocalDataInit();
        }, false);

        //更新服器的开放时间
        NetworkUpdater.instance.CheckTeamSeverOpenTime(false, null);

        Debuger.Log("Account:" + msg.Account);

        //分享初始化
        ShareTool.Instance.QRInit();
        // PlayerPrefs.Save writes the preferences set so far to disk at once, rather than at
        // application quit.
        PlayerPrefs.Save();
        // 接收服务器时间
        UINetData.SetSeverTime(msg.TimeNow);
        NetworkUpdater.instance.GetRemarkList(UINetData.Instance.OnGetRemarkList);
        NetworkUpdater.instance.GetSnsUserInfo(UINetData.Instance.OnGetSnsUserInfo, LocalDataManager.ID);

        //请求商店列表
        NetworkUpdater.instance.RequestShopItemsInfo(UINetData.Instance.OnRetShopList);

        // 检查是否在游戏服有连接
        NetworkUpdater.instance.RetCheckConnect(ToReconectBoxPanel.Show);

        //请求VIP信息
        NetworkUpdater.instance.HttpReqVipInfo(null);

        NetworkUpdater.instance.GetWeixinRewardCheck(null);

        NetworkUpdater.instance.GetWeixinRewardOpen(null);

        //请求E币信息
        NetworkUpdater.instance.BuyEMoneyInfo(UINetData.Instance.RetBuyEMoneyInfo, 0);

        //检查季度奖励
        if (msg.Reward != null)
        {
            // A season reward carried in the login reply is shown straight away; OnCheckSeason
            // shows one that comes from a separate check.
            SeaconRewoardPanel.instance.Show(msg.Reward);
        }
        NetworkUpdater.instance.IOSPayLostReceipt();
    }

    public void OnCheckSeason(RetCheckSeason season, RetErrorMsg msg)
    {
        if (msg == null && season != null)
        {
            SeaconRewoardPanel.instance.Show(season);
        }
    }

    /// <summary>
    /// 大厅点赞关注收藏列表统计
    /// </summary>
    public void RequestRelationStarGame(RetRelationStat msg)
    {
        // Adds the reply's deltas to the running counters instead of replacing them: with
        // AttentionNum 5 and FollowAddNum 2 the result is 7. RequestRelationInGameName zeroes the
        // counters first, so the same call yields absolute values there. msg is used without a
        // null check.
        UINetData.Instance.RelationStat = msg;
        LocalDataManager.AttentionNum += (int)msg.FollowAddNum;
        LocalDataManager.FansNum += (int)msg.FansAddNum;
        LocalDataManager.EnemyNum += (int)msg.BlackAddNum;
        LocalDataManager.BansNum += (int)msg.BansAddNum;
        RefreshPushMessage(msg);
        if (BaseGameNameUIPanel.instance != null)
        {
            BaseGameNameUIPanel.instance.CheckRedNum();
        }
    }

    /// <summary>
    /// 刷新PushMessage数据
    /// </summary>
    private void RefreshPushMessage(RetRelationStat msg)
    {
        // Each non-zero count becomes a synthetic NEWBIECOMM push, passed to
        // NetworkUpdater.OnRetPushMsgCmd as if the server had sent it. The count always goes into
        // the Flowers field, CType tells the kinds apart, and the sender name is empty.
        if (msg.SnsMsg != null)
        {
            if (msg.SnsMsg.LoveNum != 0)
            {
                RetPushMsgCmd push = new RetPushMsgCmd();
                push.MsgType = (uint)PushMSGType.NEWBIECOMM;
                push.NComm = new RetPushMsgCmd.NewbieComm();
                push.NComm.Flowers = msg.SnsMsg.LoveNum;
                push.NComm.Name = string.Empty;
                push.NComm.CType = (uint)PushCtype.Flower;
                NetworkUpdater.OnRetPushMsgCmd(push);
            }
            if (msg.SnsMsg.FollowNum != 0)
            {
                RetPushMsgCmd push = new RetPushMsgCmd();
                push.MsgType = (uint)PushMSGType.NEWBIECOMM;
                push.NComm = new RetPushMsgCmd.NewbieComm();
                push.NComm.Flowers = msg.SnsMsg.FollowNum;
                push.NComm.Name = string.Empty;
                push.NComm.CType = (uint)PushCtype.Attention;
                NetworkUpdater.OnRetPushMsgCmd(push);
            }
            if (msg.SnsMsg.LeaveMsgNum != 0)
            {
                RetPushMsgCmd push = new RetPushMsgCmd();
                push.MsgType = (uint)PushMSGType.NEWBIECOMM;
                push.NComm = new RetPushMsgCmd.NewbieComm();
                push.NComm.Flowers = msg.SnsMsg.LeaveMsgNum;
                push.NComm.Name = string.Empty;
                push.NComm.CType = (uint)PushCtype.LeaveMsg;
                NetworkUpdater.OnRetPushMsgCmd(push);
            }
            if (msg.SnsMsg.StarPhoneNum != 0)
            {
                RetPushMsgCmd push = new RetPushMsgCmd();
                push.MsgType = (uint)PushMSGType.NEWBIECOMM;
                push.NComm = new RetPushMsgCmd.NewbieComm();
                push.NComm.Flowers = msg.SnsMsg.StarPhoneNum;
                push.NComm.Name = string.Empty;
                push.NComm.CType = (uint)PushCtype.StarPhone;
                NetworkUpdater.OnRetPushMsgCmd(push);
            }
            if (msg.SnsMsg.MsgReplyNum != 0)
            {
                RetPushMsgCmd push = new RetPushMsgCmd();
                push.MsgType = (uint)PushMSGType.NEWBIECOMM;
                push.NComm = new RetPushMsgCmd.NewbieComm();
                push.NComm.Flowers = msg.SnsMsg.MsgReplyNum;
                push.NComm.Name = string.Empty;
                push.NComm.CType = (uint)PushCtype.LeaveMsgReply;
                // Reply notifications are built either way but delivered only when the
                // IsLeaveMessageOpen setting checks against 1.
                if (Config.ConfigObj.GameConfig.Check("IsLeaveMessageOpen", 1))
                {
                    NetworkUpdater.OnRetPushMsgCmd(push);
                }
            }
        }
    }

    /// <summary>
    /// A login path that also requests the player's own detail info, which arrives in
    /// SelfDetailInfo. Its own early return means OnRecordIDAndAccount's error popup never runs
    /// from here.
    /// </summary>
    public void OnRecordIDAndAccountLogo(RetLoginMsg msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        OnRecordIDAndAccount(msg, err);

        NetworkUpdater.instance.HttpReqDetailInfoSelf(SelfDetailInfo);
    }

    public void RequestRelation(RetRelationStat msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        UINetData.Instance.RelationStat = msg;
        // The relation panel opens only after the follow list arrives, through FollowList; by then
        // the stat stored above is already available to it.
        NetworkUpdater.instance.HttpReqFriendOrFollowList(FollowList, 0, 200);
    }

    public void FollowList(List<RelationUser> list)
    {
        UINetData.Instance.WorldRelationList = list;
        UICenter.instance.ChangePanel(UIPanelType.Relation);
    }

    public void RequestLevelRankListGameName(RetGLevelRankList msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        // Unlike the other rank handlers, this one switches to the Rank panel first and then
        // resets it, so it works when the panel isn't open yet.
        UINetData.Instance.LevelRankList = msg;
        UICenter.instance.ChangePanel(UIPanelType.Rank);
        if (RankPanel.Instance != null)
        {
            RankPanel.Instance.Reset();
        }
    }

    // 获取个人属性
    public void SelfDetailInfo(RetDetailInfo msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        UINetData.Instance.SelfPlayerDetailInfo = msg;
        //修改位置
        ChangeCityPopPanel.CurLocation = msg.NewLocation;
        Debuger.Log("Locaton:" + msg.Location);
        // Corp info is fetched only for a positive CorpId and is stored in SelfCorpInfo when it
        // arrives; players without a corp get the team invite type.
        if (msg.CorpId > 0)
        {
            NetworkUpdater.instance.GetCorpInfo((CorpInfo info, RetErrorMsg err1) =>
            {
                if (err1 == null && info != null)
                {
                    UINetData.Instance.SelfCorpInfo = info;
                }
            }, msg.CorpId);
        }
        else
        {
            InvidedPanel.curInvideType = InvideType.Team;
        }
    }

    public void RequestRelationRetrunAddAttention(RetRelationStat msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        RequestRelationStarGame(msg);
        // The current relation page is re-requested only while that panel is showing, because
        // RelationPanel.Instance is used without a null check.
        if (UICenter.instance.CurUIPanel == UIPanelType.Relation)
        {
            RelationPanel.Instance.ReQuestCurPage();
        }
    }

    /// <summary>
    /// When both users have the same State and both Msg values are non-empty, they sort ascending
    /// by the first comma-separated field of Msg, parsed as ulong, so "5,x" comes before "17,y";
    /// ulong.Parse throws if that field isn't numeric. Otherwise the higher State comes first:
    /// States 3 and 1 give -2.
    /// </summary>
    private int Compare(RelationUser one, RelationUser two)
    {
        if (two.State == one.State
            && !string.IsNullOrEmpty(one.Msg)
            && !string.IsNullOrEmpty(two.Msg))
        {
            return ulong.Parse(one.Msg.Split(',')[0]).CompareTo(ulong.Parse(two.Msg.Split(',')[0]));
        }
        else
        {
            return (int)(two.State - one.State);
        }
    }

    public void OnFollowList(List<RelationUser> msg)
    {
        UINetData.Instance.WorldRelationList = msg;
        RelationPanel.Instance.InitAttention();
    }

    // 排序;0-普通啊;1-已关注;2-互相关注;3-好友; 
    private int Compare(RetFansList.FanUser one, RetFansList.FanUser two)
    {
        // Sorts descending by State: with one at 0 and two at 3 the result is 3, so two sorts
        // first.
        return (int)(two.State - one.State);
    }

    public void OnFansList(RetFansList msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        // These list handlers call RelationPanel.Instance without a null check, so the relation
        // panel must exist when the reply arrives.
        UINetData.Instance.FanList = msg;
        RelationPanel.Instance.DrawFansList(true);
    }

    public void OnBackList(RetBlackList msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        UINetData.Instance.BlackList = msg;
        RelationPanel.Instance.InitBlack();
    }

    public void OnBansList(RetBanInfoList msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        UINetData.Instance.BansList = msg;
        RelationPanel.Instance.DrawBansList(true);
    }

    public void RequestRelationInGameName(RetRelationStat msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        // Zeroing before RequestRelationStarGame turns its additive update into an absolute one:
        // with FansAddNum 4, FansNum ends at 4 whatever it held before.
        LocalDataManager.AttentionNum = 0;
        LocalDataManager.FansNum = 0;
        LocalDataManager.EnemyNum = 0;
        LocalDataManager.BansNum = 0;
        RequestRelationStarGame(msg);
    }

    public void RequestEatNumRankList(RetEatNumRankList msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        // This handler and the rank handlers below store their list and refresh the current page
        // of RankPanel.Instance, which must already exist; only RequestLevelRankListGameName opens
        // the panel.
        UINetData.Instance.EatNumList = msg;
        RankPanel.Instance.UpdatePage();
    }

    public void RequestMvpNumRankList(RetMvpNumRankList msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        UINetData.Instance.MVPNumList = msg;
        RankPanel.Instance.UpdatePage();
    }

    public void RequestFanNumRankList(RetFansNumRankList msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        UINetData.Instance.FanNumList = msg;
        RankPanel.Instance.UpdatePage();
    }

    public void RequestHuaNumRankList(RetFlowersRankList msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        UINetData.Instance.HuaNumList = msg;
        RankPanel.Instance.UpdatePage();
    }

    public void RequestStarNumRankList(RetStarsNumRankList msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        UINetData.Instance.StarNumList = msg;
        RankPanel.Instance.UpdatePage();
    }

    //场外好友等级排行
    public void RequestLevelRankList(RetGLevelRankList msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        // Shares LevelRankList with RequestLevelRankListGameName, so whichever reply arrives later
        // overwrites the earlier one.
        UINetData.Instance.LevelRankList = msg;
        RankPanel.Instance.UpdatePage();
    }

    public void RequestChuanQiRankList(RetMedalRankList msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        UINetData.Instance.ChuanQiRankList = msg;
        RankPanel.Instance.UpdatePage();
    }

    public void RequestLoveRankList(RetLoveNumRankList msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        UINetData.Instance.LoveRankList = msg;
        RankPanel.Instance.UpdatePage();
    }

    public void RequestCorpCupRankList(CorpList msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        // The cup and fans corp rankings use the same CorpList type but separate slots in
        // UINetData.
        UINetData.Instance.CorpCupRankList = msg;
        RankPanel.Instance.UpdatePage();
    }

    public void RequestCorpFansRankList(CorpList msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }

        UINetData.Instance.CorpFansRankList = msg;
        RankPanel.Instance.UpdatePage();
    }

    public void OnRetQuickTicket(RetQuickTicket ticket, RetErrorMsg msg)
    {
        if (msg == null && ticket != null)
        {
            // The uint count is cast to int for TicketCount.
            UINetData.Instance.TicketCount = (int)ticket.TicketNum;
        }
    }

    /// <summary>
    /// 个人主页回馈包
    /// </summary>
    public void PersonalHome(RetRelationStat sart, RetErrorMsg msg)
    {
        if (msg == null && sart != null)
        {
            // Updates only the personal home page's stats; PersonalHomePage.Instance is used
            // without a null check.
            UINetData.Instance.RelationStat = sart;
            PersonalHomePage.Instance.SetStat();
        }
    }

    // Replies for the personal center's tabs: keep the data, then show the tab's page.
    public void RunMatchList(RetMatchList msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }
        UINetData.Instance.MatchList = msg;
        PersonalCenterPanel.instance.DoomTxt(PersonalCenterButton.ButtonType.RaceRecord);
    }

    public void DetailInfoInPersion(RetDetailInfo msg, RetErrorMsg err)
    {
        SelfDetailInfo(msg, err);
        if (err == null && msg != null)
        {
            PersonalCenterPanel.instance.DoomTxt(PersonalCenterButton.ButtonType.PersonInfo);
        }
    }

    public void Honor(RetHonorList msg, RetErrorMsg err)
    {
        if (err != null || msg == null)
        {
            return;
        }
        UINetData.Instance.Honor = msg;
        PersonalCenterPanel.instance.DoomTxt(PersonalCenterButton.ButtonType.Honor);
    }
}


/// <summary>
/// One player's row in a match result. Only CorpName has a non-null default, so the other strings
/// stay null until they are set.
/// </summary>
public class PlayerResultData
{
    /// <summary>
    /// 战队id
    /// </summary>
    public uint TeamID;
    public ulong ID;
    public string UserName;
    public string CurName;
    public uint CountryId;
    public uint CityId;
    public uint Sex;
    public uint Icon;
    public string PassIcon;
    public uint Rank;
    public ulong TotalWight;
    public ulong Wight;
    public uint eatNum;
    public uint douNum;
    public bool IsAttention;
    public bool isPlayer;
    public bool isMvp;
    public string CorpName = string.Empty;

    public uint VipCard;
    public uint VipLevel;
}

/// <summary>
/// Display state for one player in a match. After handleName runs, Name may carry a team or corp
/// tag in front of the player's name, TName holds the bracketed tag alone, and IconID comes from
/// the name or the team.
/// </summary>
public class PlayerBase
{
    public uint TeamNameID;
    public ulong ID;
    public string Name = string.Empty;
    public string TName = string.Empty;
    public string CorpName = string.Empty;
    public int IconID;
    public int FoodIconID;
    public int BallEffectID;
    public uint Contry;
    public uint City;
    public int BallShengYiID;
    public int BallTouWeiID;
    public int BallFenLieID;
    public int mBallKeySkinID;
    public int LifeNum;
    public uint SuperState;
    public float SuperEndTime;
    /// <summary>
    /// Every label here gets the current name, ID and LifeNum on Rename; AddLable pushes the same
    /// data once when it registers a label.
    /// </summary>
    public List<TargetNameScale> NameLables = new List<TargetNameScale>();
    public List<UInt32> CurObjectList = new List<uint>();

    /// <summary>
    /// The setter applies mode rules: with TeamNameID 0, a positive skin clears IconID; with any
    /// team, the stored value is forced to 0. TeamNameID must therefore be set before this
    /// property.
    /// </summary>
    public int BallKeySkinID
    {
        get
        {
            return mBallKeySkinID;
        }
        set
        {
            mBallKeySkinID = value;

            if (TeamNameID == 0) // 个人模式
            {
                if (value > 0)
                {
                    IconID = 0;
                }
            }
            else
            {
                mBallKeySkinID = 0;
            }
        }
    }

    private Vector3 _pos = Vector3.zero;
    /// <summary>
    /// The setter records the jump from the previous position as DeltaPos, and every read of the
    /// getter moves _pos by DeltaPos * Time.deltaTime, treating DeltaPos as a per-second velocity.
    /// Setting (0,0,0) and then (2,0,0) gives DeltaPos (2,0,0); a read with deltaTime 0.02 returns
    /// (2.04,0,0), and each further read advances it again.
    /// </summary>
    public Vector3 Pos
    {
        get
        {
            _pos += DeltaPos * Time.deltaTime;
            return _pos;
        }
        set
        {
            DeltaPos = value - _pos;
            _pos = value;
        }
    }

    public Vector3 DeltaPos = Vector3.zero;

    public PlayerBase() { }

    /// <summary>
    /// Order matters here: TeamNameID and CorpName are set before HandleObjectlist and handleName
    /// read them. handleName runs last, so in personal mode the name-based IconID replaces any zero
    /// that a key skin set.
    /// </summary>
    public PlayerBase(MsgPlayer player)
    {
        ID = player.id;
        if (player.name != null)
        {
            Name = player.name;
        }
        TeamNameID = player.tname;
        CorpName = player.Corp == null ? string.Empty : player.Corp.CorpName;
        // local packs the country into its high 16 bits and the city into its low 16, so
        // 0x00030007 gives Contry 3 and City 7.
        Contry = player.local >> 16;
        City = player.local & 0xffff;
        HandleObjectlist(player.Objects);
        LifeNum = (int)player.LifeNum;
        handleName();
        if (Debuger.EnableLog)
        {
            Debuger.Log("PlayerBase----" + ID + "--" + Name + "--" + player.local + "--" + TeamNameID);
        }
    }
    // SelfPlayer设置名字
    public PlayerBase(ulong id, string pname, uint local = 0, uint tname = 0)
    {
        if (Debuger.EnableLog)
        {
            Debuger.Log("PlayerBase----" + id + "--" + pname + "--" + local + "--" + tname);
        }
        ID = id;
        if (pname != null)
        {
            Name = pname;
        }
        // With the default tname of 0, handleName treats the player as being in personal mode.
        TeamNameID = tname;
        Contry = local >> 16;
        City = local & 0xffff;
        handleName();
    }
    // 实际改动名字的地方
    public void Rename(string newname)
    {
        // Name must be reset to the bare name before handleName runs, because handleName prepends
        // the tag to whatever Name holds.
        Name = newname;
        handleName();
        foreach (TargetNameScale item in NameLables)
        {
            if (item != null)
            {
                item.setInfo(Name, ID, LifeNum);
            }
        }
    }
    // 实际的改动名字
    private void handleName()
    {
        // Personal mode: the icon is chosen from the player's own name.
        if (TeamNameID == 0)
        {
            IconID = CheckIcon.Instance.CheckIconWithName(Name);
        }
        else
        {
            // A corp name, when present, replaces the team name in the tag: CorpName "Abc" with
            // Name "Bob" gives TName "[Abc]" and Name "[Abc]Bob".
            if (CorpName.Length == 0)
            {
                TName = string.Format("[{0}]", LanguageManager.GetLanguage(TeamNameID));
            }
            else
            {
                TName = string.Format("[{0}]", CorpName);
            }
            // In team mode the icon comes from the team's language text, not from the player's
            // name.
            IconID = CheckIcon.Instance.CheckIconWithName(LanguageManager.GetLanguage(TeamNameID));

            // For players on the local player's team, the tag is wrapped in an NGUI color code
            // using PlayerManager.TeamColor.
            if (PlayerManager.instance.TeamID == TeamNameID)
                Name = NGUIText.EncodeColor(TName, PlayerManager.TeamColor) + Name;
            else
                Name = TName + Name;
        }
        // In Flash rooms, other players are made anonymous when the FlashShowName setting's Key is
        // "0"; the local player is never affected.
        if (PlayerManager.instance.curRoomType == RoomType.Flash
            && PlayerManager.instance.SelfPlayerID != ID)
        {
            if (Config.ConfigObj.GameConfig.Get("FlashShowName") != null &&
                Config.ConfigObj.GameConfig.Get("FlashShowName").Key.Equals("0"))
            {
                // Random.Range(0, 1f) is above 0.5 about half the time, which gives no icon;
                // otherwise the integer Range(1, 81) picks an icon from 1 to 80, since the integer
                // upper bound is exclusive.
                IconID = (UnityEngine.Random.Range(0, 1f) > 0.5f) ? 0
                        : UnityEngine.Random.Range(1, 81);
                Name = string.Empty;
                Contry = 0;
                City = 0;
                BallEffectID = 0;
                FoodIconID = 0;
                BallShengYiID = 0;
                BallTouWeiID = 0;
                BallFenLieID = 0;
                // Goes through the property, so in team mode it stores 0, and in personal mode a
                // zero leaves IconID as just chosen.
                BallKeySkinID = 0;
            }
        }
    }
    public void AddLable(TargetNameScale lable)
    {
        // Pushes the current data into a new label before tracking it, so the label is correct
        // without waiting for a rename.
        lable.setInfo(Name, ID, LifeNum);
        NameLables.Add(lable);
    }
    public void RemoveLabel(TargetNameScale lable)
    {
        NameLables.Remove(lable);
    }

    /// <summary>
    /// 物体列表处理,同时道具列表数据进行存储
    /// </summary>
    /// <param name="Objectlist"></param>
    public void HandleObjectlist(List<uint> Objectlist)
    {
        // Keeps the caller's list itself rather than a copy, so later changes to that list show up
        // in CurObjectList.
        CurObjectList = Objectlist;
        foreach (var i in Objectlist)
        {
            // Each item is looked up by ID in the shop config and filed by its equip type. When
            // two items share a type, the later one in the list wins, and types not listed here
            // are ignored.
            switch ((uint)Config.ConfigObj.ShopConfig.getEquip((int)i).EquipType)
            {
                case (uint)EquipType.EE_BALL_EFFECT:
                    BallEffectID = (int)i;
                    break;
                case (uint)EquipType.EE_BALL_FOOD_EFFECT:
                    FoodIconID = (int)i;
                    break;
                case (uint)EquipType.EE_BALL_TOUWEI:
                    BallTouWeiID = (int)i;
                    break;
                case (uint)EquipType.EE_BALL_FENLIE:
                    BallFenLieID = (int)i;
                    break;
                case (uint)EquipType.EE_BALL_SHENYE:
                    BallShengYiID = (int)i;
                    break;
                case (uint)EquipType.EE_BALL_KEY_EFFECT:
                    // Uses the property, so the key skin is dropped in team mode and clears IconID
                    // in personal mode.
                    BallKeySkinID = (int)i;
                    break;
                default:
                    break;
            }
        }
        // In team rooms the ShengYi effect is cleared, except for players on the local player's
        // own team when LocalDataManager.ShengYIOnTeam is set.
        if (PlayerManager.instance.curRoomType == RoomType.Team)
        {
            if (TeamNameID == PlayerManager.instance.TeamID)
            {
                if (LocalDataManager.ShengYIOnTeam)
                {
                    return;
                }
            }
            BallShengYiID = 0;

        }
    }
    private void ResetID()
    {
        // Zeroes the icon and every cosmetic ID; BallKeySkinID goes through its property setter.
        IconID = 0;
        BallEffectID = 0;
        FoodIconID = 0;
        BallShengYiID = 0;
        BallTouWeiID = 0;
        BallFenLieID = 0;
        BallKeySkinID = 0;
    }
}
#endregion
