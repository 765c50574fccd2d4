/*
 * Hosts the team popup: two tabs, a search box, and four pages (create, info, invitations,
 * followed list), shown one at a time. A static stack of team IDs records which team each nested
 * view shows; its top is CurCorpID, and zero means the player's own state. Title1Click picks the
 * first tab's page from server data: the team info when an ID is on top, otherwise the pending
 * invitations or the create page. Closing pops one ID and reopens the previous view, and restores
 * the underlying main panel once the stack is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using usercmd;

public class ZhanDuiMainPanel : BaseUIPopPanel
{
    public ZhanDuiCreatePage CreatePage;
    public ZhanDuiMainInfoPage InfoPage;
    public ZhanDuiInvitedPage InvitedPage;
    public ZhanDuiFollowedPage FollowedPage;
    public static ZhanDuiMainPanel instance { get; private set; }

    public UILabel Title1;
    public UILabel Title2;

    public UILabel LookTitle;
    public UIInput SearchInput;

    GameObject SearchTipGO;
    GameObject SearchClose;

    //当前战队消息
    public CorpInfo curCorpInfo;
    /// <summary>
    /// Filled by Title1Click; ZhanDuiInvitedPage reads this list and removes entries from it
    /// directly.
    /// </summary>
    public CorpInviting curCorpInviting;

    /// <summary>
    /// Navigation stack of viewed team IDs. It is static, so it outlives the panel instance and
    /// Show can push an ID before the panel exists.
    /// </summary>
    public static List<ulong> CorpIDList = new List<ulong>();

    /// <summary>
    /// Top of the stack, or 0 when the stack is empty. Setting a positive ID moves it to the top
    /// without leaving duplicates; setting 0 clears the stack and leaves a single 0. Example: [5,
    /// 7], then set 5, gives [7, 5].
    /// </summary>
    public static ulong CurCorpID
    {
        get
        {
            if (CorpIDList.Count > 0)
                return CorpIDList[CorpIDList.Count-1];
            else
                return 0;
        }
        set
        {
            if (value > 0)
            {
                if (CorpIDList.Contains(value))
                {
                    CorpIDList.Remove(value);
                }
            }
            else
            {
                CorpIDList.Clear();
            }
            CorpIDList.Add(value);
        }
    }

    /// <summary>
    /// Overwrites the top entry instead of pushing, so going back never returns to the replaced ID;
    /// pushes when the stack is empty.
    /// </summary>
    public void ReplaceID(ulong id)
    {
        if (CorpIDList.Count > 0)
        {
            CorpIDList[CorpIDList.Count - 1] = id;
        }
        else
        {
            CorpIDList.Add(id);
        }
    }

    /// <summary>
    /// Opening with 0, or with the player's own team while the top is 0, starts a fresh stack.
    /// Example: stack [0], own team 9, Show(9) clears the stack and leaves [9].
    /// </summary>
    public static void Show(ulong corpid)
    {
        if (corpid == 0 || (CurCorpID == 0 && corpid == UINetData.Instance.SelfPlayerDetailInfo.CorpId))
        {
            CorpIDList.Clear();
        }
        CurCorpID = corpid;

        // If the popup is already showing, Open runs again so the new top is loaded in place.
        if (UICenter.instance.CurUIPopPanel != UIPopPanelType.ZhanDuiMainPanel)
            UICenter.instance.OpenPopPanel(UIPopPanelType.ZhanDuiMainPanel);
        else
        {
            instance.Open();
        }
    }

    public override void Awake()
    {
        base.Awake();
        instance = this;

        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            // Button 0 goes back one level; button 1 empties the stack first, so CloseClick closes
            // the popup outright.
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (GameObject go) => { CloseClick(); };
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (GameObject go) => {
                if (CorpIDList != null)
                    CorpIDList.Clear();
                CloseClick(); };

            Title1 = r.ObjectList[2].GetComponent<UILabel>();
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = (GameObject go) => { Title1Click(); };
            Title2 = r.ObjectList[3].GetComponent<UILabel>();
            r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = (GameObject go) => { Title2Click(); };

            // Each page component is added and its object then activated, so the page's Awake has
            // run before Title1Click calls Open or Close on it.
            CreatePage = r.ObjectList[4].AddComponent<ZhanDuiCreatePage>();
            r.ObjectList[4].SetActive(true);

            InvitedPage = r.ObjectList[5].AddComponent<ZhanDuiInvitedPage>();
            r.ObjectList[5].SetActive(true);

            InfoPage = r.ObjectList[6].AddComponent<ZhanDuiMainInfoPage>();
            r.ObjectList[6].SetActive(true);

            FollowedPage = r.ObjectList[7].AddComponent<ZhanDuiFollowedPage>();
            r.ObjectList[7].SetActive(true);

            LookTitle = r.ObjectList[8].GetComponent<UILabel>();
            r.ObjectList[9].AddComponent<MyUIButtonListener>().onClick = (GameObject go) => { CloseClick(); };

            LookTitle.gameObject.SetActive(false);

            SearchInput = r.ObjectList[10].GetComponent<UIInput>();
            // Submitting the search box switches to the followed tab in search mode.
            SearchInput.onSubmit.Add(new EventDelegate(() => {
                Title2Click(true);
            }));

            // defaultText is blanked, and SearchTipGO takes the placeholder's role, toggled in
            // LateUpdate.
            SearchTipGO = r.ObjectList[11];
            SearchInput.defaultText = string.Empty;

            SearchClose = r.ObjectList[12];
            r.ObjectList[12].AddComponent<MyUIButtonListener>().onClick = (GameObject go) => {
                ClearSearch();
            };
        }
    }

    public override void Open()
    {
        base.Open();

        // Both tabs appear only when the player's own team is the one shown, which includes both
        // IDs being 0.
        Title1.gameObject.SetActive(UINetData.Instance.SelfPlayerDetailInfo.CorpId == CurCorpID);
        Title2.gameObject.SetActive(UINetData.Instance.SelfPlayerDetailInfo.CorpId == CurCorpID);
        Title1Click();
        // Hides the underlying main panel; CloseClick shows it again when the last stack entry is
        // popped.
        UICenter.instance.PanelDic[UICenter.instance.CurUIPanel].gameObject.SetActive(false);
    }

    void LateUpdate()
    {
        // SetActive is called only when a state differs. The tip shows while the box is unfocused
        // and empty, and the clear button shows exactly when the tip is hidden.
        if (UINetData.Instance.SelfPlayerDetailInfo.CorpId == CurCorpID)
        {
            if (SearchTipGO.activeInHierarchy == (SearchInput.isSelected || SearchInput.value.Length > 0))
            {
                SearchTipGO.SetActive(!(SearchInput.isSelected || SearchInput.value.Length > 0));
            }
            if (SearchClose.activeInHierarchy == SearchTipGO.activeInHierarchy)
                SearchClose.SetActive(!SearchTipGO.activeInHierarchy);
        }
    }

    public void Title1Click()
    {
        // NGUI's [u] markup underlines the selected tab.
        Title1.text = "[u]" + LanguageManager.GetLanguage(4472);
        Title2.text = LanguageManager.GetLanguage(4473);
        CreatePage.Close();
        InfoPage.Close();
        InvitedPage.Close();
        FollowedPage.Close();
        ClearSearch();

        // Both fetches are asynchronous, and all pages stay closed until a callback arrives; they
        // also stay closed when the result is null.
        if (CurCorpID > 0)
        {
            NetworkUpdater.instance.GetCorpInfo((info, err) =>
            {
                if (info != null)
                {
                    curCorpInfo = info;
                    //先判断当前战队是否是你所在战队
                    if (info.CorpId == UINetData.Instance.SelfPlayerDetailInfo.CorpId)
                    {
                        //同步当前玩家的战队信息
                        UINetData.Instance.SelfCorpInfo = info;
                        switch (info.Status)
                        {
                            case 0:
                            case 1:
                                //没有战队、待批准战队 都进入战队创建页面
                                CreatePage.Open();
                                break;
                            case 2:
                                //是批准战队 则进入战队信息页面
                                InfoPage.Open(curCorpInfo);
                                break;
                            case 3:
                                //是被禁止的战队
                                break;
                        }
                    }
                    else
                    {
                        // Another team's info always opens the info page, whatever its status.
                        InfoPage.Open(curCorpInfo);
                    }      
                }
            }, CurCorpID);

        }
        else
        {
            NetworkUpdater.instance.GetCorpInviting((invit, err) =>
            {
                if (invit != null)
                {
                    curCorpInviting = invit;
                    // The invited page reads index 0, so it is opened only when at least one entry
                    // exists.
                    if (curCorpInviting.Inviting.Count > 0)
                    {
                        InvitedPage.Open();
                    }
                    else
                    {
                        CreatePage.Open();
                    }
                }
            });
        }
    }

    public void Title2Click(bool issearch = false)
    {
        // A plain tab click opens the followed list and clears the query. A search trims the text
        // first and, if nothing remains, returns without touching the tabs or pages.
        if (!issearch)
        {
            FollowedPage.Open();
            ClearSearch();
        }
        else
        {
            SearchInput.value = UICenter.Trim(SearchInput.value);
            if (SearchInput.value.Length > 0)
            {
                FollowedPage.OnSearchInputOver(SearchInput.value);
            }
            else
                return;
        }
        // FollowedPage stays open here because it is this tab's page.
        Title1.text = LanguageManager.GetLanguage(4472);
        Title2.text = "[u]" + LanguageManager.GetLanguage(4473);
        CreatePage.Close();
        InfoPage.Close();
        InvitedPage.Close();
    }

    void ClearSearch()
    {
        SearchInput.value = string.Empty;
        SearchInput.isSelected = false;
    }

    public override void Close()
    {
        base.Close();
        // Closing the popup by any path forgets the whole navigation stack.
        CorpIDList.Clear();
    }

    /// <summary>
    /// Drops the cached data and pops the current ID. It then reopens on the previous team or, when
    /// nothing is left, restores the main panel and closes all popups. Example: [3, 8] pops to [3]
    /// and shows team 3.
    /// </summary>
    public void CloseClick()
    {
        curCorpInfo = null;
        curCorpInviting = null;
        if (CorpIDList.Count > 0)
        {
            CorpIDList.RemoveAt(CorpIDList.Count - 1);
        }

        if (CorpIDList.Count > 0)
        {
            Open();
        }
        else
        {
            UICenter.instance.PanelDic[UICenter.instance.CurUIPanel].gameObject.SetActive(true);
            UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        }
    }
}
