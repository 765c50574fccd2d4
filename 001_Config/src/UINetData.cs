/*
 * Holds, as one shared singleton, the latest server replies the UI reads: social relations
 * (follows, loves, remarks, reports), rank lists, shop and item counts, chest slots, VIP and
 * share-reward checks, friend ladder data and server time. Network callbacks such as
 * OnRetShopList, OnRetCheckLoveList and OnFriendList write replies in, often indexing them into
 * dictionaries keyed by player or item id. UI code reads them back through lookups that return a
 * default when an id is missing. Some writes push changes outward: setting SelfPlayerDetailInfo
 * fires callbacks, a shop reply recounts red-dot badges and refreshes open panels, and a
 * friend-list reply requests ladder data and then signals OnFriendLadderOk. State sits partly on
 * the instance and partly in static fields; RoomClear drops room data and ReLogin resets most of
 * both.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using chatspace;
using usercmd;
using Config.ConfigObj;

/// <summary>
/// 所有被动消息数据接收存储类
/// 参照NetworkUpdater中网络消息列表
/// 调c 客户端按不进入房间不会有检测周期 故进入房间前及进入房间才开数据检测后统一保持数据 离开房间统一清除
/// </summary>
public class UINetData
{
    public int MaxTop{get;set;}
    public int EndTop{get;set;}
    public int MaxEat{get;set;}
    public ulong MaxWight{get;set;}
    public bool IsLiving{get;set;}

    /// <summary>
    /// 好友统计
    /// </summary>
    private RetRelationStat _relationStat = null;

    /// <summary>
    /// 粉丝列表
    /// </summary>
    private RetFansList _fanList = null;

    /// <summary>
    /// 黑名单列表
    /// </summary>
    private RetBlackList _blackList = null;

    /// <summary>
    /// 玩家详细信息
    /// </summary>
    private RetDetailInfo _playerDetailInfo = null;

    /// <summary>
    /// 玩家列表
    /// </summary>
    private List<RelationUser> _worldRelationList;

	/// <summary>
	/// 比赛列表
	/// </summary>
	private RetMatchList _matchList;

	/// <summary>
	/// 比赛观察者
	/// </summary>
	private RetAddWatcher _addWatcher;

    #region properties
	public RetMatchList MatchList 
	{
		get {
			return this._matchList;
		}
		set {
            this._matchList = value;
		}
	}

	public RetAddWatcher AddWatcher 
	{
		get {
			return this._addWatcher;
		}
		set {
            this._addWatcher = value;
		}
	}

    public List<RelationUser> WorldRelationList
    {
        get
        {
            return this._worldRelationList;
        }
        set
        {
            this._worldRelationList = value;
        }
    }

    //其他玩家详细信息
    public RetDetailInfo OtherPlayerDetailInfo
    {
        get
        {
            return this._playerDetailInfo;
        }
        set
        {
            this._playerDetailInfo = value;
        }
    }

    private RetDetailInfo mSelfPlayerDetailInfo;
    /// <summary>
    /// OnSelfDetailInfo is one-shot: the setter below invokes it once and then clears it, so a
    /// caller waiting for the next refresh must subscribe again each time.
    /// OnSelfPlayerDetailInfoRefresh stays attached and receives every assigned value, including
    /// null.
    /// </summary>
    public Action OnSelfDetailInfo;
    public Action<RetDetailInfo> OnSelfPlayerDetailInfoRefresh;
    //自己详细信息
    public RetDetailInfo SelfPlayerDetailInfo
    {
        get
        {
            return this.mSelfPlayerDetailInfo;
        }
        set
        {
            // The value is stored before either handler runs, so handlers that read
            // SelfPlayerDetailInfo already see the new data. The persistent refresh handler fires
            // before the one-shot one.
            this.mSelfPlayerDetailInfo = value;
            if(OnSelfPlayerDetailInfoRefresh!=null)
            {
                OnSelfPlayerDetailInfoRefresh(value);
            }
            if(OnSelfDetailInfo!=null)
            {
                OnSelfDetailInfo();
                // This clears the delegate after the call, so any handler that OnSelfDetailInfo
                // itself attaches while running is removed here too.
                OnSelfDetailInfo = null;
            }
        }
    }

    public CorpInfo SelfCorpInfo;
    public RetCorpInfo CorpCreateOKInfo;
    public MsgChatPersonalSet PersonalSet;
    #endregion

    #region room message operation
    /// <summary>
    /// 活动房间 数据清理
    /// </summary>
    public void RoomClear()
    {
        // Only room-scoped data is dropped: the watcher reply and the static barrage queue.
        // MatchList and the other caches survive a room exit.
        this.AddWatcher = null;
        UINetData.BarrageList.Clear();
    }
    /// <summary>
    /// 重新登录数据清理
    /// </summary>
    public void ReLogin()
    {
        // Dictionaries and queues are emptied in place, so any outside reference to them also sees
        // them empty. Reply objects are set to null, so readers must null-check them after a
        // re-login. FriendIDList may be the Players list taken from the last friend reply, and if
        // so that reply's list is emptied as well.
        FollowsDic.Clear();
        OtherLoveDic.Clear();
        this.RemarkNodeDic.Clear();
        this.ReportedDic.Clear();
        MyWidgetDic.Clear();
        WidgetShop = null;
        SelfCorpInfo = null;
        PushList.Clear();
        RecallList = null;
        SelfLadderInfo = null;
        FriendLadderInfoDic.Clear();
        FriendIDList.Clear();
        CorpCreateOKInfo = null;
        ShopRedCount = 0;
        ShopRedShellCount = 0;
        // Writes the backing field directly so that neither OnSelfPlayerDetailInfoRefresh nor
        // OnSelfDetailInfo fires during the reset.
        mSelfPlayerDetailInfo = null;
        ChestsInfo = null;

        ChatUserData.Instance.OnReLogin();
        ChatData.Instance.OnReLogin();

        Loom.ClearDataAction();
        // Also drops any pending BuyEmoneyOver callback, so a purchase flow waiting across a
        // re-login is never notified.
        ClearBuyEmoneyInfo();
    }
    #endregion
        ///////////////////////////////////////////////////////////////////////////
        //////////////////////////////design for singleton/////////////////////////
        ///////////////////////////////////////////////////////////////////////////
    private static UINetData _netData = null;
    /// <summary>
    /// Created lazily on first access. The private constructor below ensures this getter is the
    /// only place an instance is made.
    /// </summary>
    public static UINetData Instance
    {
        get
        {
            if (_netData == null)
            {
                _netData = new UINetData();
            }

            return _netData;
        }
    }

    private UINetData()
    {

    }

    /// <summary>
    /// 服务器时间(s)
    /// </summary>
    public static DateTime SeverTime = DateTime.Now;

    private bool Compare(RetFansList.FanUser one, RetFansList.FanUser two)
    {
        return one.State > two.State;
    }

    private bool Compare(RetBlackList.BlackUser one, RetBlackList.BlackUser two)
    {
        return one.State > two.State;
    }

    #region property

    public RetRelationStat RelationStat
    {
        get
        {
            return this._relationStat;
        }
        set
        {
            this._relationStat = value;
        }
    }

    public RetFansList FanList
    {
        get
        {
            return this._fanList;
        }
        set
        {
            this._fanList = value;
        }
    }

    public RetBlackList BlackList
    {
        get
        {
            return this._blackList;
        }
        set
        {
            this._blackList = value;
            // Sorts the new list in place, largest BeEatNum first, because b is compared with a:
            // values 3, 7, 5 end up as 7, 5, 3. A null assignment skips the sort.
            if(_blackList!=null)
                _blackList.players.Sort(delegate(RetBlackList.BlackUser a, RetBlackList.BlackUser b) {
                    return b.BeEatNum.CompareTo(a.BeEatNum);
                });
        }
    }

    /// <summary>
    /// FriendIDList is replaced as a whole by OnFriendList. FriendLadderInfoDic caches ladder data
    /// per friend id and is trimmed to that list. OnFriendLadderOk is a one-shot callback cleared
    /// after it runs.
    /// </summary>
    public static List<UInt64> FriendIDList=new List<ulong>();
    public static Dictionary<UInt64, RLadderInfo> FriendLadderInfoDic = new Dictionary<ulong, RLadderInfo>();
    public static Action OnFriendLadderOk = null;

    public RetBanInfoList BansList { get; set; }

    public RetFollowList NearList { get; set; }

    private RetCheckFollows _retCheckFollows;
    public RetCheckFollows CheckFollows
    {
        get { return _retCheckFollows; }
        // Merges into FollowsDic by Id, overwriting known ids and adding new ones, and never
        // removes entries that are missing from the reply. The setter enumerates value.Follows, so
        // it needs a non-null reply.
        set
        {
            _retCheckFollows = value;
            foreach (var follow in value.Follows)
            {
                if (FollowsDic.ContainsKey(follow.Id))
                    FollowsDic[follow.Id] = follow;
                else
                    FollowsDic.Add(follow.Id, follow);
            }
        }
    }
    /// <summary>
    /// Relation cache per player id, shared by both SetFollows overloads and by CheckIsFollows,
    /// GetFollowsType and CheckRelation. It holds only ids seen in a reply or set locally.
    /// </summary>
    public Dictionary<UInt64, RetCheckFollows.FollowFlag> FollowsDic = new Dictionary<UInt64, RetCheckFollows.FollowFlag>();

    //type：0-陌生人 1-待关注 2-已关注 3-准好友 4-已邻盟
    public void SetFollows(UInt64 id, UInt32 type)
    {
        // Creates the entry if needed, then sets its type. IsFollow is derived as true only for
        // types 2 and 4; for example, type 3 stores IsFollow false.
        RetCheckFollows.FollowFlag follow;
        if (FollowsDic.ContainsKey(id))
            follow = FollowsDic[id];
        else
        {
            follow = new RetCheckFollows.FollowFlag();
            FollowsDic.Add(id, follow);
        }

        follow.FType = type;
        follow.IsFollow = type == 2 || type == 4;
    }

    public void SetFollows(UInt64 id, bool isfollow)
    {
        RetCheckFollows.FollowFlag follow;
        if (FollowsDic.ContainsKey(id))
        {
            follow = FollowsDic[id];
            follow.IsFollow = isfollow;
            // Types move in pairs: following turns 1 into 2 and 3 into 4, and unfollowing turns 2
            // into 1 and 4 into 3. For example, FType 3 with isfollow true becomes 4. Any other
            // type, such as 0, keeps its FType while IsFollow is still overwritten.
            switch (follow.FType)
            {
                case 1:
                    if (isfollow) follow.FType = 2;
                    else follow.FType = 1;
                    break;
                case 2:
                    if (isfollow) follow.FType = 2;
                    else follow.FType = 1;
                    break;
                case 3:
                    if (isfollow) follow.FType = 4;
                    else follow.FType = 3;
                    break;
                case 4:
                    if (isfollow) follow.FType = 4;
                    else follow.FType = 3;
                    break;
            }
        }
        else
        {
            follow = new RetCheckFollows.FollowFlag();
            FollowsDic.Add(id, follow);

            // An unknown id is treated as a plain follow toggle, stored as type 2 when followed or
            // type 1 when not.
            follow.Id = id;
            follow.IsFollow = isfollow;
            if (isfollow) follow.FType = 2;
            else follow.FType = 1;
        }
    }

    public bool CheckIsFollows(UInt64 id)
    {
        if (FollowsDic.ContainsKey(id))
            return FollowsDic[id].IsFollow;

        // CheckIsFollows treats unknown ids as not followed. The next two lookups read the same
        // FType and differ only in their default for unknown ids: GetFollowsType returns 0 and
        // CheckRelation returns 1.
        return false;
    }

    public UInt32 GetFollowsType(UInt64 id)
    {
        if (FollowsDic.ContainsKey(id))
            return FollowsDic[id].FType;

        return 0;
    }

    public UInt32 CheckRelation(UInt64 id)
    {
        if (FollowsDic.ContainsKey(id))
            return FollowsDic[id].FType;

        return 1;
    }

    private RetEatNumRankList _eatNumList;
    private RetMvpNumRankList _mvpNumList;
    private RetFansNumRankList _fanNumList;
    private RetFlowersRankList _HuaNumList;
    private RetStarsNumRankList _starNumList;
    public RetEatNumRankList EatNumList
    {
        get
        {
            return this._eatNumList;
        }
        set
        {
            this._eatNumList = value;
        }
    }

    public RetMvpNumRankList MVPNumList
    {
        get
        {
            return this._mvpNumList;
        }
        set
        {
            this._mvpNumList = value;
        }
    }

    public RetFansNumRankList FanNumList
    {
        get
        {
            return this._fanNumList;
        }
        set
        {
            this._fanNumList = value;
        }
    }
    public RetFlowersRankList HuaNumList
    {
        get
        {
            return this._HuaNumList;
        }
        set
        {
            this._HuaNumList = value;
        }
    }
    public RetStarsNumRankList StarNumList
    {
        get
        {
            return this._starNumList;
        }
        set
        {
            this._starNumList = value;
        }
    }


    public RetGLevelRankList LevelRankList { get; set; }

    public RetMedalRankList ChuanQiRankList { get; set; }

    public RetLoveNumRankList LoveRankList { get; set; }

    public CorpList CorpCupRankList { get; set; }
    public CorpList CorpFansRankList { get; set; }

    public RetHonorList Honor { get; set; }
    public RetHonorList OtherHonor { get; set; }
    public RetGiftList Gift { get; set; }
    public RetGiftList OtherGift { get; set; }
    public int TicketCount { get; set; }
    public int BBtCount { get; set; }
    public int DiYongQuanCount { get; set; }


    public RetEndQRoom FlashResult { get; set; }
    public RetLoveList LoveList { get; set; }

    public SigninInfo curSigninInfo { get; set; }

    #endregion
    #region follow relation
    /// <summary>
    /// 爱心
    /// </summary>
    /// <value>The other love dic.</value>
    public Dictionary<UInt64, RetCheckLoveList.LoveFlag> OtherLoveDic = new Dictionary<UInt64, RetCheckLoveList.LoveFlag>();
    /// <summary>
    /// The error argument is ignored. A null reply or a null Loves list leaves the cache unchanged,
    /// and otherwise each flag replaces any earlier one with the same Id.
    /// </summary>
    public void OnRetCheckLoveList(RetCheckLoveList list, RetErrorMsg msg)
    {
        if (list == null || list.Loves == null)
        {
            return;
        }
        foreach (RetCheckLoveList.LoveFlag node in list.Loves)
        {
            if (OtherLoveDic.ContainsKey(node.Id))
            {
                OtherLoveDic[node.Id] = node;
            }
            else
            {
                OtherLoveDic.Add(node.Id, node);
            }
        }
    }

    /// <summary>
    /// Returns the stored LoveUseNum, or 1 for an id with no entry yet.
    /// </summary>
    public int getFreeLoveCount(UInt64 id)
    {
        if (OtherLoveDic.ContainsKey(id))
        {
            return (int)OtherLoveDic[id].LoveUseNum;
        }
        return 1;
    }

    /// <summary>
    /// Adds a signed delta and clamps the result at 0 by doing the sum in int. For example, a
    /// LoveUseNum of 2 with count -3 gives -1, which is stored as 0, and with count 1 it stores 3.
    /// An unknown id gets a new flag holding count when positive and 0 otherwise.
    /// </summary>
    public void AddFreeLoveCount(UInt64 id, int count)
    {
        if (OtherLoveDic.ContainsKey(id))
        {
            if ((int)OtherLoveDic[id].LoveUseNum + count > 0)
            {
                OtherLoveDic[id].LoveUseNum = (UInt32)((int)OtherLoveDic[id].LoveUseNum + count);
            }
            else
            {
                OtherLoveDic[id].LoveUseNum = 0;
            }
        }
        else
        {
            OtherLoveDic.Add(id, new RetCheckLoveList.LoveFlag());
            if (count > 0)
            {
                OtherLoveDic[id].LoveUseNum = (UInt32)count;
            }
            else
            {
                OtherLoveDic[id].LoveUseNum = 0;
            }
        }
    }

    /// <summary>
    /// 备注
    /// </summary>
    /// <returns>The remark node dic.</returns>
    private Dictionary<UInt64, RetGetRemarkList.RemarkNode> RemarkNodeDic = new Dictionary<UInt64, RetGetRemarkList.RemarkNode>();
    public Dictionary<UInt64, RetGetRemarkList.RemarkNode> GetRemarkNodeDic()
    {
        return this.RemarkNodeDic;
    }
    public void OnGetRemarkList(RetGetRemarkList list, RetErrorMsg msg)
    {
        // Merges only when there is no error and a list. Each node goes through AddRemark, so
        // remarks are added or updated but never removed here.
        if (msg == null && list != null)
        {
            foreach (RetGetRemarkList.RemarkNode node in list.Remarks)
            {
                this.AddRemark(node.Id, node.Remark);
            }
        }
    }
    public void AddRemark(UInt64 id, string remark)
    {
        if (this.RemarkNodeDic.ContainsKey(id))
        {
            // Updates the existing node object in place, so any holder of that node from
            // GetRemarkNodeDic sees the new text.
            this.RemarkNodeDic[id].Remark = remark;
        }
        else
        {
            this.RemarkNodeDic.Add(id, new RetGetRemarkList.RemarkNode()
            {
                Id = id,
                Remark = remark
            });
        }
    }
    public string GetRemark(UInt64 id, bool isbracket = true)
    {
        if (this.RemarkNodeDic.ContainsKey(id))
        {
            // Both an unknown id and a null or empty remark return string.Empty. Otherwise the
            // remark is wrapped by default: "Tom" becomes "(Tom)", or stays "Tom" when isbracket
            // is false.
            if (string.IsNullOrEmpty(this.RemarkNodeDic[id].Remark))
                return string.Empty;
            if (isbracket)
                return "(" + this.RemarkNodeDic[id].Remark + ")";

            return this.RemarkNodeDic[id].Remark;
        }
        return string.Empty;
    }

    /// <summary>
    /// 被玩家举报信息
    /// </summary>
    /// <value>The current sns usr info.</value>
    public SnsUserInfo curSnsUsrInfo
    {
        get;
        set;
    }
    public void OnGetSnsUserInfo(SnsUserInfo info, RetErrorMsg msg)
    {
        // Stores the info only on success. When it reports pending messages, a follow-up request
        // is sent with BeJuBaoTips.OnGetBeReportMsg as the reply handler.
        if (info != null && msg == null)
        {
            this.curSnsUsrInfo = info;
            if (info.IsReportMsg)
            {
                NetworkUpdater.instance.RetReportMsgList(BeJuBaoTips.OnGetBeReportMsg);
            }
        }
    }

    /// <summary>
    /// 已经被举报过的玩家信息.value中有id和name
    /// </summary>
    /// <returns>The reported dic.</returns>
    private Dictionary<string, string> ReportedDic = new Dictionary<string, string>();
    public void AddReported(string mid)
    {
        // A repeated id is ignored, so calling this twice is harmless.
        if (!this.ReportedDic.ContainsKey(mid))
        {
            this.ReportedDic.Add(mid, mid);
        }
    }
    public bool CheckReproted(string mid)
    {
        return this.ReportedDic.ContainsKey(mid);
    }
    #endregion
    #region 商城 widget
    /// <summary>
    /// ShopRedCount is the red-dot total over item types 2, 3, 4 and 11, and ShopRedShellCount
    /// covers type 6 alone. Both are recomputed by UpdateShopRedPoint and zeroed by ReLogin.
    /// </summary>
    public static int ShopRedCount = 0;
    public static int ShopRedShellCount = 0;

    /// <summary>
    /// 商城信息变化刷新
    /// </summary>
    public RetWidgetShop WidgetShop
    {
        get;
        private set;
    }

    /// <summary>
    /// 当前商店等级
    /// </summary>
    /// <value>The level.</value>
    public uint ShopLevel
    {
        get;
        private set;
    }
    /// <summary>
    /// 所有物品信息
    /// </summary>
    public Dictionary<int, RetWidgetShop.WidNode> MyWidgetDic = new Dictionary<int, RetWidgetShop.WidNode>();
    /// <summary>
    /// 在拥有物品5阶时经验值显示为满值
    /// </summary>
    /// <value>The exp value.</value>
    public float ShopExpValue
    {
        get;
        private set;
    }
    public void OnRetShopList(RetWidgetShop list, RetErrorMsg msg)
    {
        if (msg == null && list != null)
        {
            // Acts only on success. ShopLevel and MyWidgetDic must be updated before
            // UpdateShopRedPoint runs, because CheckComposePercent reads both.
            this.ShopLevel = list.Level;
            // Float division gives the progress ratio: Exp 30 over MaxExp 120 gives 0.25. A MaxExp
            // of 0 gives Infinity or NaN instead of throwing.
            this.ShopExpValue = ((float)list.Exp / (float)list.MaxExp);
            this.WidgetShop = list;
            this.MyWidgetDic.Clear();
            foreach (RetWidgetShop.WidNode node in list.Objects)
            {
                // The dictionary is rebuilt from scratch, and when two nodes share an Id the first
                // one is kept.
                if (!this.MyWidgetDic.ContainsKey((int)node.Id))
                {
                    this.MyWidgetDic.Add((int)node.Id, node);
                }
            }
            UpdateShopRedPoint();
        }
    }

    /// <summary>
    /// Totals the red dots for the four item types into ShopRedCount, counts shells separately, and
    /// then refreshes whichever shop panels are open.
    /// </summary>
    public void UpdateShopRedPoint()
    {
        List<ShopConfig> shopList = null;
        Dictionary<int, ShopConfig> shopDic = null;
        //cake
        shopDic = ShopConfig.getDicByType(2);
        shopList = new List<ShopConfig>();
        shopList.AddRange(shopDic.Values);
        ShopRedCount = CheckComposePercent(shopList, 2);
        //guizi
        shopDic = ShopConfig.getDicByType(3);
        shopList = new List<ShopConfig>();
        shopList.AddRange(shopDic.Values);
        ShopRedCount += CheckComposePercent(shopList, 3);
        //peizi
        shopDic = ShopConfig.getDicByType(4);
        shopList = new List<ShopConfig>();
        shopList.AddRange(shopDic.Values);
        ShopRedCount += CheckComposePercent(shopList, 4);
        //pet
        shopDic = ShopConfig.getDicByType(11);
        shopList = new List<ShopConfig>();
        // For pets and shells, configs are grouped into series by Id / 10 so that only one entry
        // per series is checked. Each series starts with its first enumerated config and is
        // switched to any later config the player owns. For example, with 1101, 1102 and 1103,
        // where only 1102 is owned, series 110 keeps 1102.
        Dictionary<int, ShopConfig> curDic = new Dictionary<int, ShopConfig>();
        foreach (ShopConfig node in shopDic.Values)
        {
            int type = node.Id / 10;
            if (!curDic.ContainsKey(type))
            {
                curDic.Add(type, node);
            }
            else
            {
                if (MyWidgetDic.ContainsKey(node.Id))
                {
                    curDic[type] = node;
                }
            }
        }
        shopList.AddRange(curDic.Values);
        ShopRedCount += CheckComposePercent(shopList, 11);
        //貝殻(iap)
        shopDic = ShopConfig.getDicByType(6);
        shopList = new List<ShopConfig>();
        curDic = new Dictionary<int, ShopConfig>();
        foreach (ShopConfig node in shopDic.Values)
        {
            int type = node.Id / 10;
            if (!curDic.ContainsKey(type))
            {
                curDic.Add(type, node);
            }
            else
            {
                if (MyWidgetDic.ContainsKey(node.Id))
                {
                    curDic[type] = node;
                }
            }
        }
        shopList.AddRange(curDic.Values);
        ShopRedShellCount = CheckComposePercent(shopList, 6);

        if (BaseGameNameUIPanel.instance != null)
        {
            BaseGameNameUIPanel.instance.CheckShopState();
        }
        if (ShopUIPanel.instance != null)
        {
            ShopUIPanel.instance.RefreshTopRed();
        }
    }

    /// <summary>
    /// Counts configs that can currently be made or upgraded. A config qualifies only if it is
    /// unlocked at the current shop level, shown by ShopUIPanel.CheckShow, and has a recipe. The
    /// per-type count is also pushed to the open shop panel before it is returned.
    /// </summary>
    private int CheckComposePercent(List<ShopConfig> shopList, int type)
    {
        int redCount = 0;
        foreach(ShopConfig node in shopList)
        {
            if (node.ShopLevel <= (int)ShopLevel && ShopUIPanel.CheckShow(node) && node.Formula.Count > 0)
            {
                //shell 和 pet 特殊处理
                bool isCheck = false;
                // Pets and shells qualify while the config's level digit (Id % 10) is below the
                // series' level count, meaning a higher level exists. The EquipLevelDic indexer
                // throws KeyNotFoundException if the series is missing. Types 2 and 3 qualify only
                // when not yet owned. Every other type, including 4, never qualifies in this loop.
                if ((node.EquipType == 11 || node.EquipType == 6))
                {
                    isCheck = ShopConfig.EquipLevelDic[node.Id / 10].Count > node.Id % 10;
                }
                else if (node.EquipType == 2 || node.EquipType == 3)
                {
                    isCheck = !MyWidgetDic.ContainsKey(node.Id);
                }
                if (isCheck)
                {
                    //检查图标数目显示
                    int showId = (node.EquipType == 2 || node.EquipType == 3 || !MyWidgetDic.ContainsKey(node.Id)) ? node.Id : node.Id + 1;
                    float percent = ShopUIPanel.CheckComposePercent(showId);
                    if (percent >= 1)
                    {
                        redCount++;
                    }
                }
            }
        }
        // Adds one extra dot when the locally stored unlock sign for this type is 1, even when no
        // item qualified.
        if (LocalDataManager.GetUnlockSign(type) == 1)
        {
            redCount++;
        }
        if (ShopUIPanel.instance != null)
        {
            ShopUIPanel.instance.RefreshSkinRed(type, redCount);
        }
        return redCount;
    }

    /// <summary>
    /// 读取道具栏中的东西
    /// </summary>
    /// <returns>The widget count.</returns>
    /// <param name="id">Identifier.</param>
    public uint GetMyWidgetCount(int id)
    {
        // Ids 1001, 1002, 1003 and 1010 read currency fields from the shop reply, so they need
        // WidgetShop to be set. WidgetShop is null before the first shop reply and after ReLogin.
        // Other ids return the owned count, or 0 when the item is not owned.
        switch (id)
        {
            case 1001:
                return WidgetShop.Money;
            case 1002:
                return WidgetShop.EMoney;
            case 1003:
                return WidgetShop.Tickets;
            case 1010:
                return WidgetShop.Mushroom;
            default:
                if (MyWidgetDic.ContainsKey(id))
                {
                    return MyWidgetDic[id].Num;
                }
                else
                {
                    return 0;
                }
        }
    }
    #endregion
    #region 商城 widget old
    /// <summary>
    /// 商城信息变化刷新
    /// </summary>
    private RetWidgetShop widgetOldShop = null;
    public RetWidgetShop WidgetOldShop
    {
        get { return widgetOldShop; }
        set
        {
            // Each non-null assignment builds a new dictionary instead of clearing the old one, so
            // earlier references keep the previous snapshot. When ids repeat, the first node wins.
            // A null assignment clears both the reply and the dictionary.
            if (value != null)
            {
                widgetOldShop = value;
                MyWidgetOldDic = new Dictionary<int, RetWidgetShop.WidNode>();
                foreach (RetWidgetShop.WidNode it in widgetOldShop.Objects)
                {
                    if (!MyWidgetOldDic.ContainsKey((int)it.Id))
                    {
                        MyWidgetOldDic.Add((int)it.Id, it);
                    }
                }
            }
            else
            {
                widgetOldShop = null;
                MyWidgetOldDic = null;
            }
        }
    }
    /// <summary>
    /// 所有物品信息
    /// </summary>
    public Dictionary<int, RetWidgetShop.WidNode> MyWidgetOldDic = null;

    /// <summary>
    /// 读取道具栏中的东西
    /// </summary>
    /// <returns>The widget count.</returns>
    /// <param name="id">Identifier.</param>
    public uint GetMyWidgetOldCount(int id)
    {
        // Mirrors GetMyWidgetCount against the old snapshot, so WidgetOldShop must be set:
        // MyWidgetOldDic is null whenever it is not.
        switch (id)
        {
            case 1001:
                return WidgetOldShop.Money;
            case 1002:
                return WidgetOldShop.EMoney;
            case 1003:
                return WidgetOldShop.Tickets;
            case 1010:
                return WidgetOldShop.Mushroom;
            default:
                if (MyWidgetOldDic.ContainsKey(id))
                {
                    return MyWidgetOldDic[id].Num;
                }
                else
                {
                    return 0;
                }
        }
    }

    public uint SetMyWidgetOldCount(int id, uint count)
    {
        // A currency id updates its field on the reply and also the matching dictionary node if
        // one exists. Other ids update only the node, and unknown ids change nothing. The return
        // value is always 0.
        switch (id)
        {
            case 1001:
                WidgetOldShop.Money = count;
                break;
            case 1002:
                WidgetOldShop.EMoney = count;
                break;
            case 1003:
                WidgetOldShop.Tickets = count;
                break;
            case 1010:
                WidgetOldShop.Mushroom = count;
                break;
        }
        if (MyWidgetOldDic.ContainsKey(id))
        {
            MyWidgetOldDic[id].Num = count;
        }
        return 0;
    }

    public void CheckWidgetFullLevel(int id, int material, int old, int add, ref int overflow)
    {
        // Computes how much of an added material amount goes beyond what the owned top-level item
        // in this series needs. Overflow is 0 when no top-level item is owned. For an id outside
        // any series, overflow is the whole add amount when that id itself is owned, and 0
        // otherwise.
        overflow = 0;
        int type = id / 10;
        if (!ShopConfig.EquipLevelDic.ContainsKey(type))
        {
            if (MyWidgetOldDic.ContainsKey(id))
            {
                overflow = add;
            }
            return;
        }
        int matLevel = ShopConfig.EquipLevelDic[type].Count;
        int checkLevel;
        foreach (RetWidgetShop.WidNode node in MyWidgetOldDic.Values)
        {
            checkLevel = (int)node.Id / 10;
            if (checkLevel == type && (int)node.Id % 10 == matLevel)
            {
                ShopConfig config = ShopConfig.getEquip((int)node.Id);
                int needNum = config.Formula[material];
                // With needNum 10: old 12 gives overflow = add, old 6 with add 7 gives 3, and old
                // 6 with add 2 gives -2, so a negative result means the amount is still short.
                if (old >= needNum)
                {
                    overflow = add;
                }
                else
                {
                    overflow = old + add - needNum;
                }
            }
        }
    }

    /// <summary>
    /// A null or empty list returns with all three ref arguments unchanged. Otherwise id and curid
    /// default to the first candidate and have to false.
    /// </summary>
    public void GetWidgetLevel(List<int> list, ref int curid, ref int id, ref bool have)
    {
        if (list == null || list.Count == 0)
        {
            return;
        }
        id = list[0];
        curid = list[0];
        have = false;
        int type = id / 10;
        // The top level is the series' level count, or 1 for an id outside any series.
        int show = ShopConfig.EquipLevelDic.ContainsKey(type) ? ShopConfig.EquipLevelDic[type].Count : 1;
        // Only the first owned candidate counts. curid becomes that item, and id becomes the next
        // level unless it is already at the top. For example, with [1101, 1102, 1103], three
        // levels and 1102 owned, curid is 1102 and id is 1103. If 1103 is the owned one, both stay
        // 1103.
        for (int i = 0; i < list.Count; i++)
        {
            if (MyWidgetOldDic.ContainsKey(list[i]))
            {
                curid = list[i];
                if (curid % 10 < show)
                {
                    id = curid + 1;
                }
                else
                {
                    id = curid;
                }
                have = true;
                break;
            }
        }
    }

    #endregion

    //检查用户是否穿戴皮肤，返回穿戴的皮肤(key)的当前等级
    public static int checkUserSkin(string pname)
    {
        // Returns 0 when the name maps to no positive icon id. Otherwise it returns the locally
        // stored value for that id.
        int cur = 0;
        int checkId = CheckIcon.Instance.CheckIconWithName(pname);
        if (checkId > 0)
        {
            cur = LocalDataManager.GetUsedKeyNameID(checkId);
        }
        return cur;
    }

    public static void SetSeverTime(long time)
    {
        // Treats time as seconds since 1970-01-01 and starts the count at 08:00, giving a clock
        // eight hours ahead of UTC. For example, 0 gives 1970/01/01 08:00:00 and 86400 gives
        // 1970/01/02 08:00:00.
        SeverTime = new DateTime(1970, 1, 1, 8, 0, 0);
        SeverTime = SeverTime.AddSeconds(time);
        Debuger.Log(SeverTime.ToString("yyyy/MM/dd HH:mm:ss"));
    }

    public static void UpdateSeverTime(float delta)
    {
        // Moves the stored server clock forward by delta seconds and keeps the fractional part.
        SeverTime = SeverTime.AddSeconds(delta);
    }

    public static RLadderInfo SelfLadderInfo = null;
    public static void OnFriendList(RetFriendIdList list, RetErrorMsg err)
    {
        // The error argument is ignored. A null reply changes nothing and leaves any
        // OnFriendLadderOk callback pending.
        if (list != null)
        {
            Debuger.Log("OnFriendList");
            // Keeps the reply's list object itself rather than a copy.
            FriendIDList = list.Players;
            // Stale ids are collected first and removed afterwards, because removing entries while
            // enumerating Keys would throw InvalidOperationException.
            List<UInt64> staleIds = new List<UInt64>();
            foreach (UInt64 id in FriendLadderInfoDic.Keys)
            {
                if (!FriendIDList.Contains(id))
                    staleIds.Add(id);
            }
            foreach (UInt64 id in staleIds)
            {
                FriendLadderInfoDic.Remove(id);
            }
            if (FriendIDList.Count > 0)
            {
                // All ids are sent in one request as a comma-joined string, such as "12,34,56",
                // and OnFriendLadderInfo handles the reply.
                StringBuilder idBuild = new StringBuilder(FriendIDList[0].ToString());
                for (int i = 1; i < FriendIDList.Count; i++)
                {
                    idBuild = idBuild.Append(",");
                    idBuild = idBuild.Append(FriendIDList[i]);
                }
                NetworkUpdater.instance.RetLadderInfo(OnFriendLadderInfo, idBuild.ToString());
            }
            else if (OnFriendLadderOk != null)
            {
                OnFriendLadderOk();
                OnFriendLadderOk = null;
            }
        }
    }

    public static void OnFriendLadderInfo(RetLadderInfoList info, RetErrorMsg err)
    {
        if (info != null)
        {
            foreach (RLadderInfo it in info.Users)
            {
                // Ladder entries for ids that are no longer friends are skipped, which keeps the
                // cache a subset of FriendIDList.
                if (FriendIDList.Contains(it.Id))
                {
                    if (FriendLadderInfoDic.ContainsKey(it.Id))
                    {
                        FriendLadderInfoDic[it.Id] = it;
                    }
                    else
                    {
                        FriendLadderInfoDic.Add(it.Id, it);
                    }
                }
            }
            // Equal counts mean every friend now has ladder data, because the cache holds only
            // friend ids. The floor is then shown, but only when the game-name panel is the
            // current one.
            if (FriendIDList.Count == FriendLadderInfoDic.Count && FriendIDList.Count > 0 &&
                UICenter.instance.CurUIPanel == UIPanelType.GameName && GameNameUIPanel.instance != null)
            {
                GameNameUIPanel.instance.ShowFriendsFloor();
            }

            // A null reply skips this step, so the one-shot callback stays pending until a later
            // reply arrives.
            if (OnFriendLadderOk != null)
            {
                OnFriendLadderOk();
                OnFriendLadderOk = null;
            }
        }
    }

    #region BOX
    public RetNewBoxList ChestsInfo
    {
        get;
        private set;
    }
    public List<RetNewBoxList.BoxSlot> ChestsInfoList
    {
        get;
        private set;
    }
    public Dictionary<uint, RetNewBoxList.BoxSlot> ChestsInfoDic
    {
        get;
        private set;
    }
    public void OnChsetsInfo(RetNewBoxList Info)
    {
        // A null reply is ignored and the previous slots are kept.
        if (Info == null)
        {
            return;
        }
        ChestsInfo = Info;
        ChestsInfoList = Info.Slots;
        // Rebuilds the index by slot Index. A later slot with the same Index replaces an earlier
        // one.
        ChestsInfoDic = new Dictionary<uint, RetNewBoxList.BoxSlot>();
        foreach (RetNewBoxList.BoxSlot node in Info.Slots)
        {
            ChestsInfoDic[node.Index] = node;
        }
    }

    public RetNewBoxList.BoxSlot GetChsetsInfo(uint index)
    {
        // ChestsInfoDic is null until the first OnChsetsInfo call, so the lookup needs that call
        // to have happened first. An unknown index is logged and returns null.
        if (ChestsInfoDic.ContainsKey(index))
        {
            return ChestsInfoDic[index];
        }
        else
        {
            Debuger.Log("not find key:" + index);
            return null;
        }
    }
    #endregion

    //VIP 信息
    public VipInfo RoleVipInfo
    {
        get;
        private set;
    }
    public void UpdateVipInfo(RetVipInfo info, RetErrorMsg err)
    {
        // A null reply keeps the previous VIP info.
        if (info != null)
        {
            RoleVipInfo = info.Info;
        }
    }

    #region 微信关注、转发
    public RetRewardCheck WeixinRewardCheck
    {
        get;
        private set;
    }
    public void UpdateWeixinReward(RetRewardCheck info, RetErrorMsg err)
    {
        if (info != null)
        {
            WeixinRewardCheck = info;
        }
    }
    public bool CheckWeixinReward(int type)
    {
        bool ret = false;
        if (WeixinRewardCheck == null)
        {
            return ret;
        }
        // Matches the reply's string Type against the decimal form of type, so 3 matches "3" but
        // not "03". Before the first reply this returns false.
        foreach (RetRewardCheck.Reward node in WeixinRewardCheck.RewardList)
        {
            if (node.Type == type.ToString())
            {
                ret = true;
                break;
            }
        }
        return ret;
    }
    /// <summary>
    /// Marks a type as rewarded locally by appending an entry when one is missing. Before the first
    /// server reply there is no list, so nothing is recorded.
    /// </summary>
    public void UpdateWeixinReward(int type)
    {
        bool check = CheckWeixinReward(type);
        if (WeixinRewardCheck != null && !check)
        {
            RetRewardCheck.Reward info = new RetRewardCheck.Reward();
            info.Type = type.ToString();
            WeixinRewardCheck.RewardList.Add(info);
        }
    }

    public RetRewardOpenCheck WeixinRewardOpen
    {
        get;
        private set;
    }
    public void UpdateWeixinOpen(RetRewardOpenCheck info, RetErrorMsg err)
    {
        if (info != null)
        {
            WeixinRewardOpen = info;
        }
    }
    public bool CheckWeixinOpen(int type)
    {
        bool ret = false;
        if (WeixinRewardOpen == null)
        {
            return ret;
        }
        // Uses the same string matching as CheckWeixinReward, applied to the open-check reply.
        foreach (RetRewardOpenCheck.Reward node in WeixinRewardOpen.RewardList)
        {
            if (node.Type == type.ToString())
            {
                ret = true;
                break;
            }
        }
        return ret;
    }
    #endregion

    #region EMoney购买s
    public RetBuyEMoneyInfo BuyEMoneyInfo
    {
        get;
        private set;
    }

    /// <summary>
    /// A deadline on the local clock, not SeverTime. It is set to now plus the reply's Cd seconds.
    /// </summary>
    public DateTime BuyEMoneyEndTime = DateTime.Now;

    public Action BuyEmoneyOver;

    public void RetBuyEMoneyInfo(RetBuyEMoneyInfo info, RetErrorMsg err)
    {
        if (info != null)
        {
            BuyEMoneyInfo = info;
            BuyEMoneyEndTime = DateTime.Now.AddSeconds(info.Cd);
            // Type 1 opens the purchase popup. Any other type refreshes the buy state only when
            // the game-name panel is current.
            if (info.Type == 1)
            {
                BuyBBtPopUIPanel.Show();
            }
            else if (UICenter.instance.CurUIPanel == UIPanelType.GameName)
            {
                BaseGameNameUIPanel.instance.CheckBuyEMoney();
            }
        }
        else if (BuyEmoneyOver != null)
        {
            BuyEmoneyOver();
            BuyEmoneyOver = null;
        }
    }

    public void ClearBuyEmoneyInfo()
    {
        BuyEMoneyInfo = null;
        BuyEmoneyOver = null;
    }
    #endregion

    /// <summary>
    /// BarrageList is emptied by RoomClear and PushList by ReLogin, and both are shared statically
    /// by all users of this class.
    /// </summary>
    public static Queue<Barrage> BarrageList = new Queue<Barrage>();
    public static Queue<RetPushMsgCmd> PushList = new Queue<RetPushMsgCmd>();

    /// <summary>
    /// 召回信息
    /// </summary>
    public static RetRecallList RecallList;

    public static DateTime CallPlayerEndTime;
}
