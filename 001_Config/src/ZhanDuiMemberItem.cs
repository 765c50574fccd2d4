/*
 * One row of the corps member list, filled from a CorpUser and controlling the per-member actions.
 * Awake binds the row's slots: the avatar opens the player's mini info, the other button opens a
 * popup menu, and two tip buttons show help. SetInfo draws the member and decides which buttons
 * appear from the local player's Id, the leader recorded in the shared curCorpInfo and the
 * ZhanDuiMuBiaoOpen config flag. OtherClick builds a list of alternating label and Action entries
 * for OtherUIPanel; the leader-change and kick actions call the network and, on success, refresh
 * the main panel's event badge and reopen the member page. ZhanDuiMemberPage sets membercount
 * before each SetInfo call.
 */
using UnityEngine;
using usercmd;
using Config;
using System;
using System.Collections.Generic;
using chatspace;


public class ZhanDuiMemberItem : MonoBehaviour
{
    /// <summary>
    /// Total row count in the current list, set by ZhanDuiMemberPage; used only to choose the
    /// success message after a leader change or kick.
    /// </summary>
    public int membercount = 0;

    private UITexture Icon;
    private GameObject FriendGO;
    private UISprite State;
    private UISprite Sex;
    private UILabel Name;
    private LevelItem Level;
    private UILabel Contribution;
    private UILabel MemberType;
    private UISprite BackSprite;

    private GameObject OtherGO;
    private GameObject TipsGO;
    private GameObject TipsGongxianGO;
    private PlayerNameItem NameItem;

    /// <summary>
    /// Stays null until SetInfo runs, which is why the avatar click checks it.
    /// </summary>
    private CorpUser curUser;

    public void Awake()
    {
        BackSprite = this.gameObject.GetComponent<UISprite>();
        UIReference r = this.gameObject.GetComponent<UIReference>();
        if (r != null)
        {
            Icon = r.ObjectList[0].GetComponent<UITexture>();
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (go) =>
                {
                    if (curUser != null)
                        PlayerMiniInfoUIPanel.Show(curUser.Id);
                };

            FriendGO = r.ObjectList[1];

            State = r.ObjectList[2].GetComponent<UISprite>();
            Sex = r.ObjectList[3].GetComponent<UISprite>();
            Name = r.ObjectList[4].GetComponent<UILabel>();
            Level = r.ObjectList[5].AddComponent<LevelItem>();
            Contribution = r.ObjectList[6].GetComponent<UILabel>();
            MemberType = r.ObjectList[7].GetComponent<UILabel>();

            OtherGO = r.ObjectList[8];
            r.ObjectList[8].AddComponent<MyUIButtonListener>().onClick = (go) =>
                {
                    OtherClick();
                };

            TipsGO = r.ObjectList[9];
            TipsGO.AddComponent<MyUIButtonListener>().onClick = TipsClick;

            TipsGongxianGO = r.ObjectList[10];
            TipsGongxianGO.AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                HowTipsItem.Show(LanguageManager.GetLanguage(7895), LanguageManager.GetLanguage(7896),false);
            };

            NameItem = r.ObjectList[11].AddComponent<PlayerNameItem>();
        }
    }

    public void SetInfo(CorpUser user)
    {
        curUser = user;

        NameItem.SetOriginal(GameData.Green, UILabel.Effect.None);
        NameItem.SetInfo(user.VipCard, user.VipLevel, user.Account, user.Icon, user.PassIcon);

        // The friend marker shows only when RelType equals EN_REL_FRIEND.
        FriendGO.SetActive(user.RelType == (uint)RelationType.EN_REL_FRIEND);
        State.enabled = false;
        Sex.spriteName = ResNameTool.GetSex((int)user.Sex);
        Level.SetInfo(user.Level,user.Scores);

        // Shows weekly and total contribution, for example WeekScores 30 and CorpScores 450 give
        // "30/450".
        Contribution.text = user.WeekScores + "/" + user.CorpScores;
        // Reset on every call so a reused row does not keep the background that MemType 2 sets.
        BackSprite.spriteName = "ltk_8";

        // A MemType of 0 also records this user as the leader in the shared curCorpInfo, which the
        // checks below and later rows use; values other than 0, 1 and 2 leave the label text
        // unchanged.
        switch (user.MemType)
        {
            case 0:
                ZhanDuiMainInfoPage.curCorpInfo.Leader = user.Id;
                MemberType.text = LanguageManager.GetLanguage(4475);//"团长";
                break;
            case 1:
                MemberType.text = LanguageManager.GetLanguage(4476);//"副团长";
                break;
            case 2:
                BackSprite.spriteName = "xjm_4";
                MemberType.text = LanguageManager.GetLanguage(4477);//"团员";
                break;
        }

        // The menu button appears on every other member's row, and on the player's own row only
        // when the player is the recorded leader and the ZhanDuiMuBiaoOpen entry exists with Key
        // "1"; Leader is read as it stands at this point in the list.
        OtherGO.SetActive(curUser.Id != LocalDataManager.ID || (LocalDataManager.ID == ZhanDuiMainInfoPage.curCorpInfo.Leader && (Config.ConfigObj.GameConfig.Get("ZhanDuiMuBiaoOpen") != null && Config.ConfigObj.GameConfig.Get("ZhanDuiMuBiaoOpen").Key == "1")));
        TipsGO.SetActive(curUser.Id == LocalDataManager.ID);
        // The contribution tip appears only on the leader's row and only when the corps shown in
        // ZhanDuiMainPanel is the player's own.
        TipsGongxianGO.SetActive(curUser.MemType == 0 && UINetData.Instance.SelfPlayerDetailInfo.CorpId == ZhanDuiMainPanel.CurCorpID);
    }

    private void OtherClick()
    { 
        // Menu anchor: row position plus parent position, shifted 376 right and 50 up; for a row
        // at (0,-78) under a parent at (10,20) this gives (386,-8).
        Vector3 pos = this.transform.localPosition + this.transform.parent.localPosition + Vector3.right * 376f + Vector3.up * 50;
        // Entries go in as label-then-Action pairs, and the order they are added is the order the
        // menu shows them.
        List<object> list = new List<object>();
        if (curUser.Id != LocalDataManager.ID)
        {
            // Only the leader gets the leader-change and kick entries; any viewer gets the message
            // entry for other members.
            if (LocalDataManager.ID == ZhanDuiMainInfoPage.curCorpInfo.Leader)
            {
                list.Add(LanguageManager.GetLanguage(4615));//禅让团长
                list.Add(new Action(() =>
                {
                    // The leader change runs only after the confirmation box accepts; the kick
                    // below runs at once.
                    Action excAction = () =>
                    {
                        NetworkUpdater.instance.ChangeCorpLeader((err) =>
                        {
                            if (err.RetCode == 0)
                            {
                                ZhanDuiMainInfoPage.instance.EventCheck();
                                ZhanDuiMainInfoPage.instance.MemberPage.Open();
                                // After success, message 4664 appears when the corps MaxLevel is
                                // above 0 and the list has more than two rows; otherwise 7803.
                                if (ZhanDuiMainInfoPage.curCorpInfo.MaxLevel > 0 && membercount > 2)
                                {
                                    PopMessageUIItem.Show(4664);
                                }
                                else
                                {
                                    PopMessageUIItem.Show(7803);//任命成功
                                }
                            }

                        }, curUser.Id);
                    };

                    MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(7867, curUser.Account), excAction);

                }));

                list.Add(LanguageManager.GetLanguage(4138));//踢出战队
                list.Add(new Action(() =>
                {
                    NetworkUpdater.instance.KickCorpMembers((err) =>
                    {
                        if (err.RetCode == 0)
                        {
                            ZhanDuiMainInfoPage.instance.EventCheck();
                            ZhanDuiMainInfoPage.instance.MemberPage.Open();
                            if (ZhanDuiMainInfoPage.curCorpInfo.MaxLevel > 0 && membercount > 2)
                            {
                                // Under the same condition, 4664 appears only when the kicked
                                // member's MemType is below 2; any other successful kick shows
                                // 7804.
                                if (curUser.MemType < 2)
                                {
                                    PopMessageUIItem.Show(4664);
                                }
                                else
                                {
                                    PopMessageUIItem.Show(7804);
                                }
                            }
                            else
                            {
                                PopMessageUIItem.Show(7804);//移除成功
                            }

                        }

                    }, ZhanDuiMainInfoPage.curCorpInfo.CorpId, curUser.Id);
                }
                ));
            }


            list.Add(LanguageManager.GetLanguage(171));//发送消息
            list.Add(new Action(() =>
            {
                // Chat permission is requested first; only on success is the private contact set,
                // then the pop panel is closed and the chat tab selected in the callback.
                ChatModule.Instance.ToReqChatPower(0, curUser.Id, (succ) =>
                {
                    if (succ)
                    {
                        ChatData.Instance.SetCurContact(ChatType.Private, string.Empty, curUser.Id, () =>
                        {
                            UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                            GameCenterPanel.Instance.SetCurTable((int)TabelType.CHAT);
                        });
                    }
                });
            }));

        }

        // Shown for the leader with the config flag on, including on the leader's own row; the
        // label embeds BoxNum as it is when the menu is built.
        if (LocalDataManager.ID == ZhanDuiMainInfoPage.curCorpInfo.Leader && (Config.ConfigObj.GameConfig.Get("ZhanDuiMuBiaoOpen") != null && Config.ConfigObj.GameConfig.Get("ZhanDuiMuBiaoOpen").Key == "1"))
        {
            list.Add(LanguageManager.GetLanguage(4928) + string.Format("({0})", LanguageManager.GetLanguage(7809) + ZhanDuiMemberPage.instance.BoxNum));

            list.Add(new Action(() =>
            {
                // BoxNum is read again at click time, so a count that has dropped to 0 since the
                // menu opened shows message 4953 instead of sending the request.
                if (ZhanDuiMemberPage.instance.BoxNum > 0)
                {
                    NetworkUpdater.instance.DistributeRewardBox((err) =>
                    {
                        if (err.RetCode == 0)
                        {
                            ZhanDuiMemberPage.instance.RefreshBox();
                            PopMessageUIItem.Show(4929);
                        }

                    }, curUser.Id,1);
                }
                else
                {
                    PopMessageUIItem.Show(4953);//没有可领取的宝箱了
                }
                
            }));
        }
        OtherUIPanel.Show(pos, list);
    }

    private void TipsClick(GameObject go)
    {
        // The tip shown depends on this row's member type.
        ZhanDuiPlayerTips.Show((int)curUser.MemType);
    }
}
