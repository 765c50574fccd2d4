/*
 * Drives the game-name main panel. In Awake, the start button toggles a mode-selection list whose
 * entries run the base start, invite, ranking and create-room actions and then close the list.
 * Open registers for fresh self details and at once runs FloorRankInfo. That method builds the
 * player's ladder entry, overrides its floor from the last finished room, and passes it and the
 * friends' entries to AccumulationManager together with DragCameraObj. The floor display starts in
 * OnEnable and is hidden in OnDisable, so it follows the panel's active state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameNameUIPanel : BaseGameNameUIPanel
{
    #region 新的基础

    public GameNameUIPanel() { }

    public static GameNameUIPanel instance = null;
    private UILabel ZhanDuiRedLable;

    private GameObject DragCameraObj;
    private GameObject FloorRankGO;
    private UIPanel AccmulationPanel;
    private GameObject ZhanDuiGO;
    private GameObject TeamRedGo;

    private GameObject GameModelGO;
    public override void Awake()
    {
        try
        {
            base.Awake();
            instance = this;
			curPanel = UIPanelType.GameName;
            // Registers this panel as the one GameNameButton works with.
            GameNameButton.SelfPanel = this;

			if (r != null && r.ObjectList.Count > 1)
			{
				//开始游戏按钮
				r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = (go) =>
				{
                    // Button 3 does not start a game directly; it shows or hides the mode list.
                    if (GameModelGO != null)
                    {
                        if (GameModelGO.activeInHierarchy)
                        {
                            GameModelGO.SetActive(false);
                        }
                        else
                        {
                            GameModelGO.SetActive(true);
                        }
                    }
				};

                DragCameraObj = r.ObjectList[41];

                FloorRankGO = r.ObjectList[42];

                r.ObjectList[42].AddComponent<MyUIButtonListener>().onClick = (go) =>
                { FloorRankClick(); };

                AccmulationPanel = r.Get<UIPanel>(32);

                GameModelGO = r.ObjectList[43];

                //模式选择列表 开始按钮
                r.ObjectList[44].AddComponent<MyUIButtonListener>().onClick = (go) =>
                { StartGame();  GameModelGO.SetActive(false); };
                //模式选择列表 邀请按钮
                r.ObjectList[45].AddComponent<MyUIButtonListener>().onClick = (go) =>
                { Invide();  GameModelGO.SetActive(false); };
                //模式选择列表 排位按钮
                r.ObjectList[46].AddComponent<MyUIButtonListener>().onClick = (go) =>
                { FlashPanel(); GameModelGO.SetActive(false); };
                //模式选择列表 创建房间按钮
                r.ObjectList[47].AddComponent<MyUIButtonListener>().onClick = (go) =>
                { CreateRoomClick(); GameModelGO.SetActive(false); };
                //模式选择列表 选取服务器按钮
                r.ObjectList[48].AddComponent<MyUIButtonListener>().onClick = (go) =>
                {
                    // The server-list entry leaves the mode list open, unlike the other entries.
                    UICenter.instance.OpenPopPanel(UIPopPanelType.ServerListPopPanel);
                };
                //模式选择列表 关闭按钮
                r.ObjectList[49].AddComponent<MyUIButtonListener>().onClick = (go) =>
                {
                    GameModelGO.SetActive(false);
                };

            }
        }
        catch (Exception e)
        {
            Debuger.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@GameNameUIPanel Awake" + e.Message);
        }
    }

    void OnEnable()
    {
        InitFloor();
        CheckRedNum();
    }

    void OnDisable()
    {
        HideFloor();
    }

    public override void Open()
    {
        base.Open();
        // Replacing the callback means every later arrival of self details re-runs FloorRankInfo,
        // and the direct call below covers details that are already cached.
        UINetData.Instance.OnSelfDetailInfo = () =>
        {
            FloorRankInfo(UINetData.Instance.SelfPlayerDetailInfo);
            
        };
		FloorRankInfo(UINetData.Instance.SelfPlayerDetailInfo);
        if (GameModelGO != null)
        {
            GameModelGO.SetActive(false);
        }
    }

    public override void Close()
    {
        base.Close();
    }

    public void FloorRankInfo(usercmd.RetDetailInfo info)
    {
        PlayerInfo(info);
        // The rank button stays hidden until ShowFriendsFloor finds at least two friend entries.
        // With null info it stays hidden and no floor data is refreshed.
        FloorRankGO.SetActive(false);
        if (info != null)
        {
            usercmd.RLadderInfo info2 = new usercmd.RLadderInfo();
            info2.Id = info.Id;
            info2.Account = info.Account;
            info2.Icon = info.Icon;
            // A non-empty NewIcon takes priority over PassIcon.
            info2.PassIcon = String.IsNullOrEmpty(info.NewIcon) ? info.PassIcon : info.NewIcon;
            info2.Sex = info.Sex;
            info2.Floor = info.Floor;
            Debuger.Log("SelfFloor:" + info.Floor);
            info2.MaxFloor = info.MaxFloor;
            Debuger.Log("SelfMaxFloor:" + info.MaxFloor);
            info2.FState = info.FState;
            info2.Level = info.Level;
            info2.Scores = info.Scores;
            // The same object is stored before the floor override below, so the stored entry also
            // carries the overridden values.
            UINetData.SelfLadderInfo = info2;

            // When the last finished room reports a different floor, that floor wins in both the
            // ladder entry and the cached details, and MaxFloor is raised if it is exceeded.
            // Example: Floor 5 and MaxFloor 6 with room floor 8 give Floor 8 and MaxFloor 8, while
            // room floor 4 gives Floor 4 and keeps MaxFloor 6.
            if (PlayerManager.instance.CurEndRoom != null && PlayerManager.instance.CurEndRoom.LLevel !=null && PlayerManager.instance.CurEndRoom.LLevel.Floor!=info.Floor)
            {
                info2.Floor = PlayerManager.instance.CurEndRoom.LLevel.Floor;
                if (PlayerManager.instance.CurEndRoom.LLevel.Floor > info2.MaxFloor)
                {
                    info2.MaxFloor = PlayerManager.instance.CurEndRoom.LLevel.Floor;
                }

                UINetData.Instance.SelfPlayerDetailInfo.Floor = PlayerManager.instance.CurEndRoom.LLevel.Floor;
                if (PlayerManager.instance.CurEndRoom.LLevel.Floor > UINetData.Instance.SelfPlayerDetailInfo.MaxFloor)
                {
                    UINetData.Instance.SelfPlayerDetailInfo.MaxFloor = PlayerManager.instance.CurEndRoom.LLevel.Floor;
                } 
            }

            ShowSelfFloor(info2, true);

            // The friend list request hands its reply to UINetData.OnFriendList, while
            // ShowFriendsFloor below draws with whatever friend entries are already stored.
            NetworkUpdater.instance.HttpRetFriendsList(UINetData.OnFriendList);

            ShowFriendsFloor();
        }
    }

    public void CheckCreateRoom()
    {
        
    }

    #endregion

    #region FloorAcculation

    void InitFloor()
    {
        Debuger.Log("InitFloor");
        AccumulationManager.Show(DragCameraObj);
    }

    void ShowSelfFloor(usercmd.RLadderInfo info,bool needAni)
    {
        Debuger.Log("ShowSelfFloor");
        AccumulationManager.Show(DragCameraObj,info,needAni);
    }



    void FloorUpdate(usercmd.MsgEndRoom room)
    {
        AccumulationManager.PlayAni(DragCameraObj, room);
    }

    void HideFloor()
    {
        AccumulationManager.Hide();
    }

    public void ShowFriendsFloor()
    {
        // Fewer than two friend entries hide the rank button.
        FloorRankGO.SetActive(UINetData.FriendLadderInfoDic.Count >= 2);
        AccumulationManager.RefreshStepInfo(DragCameraObj, new List<usercmd.RLadderInfo>(UINetData.FriendLadderInfoDic.Values));
    }

    public void FloorRankClick()
    {
        LadderRankPop.Show();
    }

    public void SetAccmulationPlay(bool isplay)
    {
        if (isplay)
        {
            // Depth 20 draws the accumulation panel above lower-depth NGUI panels while it plays,
            // and 0 returns it to the base order.
            AccmulationPanel.depth = 20;
        }
        else
        {
            AccmulationPanel.depth = 0;
        }
    }

    #endregion


    //匹配
    #region 匹配

    void GetNetState()
    {

    }

    #endregion
}
