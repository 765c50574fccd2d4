/*
 * Fills one row of a relation list from one of four record types: relation user, black user, fan
 * user or ban record. Each Set method activates the row; on a null record it only clears ID and
 * hides Content, otherwise it passes the record's fields to RefreshData for the shared name, sex,
 * state, remark, level and signature widgets, then toggles the widgets that belong to that list.
 * ID is the shared state read later by the row click, the jiechuBtn unban request, the game button
 * and the chat button. Awake must run before any Set method, because it caches every widget by
 * fixed ObjectList index.
 */
using System;
using UnityEngine;
using usercmd;

public class RelationItem : BaseUIItem
{
    private PlayerNameItem mNameItem;
    private UIWidget mUIWidget;
    private UITexture iconSp;
    private UISprite sexSp;
    private UILabel nameLabel;
    private UISprite stateSp;
    private GameObject newGO;
    private GameObject huguanStateGO;
    private UILabel remarkNameLabel;
    private LevelItem level;
    private UILabel qianmingLabel;
    private UILabel gameDynamicLabel;
    private UILabel gameStateLabel;
    private GameObject gameBtn;
    private GameObject FansNumberGO;
    private UILabel guanzhuLabel;
    private UILabel fensiLabel;
    private GameObject juLiGO;
    private UILabel juliLabel;
    private GameObject jiechuBtn;
    private MyUIButtonListener chatBtn;
    private GameObject Content;
    /// <summary>
    /// Zero means no record is bound; the row click checks for it before opening the home page.
    /// </summary>
    private ulong ID = 0L;

    public override void Awake()
    {
        base.Awake();
        UIReference component = base.GetComponent<UIReference>();
        // Without a UIReference every widget field stays null, and each Set method would then fail
        // on Content.
        if (component != null)
        {
            // AddMissingComponent reuses a PlayerNameItem already present; mUIWidget is its first
            // child, whose anchors RefreshData updates after the name changes.
            this.mNameItem = component.ObjectList[0].AddMissingComponent<PlayerNameItem>();
            this.mUIWidget = this.mNameItem.transform.GetChild(0).GetComponent<UIWidget>();
            this.sexSp = component.ObjectList[1].GetComponent<UISprite>();
            this.nameLabel = component.ObjectList[2].GetComponent<UILabel>();
            this.stateSp = component.ObjectList[3].GetComponent<UISprite>();
            this.newGO = component.ObjectList[4];
            this.huguanStateGO = component.ObjectList[5];
            this.remarkNameLabel = component.ObjectList[6].GetComponent<UILabel>();
            // level, chatBtn and the click listeners are added with AddComponent, so each Awake
            // call adds new components rather than reusing them.
            this.level = component.ObjectList[7].AddComponent<LevelItem>();
            this.qianmingLabel = component.ObjectList[8].GetComponent<UILabel>();
            this.gameDynamicLabel = component.ObjectList[9].GetComponent<UILabel>();
            this.gameStateLabel = component.ObjectList[10].GetComponent<UILabel>();
            this.gameBtn = component.ObjectList[11];
            this.FansNumberGO = component.ObjectList[12];
            this.juLiGO = component.ObjectList[13];
            this.guanzhuLabel = component.ObjectList[14].GetComponent<UILabel>();
            this.fensiLabel = component.ObjectList[15].GetComponent<UILabel>();
            this.juliLabel = component.ObjectList[16].GetComponent<UILabel>();
            this.jiechuBtn = component.ObjectList[17];
            // 0x12 and 0x13 are 18 and 19, continuing the index sequence after jiechuBtn at 17.
            this.Content = component.ObjectList[0x12];
            this.chatBtn = component.ObjectList[0x13].AddComponent<MyUIButtonListener>();
            base.gameObject.AddComponent<MyUIButtonListener>().onClick = delegate (GameObject go) {
                if (this.ID != 0L)
                {
                    // The chosen player goes through the static PersonalHomePage.m_playerID, so it
                    // must be set before the popup is opened.
                    PersonalHomePage.m_playerID = this.ID;
                    UICenter.instance.OpenPopPanel(UIPopPanelType.lt_zhuyebt);
                }
            };
            this.jiechuBtn.AddComponent<MyUIButtonListener>().onClick = delegate (GameObject go) {
                // The unban request is sent for the ID bound when the button is pressed; the reply
                // callback compares cached entries against this.ID.
                NetworkUpdater.instance.DelBanList(delegate (RetErrorMsg err) {
                    // Only a RetCode of 0 shows the success message, drops matching entries from
                    // the cached BansList and redraws; any other code changes nothing on screen.
                    if (err.RetCode == 0)
                    {
                        PopMessageUIItem.Show(LanguageManager.GetLanguage(0xf2), PopMessageUIItem.PopType.Success, false);
                        if ((UINetData.Instance.BansList != null) && (UINetData.Instance.BansList.Data.Count > 0))
                        {
                            for (int i = 0; i < UINetData.Instance.BansList.Data.Count; i++)
                            {
                                RetBanInfoList.BanInfoMsg msg = UINetData.Instance.BansList.Data[i];
                                if ((msg != null) && (msg.ToId == this.ID))
                                {
                                    UINetData.Instance.BansList.Data.RemoveAt(i);
                                }
                            }
                            // The redraw runs only when the cached ban list existed and was
                            // non-empty before removal.
                            RelationPanel.Instance.DrawBansList(true);
                        }
                    }
                }, this.ID);
            };
            this.gameBtn.AddComponent<MyUIButtonListener>().onClick = delegate (GameObject go) {
                if (RelationPanel.Instance != null)
                {
                    // The panel receives both the row's ID and the game button's world position.
                    RelationPanel.Instance.SetSelectBtn(this.ID, this.gameBtn.transform.position);
                }
            };
        }
    }

    public void SetBansList(RetBanInfoList.BanInfoMsg user)
    {
        // The row is activated even for a null record, so an empty slot stays visible with only
        // Content hidden.
        base.gameObject.SetActive(true);
        if (user == null)
        {
            this.ID = 0L;
            this.Content.SetActive(false);
        }
        else
        {
            this.Content.SetActive(true);
            // Ban records carry no new flag, relation type, level, score or signature, so zeros
            // and an empty string are passed; with these, newGO and huguanStateGO end up hidden.
            this.RefreshData(user.VipCard, user.VipLevel, user.ToId, user.PassIcon, user.Icon, UICenter.Trim(user.Account, true), user.Sex, user.State, 0, 0, 0, 0, string.Empty);
            this.level.gameObject.SetActive(false);
            this.gameDynamicLabel.gameObject.SetActive(true);
            // user.Time is formatted by QQMath.FormatUnixTime and inserted into language entry
            // 4696.
            this.gameDynamicLabel.text = LanguageManager.GetLanguage(4696, QQMath.FormatUnixTime(user.Time.ToString()));
            this.gameStateLabel.gameObject.SetActive(false);
            this.gameBtn.SetActive(false);
            this.FansNumberGO.SetActive(false);
            this.juLiGO.SetActive(false);
            // The ban list is the only view that shows jiechuBtn.
            this.jiechuBtn.SetActive(true);
            this.chatBtn.gameObject.SetActive(false);
        }
    }

    public void SetBG(int index)
    {
        // Even indices get "xjm_1" and odd ones "xjm_2", e.g. 0 and 2 give "xjm_1", 3 gives
        // "xjm_2"; a negative odd index gives -1 from %, so it also takes "xjm_2".
        string str = ((index % 2) == 0) ? "xjm_1" : "xjm_2";
        base.GetComponent<UISprite>().spriteName = str;
    }

    public void SetBlackList(RetBlackList.BlackUser user)
    {
        base.gameObject.SetActive(true);
        if (user == null)
        {
            this.ID = 0L;
            this.Content.SetActive(false);
        }
        else
        {
            this.Content.SetActive(true);
            // A null or empty signature is replaced by language entry 0xbd (189).
            string sign = string.IsNullOrEmpty(user.Sign) ? LanguageManager.GetLanguage(0xbd) : user.Sign;
            string account = UICenter.Trim(user.Account, true);
            // While the panel's search box holds text, the account name is passed through
            // SearchWordLight with that text before display.
            if ((RelationPanel.Instance != null) && !string.IsNullOrEmpty(RelationPanel.Instance.SearchInput.value))
            {
                account = ResNameTool.SearchWordLight(RelationPanel.Instance.SearchInput.value, account);
            }
            // Level and score go in as 0 because this view hides the level widget right after.
            this.RefreshData(user.VipCard, user.VipLevel, user.Id, user.PassIcon, user.Icon, account, user.Sex, user.State, user.IsNew, user.RelType, 0, 0, sign);
            this.level.gameObject.SetActive(false);
            this.gameDynamicLabel.gameObject.SetActive(true);
            // This call uses the string key "185" with BeEatNum as its single argument.
            this.gameDynamicLabel.text = LanguageManager.GetLanguage("185", new object[] { user.BeEatNum.ToString() });
            this.gameStateLabel.gameObject.SetActive(true);
            this.gameBtn.SetActive(false);
            this.FansNumberGO.SetActive(false);
            this.juLiGO.SetActive(false);
            this.jiechuBtn.SetActive(false);
            this.chatBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the widgets common to every view; callers then show or hide the view-specific ones. It
    /// always disables stateSp, and only SetInfo enables it again afterwards, so the state sprite
    /// appears in that view alone.
    /// </summary>
    private void RefreshData(uint viptype, uint viplevel, ulong id, string passIcon, uint icon, string account, uint sex, uint state, uint isNew, uint relType, uint Dwlevel, uint scores, string sign)
    {
        // ID must be assigned first because GetRemark below looks up the remark by this.ID.
        this.ID = id;
        this.mNameItem.SetInfo(viptype, viplevel, account, icon, passIcon);
        this.sexSp.spriteName = ResNameTool.GetSex((int) sex);
        this.stateSp.enabled = false;
        this.stateSp.spriteName = ResNameTool.GetState(state);
        // newGO shows only when isNew is exactly 1, and huguanStateGO only when relType is exactly
        // 4.
        this.newGO.SetActive(isNew == 1);
        this.huguanStateGO.SetActive(relType == 4);
        // Anchors are recomputed after the name item has been refilled.
        this.mUIWidget.UpdateAnchors();
        this.remarkNameLabel.text = UINetData.Instance.GetRemark(this.ID, true);
        this.level.SetInfo(Dwlevel, scores);
        this.gameStateLabel.text = ResNameTool.GetGameStateStr(state);
        this.qianmingLabel.text = sign;
    }

    public void SetFans(RetFansList.FanUser user)
    {
        base.gameObject.SetActive(true);
        if (user == null)
        {
            this.ID = 0L;
            this.Content.SetActive(false);
        }
        else
        {
            this.Content.SetActive(true);
            string sign = string.IsNullOrEmpty(user.Sign) ? LanguageManager.GetLanguage(0xbd) : user.Sign;
            this.RefreshData(user.VipCard, user.VipLevel, user.Id, user.PassIcon, user.Icon, UICenter.Trim(user.Account, true), user.Sex, user.State, user.IsNew, user.RelType, user.Level, user.Scores, sign);
            this.level.gameObject.SetActive(true);
            this.gameDynamicLabel.gameObject.SetActive(false);
            this.gameStateLabel.gameObject.SetActive(false);
            this.gameBtn.SetActive(false);
            this.FansNumberGO.SetActive(true);
            // Follow and fan counts are cast to int and formatted by GetNumberOver10k.
            this.guanzhuLabel.text = LogicInterface.Instance.GetNumberOver10k((int) user.Follows);
            this.fensiLabel.text = LogicInterface.Instance.GetNumberOver10k((int) user.Fans);
            // Distance shows only when both of the player's own coordinates are nonzero; a zero in
            // either hides juLiGO and clears its label.
            if ((NetworkUpdater.instance.MyLatitude != 0.0) && (NetworkUpdater.instance.MyLongitude != 0.0))
            {
                this.juLiGO.SetActive(true);
                // GetDestance gets the fan's coordinates first and the player's second; its result
                // is truncated to int before GetDistance formats it.
                this.juliLabel.text = QQMath.GetDistance((int) QQMath.GetDestance(user.MyLati, user.MyLongi, NetworkUpdater.instance.MyLatitude, NetworkUpdater.instance.MyLongitude));
            }
            else
            {
                this.juLiGO.SetActive(false);
                this.juliLabel.text = string.Empty;
            }
            this.jiechuBtn.SetActive(false);
            // The chat button shows for RelType 3 or above at x = 330; the click handles only 3
            // and 4, so a higher RelType shows a button whose click does nothing.
            if (user.RelType >= 3)
            {
                this.chatBtn.gameObject.SetActive(true);
                this.chatBtn.transform.localPosition = new Vector3(330f, 1.5f, 0f);
                // The handler captures this user record and is replaced on every SetFans call, so
                // a click uses the record bound last.
                this.chatBtn.onClick = delegate (GameObject go) {
                    switch (user.RelType)
                    {
                        case 3:
                            // RelType 3 requests chat power with code 4 and opens a Fans chat;
                            // RelType 4 below uses code 0 and a Private chat.
                            Singleton<chatspace.ChatModule>.Instance.ToReqChatPower(4, this.ID, delegate (bool succ) {
                                if (succ)
                                {
                                    Singleton<chatspace.ChatData>.Instance.SetCurContact(chatspace.ChatType.Fans, string.Empty, this.ID, delegate {
                                        // Once the contact is set, GameCenterPanel switches to
                                        // table 1.
                                        GameCenterPanel.Instance.SetCurTable(1);
                                    });
                                }
                            });
                            break;

                        case 4:
                            Singleton<chatspace.ChatModule>.Instance.ToReqChatPower(0, this.ID, delegate (bool succ) {
                                if (succ)
                                {
                                    Singleton<chatspace.ChatData>.Instance.SetCurContact(chatspace.ChatType.Private, string.Empty, this.ID, delegate {
                                        GameCenterPanel.Instance.SetCurTable(1);
                                    });
                                }
                            });
                            break;
                    }
                };
            }
            else
            {
                this.chatBtn.gameObject.SetActive(false);
            }
        }
    }

    public void SetInfo(RelationUser user)
    {
        base.gameObject.SetActive(true);
        if (user == null)
        {
            this.ID = 0L;
            this.Content.SetActive(false);
        }
        else
        {
            this.Content.SetActive(true);
            string sign = string.IsNullOrEmpty(user.Sign) ? LanguageManager.GetLanguage(0xbd) : user.Sign;
            string account = UICenter.Trim(user.Account, true);
            if ((RelationPanel.Instance != null) && !string.IsNullOrEmpty(RelationPanel.Instance.SearchInput.value))
            {
                account = ResNameTool.SearchWordLight(RelationPanel.Instance.SearchInput.value, account);
            }
            this.RefreshData(user.VipCard, user.VipLevel, user.Id, user.PassIcon, user.Icon, account, user.Sex, user.State, user.IsNew, user.RelType, user.Level, user.Scores, sign);
            // This view alone turns the state sprite back on after RefreshData disabled it.
            this.stateSp.enabled = true;
            this.level.gameObject.SetActive(true);
            this.gameDynamicLabel.gameObject.SetActive(true);
            this.gameDynamicLabel.text = ResNameTool.GetSign(user.Msg);
            this.gameStateLabel.gameObject.SetActive(true);
            this.gameBtn.SetActive(true);
            this.FansNumberGO.SetActive(false);
            this.juLiGO.SetActive(false);
            this.jiechuBtn.SetActive(false);
            // Here the click always asks for private chat with power code 0, whatever the relation
            // type.
            this.chatBtn.onClick = delegate (GameObject go) {
                Singleton<chatspace.ChatModule>.Instance.ToReqChatPower(0, this.ID, delegate (bool succ) {
                    if (succ)
                    {
                        Singleton<chatspace.ChatData>.Instance.SetCurContact(chatspace.ChatType.Private, string.Empty, this.ID, delegate {
                            GameCenterPanel.Instance.SetCurTable(1);
                        });
                    }
                });
            };
            // The button is shown only for RelType 4 and sits at x = 420, further right than the
            // fans view's 330.
            if (user.RelType == 4)
            {
                this.chatBtn.gameObject.SetActive(true);
                this.chatBtn.transform.localPosition = new Vector3(420f, 1.5f, 0f);
            }
            else
            {
                this.chatBtn.gameObject.SetActive(false);
            }
        }
    }
}
