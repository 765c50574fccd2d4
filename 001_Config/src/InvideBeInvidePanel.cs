/*
 * Three Unity UI panels handle team and corp invitations. BeInvidePanel lists the members of a
 * group the local player has joined, tracks the leader and the player's own row, and can send a
 * reply for the leader or open the inviting flow. InvidedPanel is the host's view: it shows the
 * player as leader at once, remembers the chosen mode per player in PlayerPrefs, and switches
 * modes by dissolving one group and creating the other through chained server callbacks. Both list
 * panels send a list request in Open; their public RefreshPanel overloads then rebuild a pool of
 * InvidedItem rows, cloning a template row as needed. InvideBoxPanel is a lazily created popup
 * with one invitation item per category; it destroys itself 60 seconds after the last invitation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which branch Open takes depends on the static curInvideType, which must be set before the panel
/// opens; OnClose sets it back to Team.
/// </summary>
public class BeInvidePanel : BaseUIPopPanel
{
    /// <summary>
    /// Template row from ObjectList[3]. It is also ItemList[0], so the pool is never empty and
    /// RefreshPanel can always read the row above when it clones.
    /// </summary>
    public InvidedItem Item;
    public UILabel Title;
    public List<InvidedItem> ItemList = new List<InvidedItem>();
    /// <summary>
    /// Only read here by QRCodeClick, which does nothing while this is null; Close clears it.
    /// </summary>
    public static usercmd.RetTeamInviteList curTeamInfo;
    /// <summary>
    /// Only read by OnClose for its newbie flag; a null value sends false.
    /// </summary>
    public static usercmd.RetTeamInvite curinvide = null;
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened panel.
    /// </summary>
    public static BeInvidePanel instance { get; private set; }

    UISprite TeamTap;
    UISprite CorpTap;
    public UILabel CorpTapLable;
    UITexture CorpIcon;
    UITexture CorpIconBox;
    GameObject QRCodeGO;
    GameObject InvideGO;
    Transform CloseTF;
    public static InvideType curInvideType;

    /// <summary>
    /// The local player's row, found by RefreshPanel when a member Id equals LocalDataManager.ID.
    /// ToInvide reads its IsNewbie flag, and Close clears it.
    /// </summary>
    usercmd.RetTeamInviteList.MemberData SelfData;

    public override void Awake()
    {
        base.Awake();
        instance = this;
        this.curPanel = UIPopPanelType.BeInvidePanel;
        // Everything below depends on the prefab's ObjectList order (indices 0 to 11). Reordering
        // the prefab rebinds buttons to the wrong objects or throws an index exception.
        UIReference reference = GetComponent<UIReference>();
        Item = reference.ObjectList[3].AddComponent<InvidedItem>();
        // Switching the template on and then off makes Unity run the new InvidedItem's Awake even
        // if the object started inactive. Rows stay hidden until RefreshPanel shows them.
        Item.gameObject.SetActive(true);
        Item.gameObject.SetActive(false);
        ItemList.Add(Item);
        // Static, so every BeInvideButton sends its clicks to the latest panel instance.
        BeInvideButton.SelfPanel = this;

        reference.ObjectList[0].AddComponent<BeInvideButton>().Button = BeInvideButton.ButtonType.Close;
        CloseTF = reference.ObjectList[0].transform;
        Title = reference.ObjectList[2].GetComponent<UILabel>();
        Title.text = string.Empty;
        // The optional Back2 child gets a BoxCollider if it has none. When it has a UISprite, the
        // collider is kept sized to that sprite.
        if (transform.FindChild("Back2") != null)
        {
            Transform BackTran = transform.FindChild("Back2");
            if (BackTran.GetComponent<BoxCollider>() == null)
            {
                BackTran.gameObject.AddComponent<BoxCollider>();
            }
            if (BackTran.GetComponent<UISprite>() != null)
            {
                BackTran.GetComponent<UISprite>().autoResizeBoxCollider = true;
                BackTran.GetComponent<UISprite>().ResizeCollider();
            }
        }
        // The Start button is optional in the prefab and is only wired when the child exists.
        if (transform.FindChild("Buttom/Start") != null)
        {
            transform.FindChild("Buttom/Start").gameObject.AddComponent<BeInvideButton>().Button = BeInvideButton.ButtonType.Start; ;
        }
        reference.ObjectList[4].AddComponent<BeInvideButton>().Button = BeInvideButton.ButtonType.Close;
        reference.ObjectList[5].AddComponent<BeInvideButton>().Button = BeInvideButton.ButtonType.Invide;
        InvideGO = reference.ObjectList[5];

        // The QR button uses a listener rather than a BeInvideButton, so its clicks go straight to
        // QRCodeClick.
        reference.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = QRCodeClick;
        QRCodeGO = reference.ObjectList[6];

        CorpIcon = reference.ObjectList[7].GetComponent<UITexture>();
        CorpIconBox = reference.ObjectList[8].GetComponent<UITexture>();

        TeamTap = reference.ObjectList[9].GetComponent<UISprite>();
        CorpTap = reference.ObjectList[10].GetComponent<UISprite>();
        CorpTapLable = reference.ObjectList[11].GetComponent<UILabel>();
    }

    public override void Open()
    {
        base.Open();
        // The chat popup is allowed to open while this panel is shown; Close closes it again.
        ChatPopUIPanel.CanOpenChatPanel = true;
        InitTap();
        InvidedItem.curInvideType = curInvideType;
        // The tabs only appear when SelfCorpInfo exists and its Status equals 2. Otherwise both
        // tabs are hidden, the panel moves up 44 units, and the separate close button at
        // ObjectList[0] is shown instead.
        if (UINetData.Instance.SelfCorpInfo == null || UINetData.Instance.SelfCorpInfo.Status != 2)
        {
            TeamTap.gameObject.SetActive(false);
            CorpTap.gameObject.SetActive(false);
            this.transform.localPosition = Vector3.up * 44;
            CloseTF.gameObject.SetActive(true);
        }
        else {
            TeamTap.gameObject.SetActive(true);
            CorpTap.gameObject.SetActive(true);
            this.transform.localPosition = Vector3.zero;
            CloseTF.gameObject.SetActive(false);
        }
        switch (curInvideType)
        {
            case InvideType.Team://组队信息
                {
                    Title.text = string.Empty;
                    // Clears the title and hides every row with an empty list, so members from an
                    // earlier open are not shown while ReqTeamInviteList waits for a reply.
                    RefreshPanel(new List<usercmd.RetTeamInviteList.MemberData>());
                    NetworkUpdater.instance.ReqTeamInviteList();

                    CorpIcon.gameObject.SetActive(false);
                    QRCodeGO.SetActive(true);
                    InvideGO.SetActive(true);
                }
                break;
            case InvideType.Corp://战队
                {
                    // Assumes SelfCorpInfo is set whenever the mode is Corp; the name, logo and
                    // level are all read from it.
                    Title.text = UINetData.Instance.SelfCorpInfo.Name;
                    CorpIcon.gameObject.SetActive(true);
                    // The logo downloads asynchronously, and the callback sets the texture
                    // whenever it arrives. The frame texture is picked synchronously by appending
                    // the corp level to a resource name.
                    DXLoad.instance.DownLoadZhanDuiIcon(UINetData.Instance.SelfCorpInfo.ClassicLogo, UINetData.Instance.SelfCorpInfo.Logo, (Texture2D tex) =>
                        {
                            CorpIcon.mainTexture = tex;
                        }, null);
                    CorpIconBox.mainTexture = ResManager.GetResouse<Texture2D>("zdbox_" + UINetData.Instance.SelfCorpInfo.Level);
                    NetworkUpdater.instance.ReqBattleMemList();

                    QRCodeGO.SetActive(false);
                    InvideGO.SetActive(false);
                }
                break;
        }
        // This runs after InitTap and overrides CorpTap's sprite. When the config check fails, the
        // corp tab gets a fixed sprite and a white label whatever the selection. Otherwise it
        // shows the selected or unselected sprite with a green label.
        if (!Config.ConfigObj.GameConfig.Check("ZhanDuiBattleOpen", 1))
        {
            CorpTap.spriteName = "zd_kaishi";
            CorpTapLable.color = GameData.White;
        }
        else
        {
            CorpTap.spriteName = curInvideType == InvideType.Corp ? "bg_shenglvan" : "bg_baido";
            CorpTapLable.color = GameData.Green;
        }
    }
    void InitTap()
    {
        // The tab that matches curInvideType gets the selected sprite and the other tab gets the
        // plain one.
        TeamTap.spriteName = curInvideType == InvideType.Team ? "bg_shenglvan" : "bg_baido";
        CorpTap.spriteName = curInvideType == InvideType.Corp ? "bg_shenglvan" : "bg_baido";
    }

    /// <summary>
    /// Hides every pooled row, then shows one row per member in list order. The pool only grows:
    /// with 3 rows pooled and a 5-member list, two clones are added, and a later 2-member list
    /// leaves rows 2 to 4 hidden.
    /// </summary>
    public void RefreshPanel(List<usercmd.RetTeamInviteList.MemberData> list)
    {
        foreach (var item in ItemList)
        {
            item.SelfGO.SetActive(false);
        }
        int i = 0;
        foreach (var item in list)
        {
            if (i >= ItemList.Count)
            {
                // Reached only when i is at least 1, because ItemList always holds the template.
                // Each clone is placed 60 units below the previous row: if row 0 is at y 0, row 3
                // lands at y -180.
                GameObject go = Instantiate(Item.SelfGO) as GameObject;
                var invidedItem = go.GetComponent<InvidedItem>();
                invidedItem.SelfTF.parent = Item.SelfTF.parent;
                invidedItem.SelfTF.localPosition = ItemList[i - 1].transform.localPosition + Vector3.up * -60;
                invidedItem.SelfTF.localScale = Vector3.one;
                ItemList.Add(invidedItem);
            }
            ItemList[i].SelfGO.SetActive(true);
            ItemList[i].SetInfo(i, item);

            // The leader row sets laederID, leaderName and the title with a count out of 5; for
            // example, 3 members give "(3/5)". If no member is flagged as leader, all three keep
            // their earlier values.
            if (item.IsLeader)
            {
                laederID = item.Id;
                leaderName = item.Account;
                Title.text = LanguageManager.GetLanguage("713", item.Account) + string.Format("({0}/{1})", list.Count, 5);
            }
            // Only overwritten on a match, so if the player is missing from the list the older
            // SelfData stays until Close.
            if (item.Id == LocalDataManager.ID)
            {
                SelfData = item;
            }
            i++;
        }
    }
    /// <summary>
    /// Corp overload: fills rows the same way but tracks no leader or self row. The title is always
    /// the corp name with the count out of 5, so SelfCorpInfo must be set.
    /// </summary>
    public void RefreshPanel(List<usercmd.UserData> list)
    {
        foreach (var item in ItemList)
        {
            item.SelfGO.SetActive(false);
        }
        int i = 0;
        foreach (var item in list)
        {
            if (i >= ItemList.Count)
            {
                GameObject go = Instantiate(Item.SelfGO) as GameObject;
                var invidedItem = go.GetComponent<InvidedItem>();
                invidedItem.SelfTF.parent = Item.SelfTF.parent;
                invidedItem.SelfTF.localPosition = ItemList[i - 1].transform.localPosition + Vector3.up * -60;
                invidedItem.SelfTF.localScale = Vector3.one;
                ItemList.Add(invidedItem);
            }
            ItemList[i].SelfGO.SetActive(true);
            ItemList[i].SetInfo(i, item);

            i++;
        }
        Title.text = UINetData.Instance.SelfCorpInfo.Name + string.Format("({0}/{1})", list.Count, 5);
    }

    public void ToClose()
    {
        // Asks for confirmation first; OnClose only runs if the message box calls it back.
        MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("718"), OnClose);
    }

    public void OnClose()
    {
        // Closes the pop panel before sending the reply, so the reply is sent even though the
        // panel is already gone.
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        switch (curInvideType)
        {
            case InvideType.Team://拒绝组队
                // The reply is addressed to laederID, the leader recorded by the last team
                // RefreshPanel, and is 0 if no leader row has been seen.
                NetworkUpdater.instance.ReqDoInvite(laederID, curinvide != null ? curinvide.IsNewbie : false, null, 2u, 0u, string.Empty);
                break;
            case InvideType.Corp://拒绝战队
                NetworkUpdater.instance.ReqDoBattleInvite(laederID, 2u, null);
                break;
        }
        // Resets the mode, so the next Open without an explicit type takes the Team branch.
        curInvideType = InvideType.Team;
    }
    //id
    public ulong laederID = 0;
    public string leaderName = string.Empty;
    public override void Close()
    {
        base.Close();
        // Clears the per-session state, so a later Open cannot act on the previous group's self
        // row or team info.
        SelfData = null;
        curTeamInfo = null;
        ChatPopUIPanel.CloesUI();
    }

    /// <summary>
    /// Checks run in order: newbie, connection, server open time, re-login flag. Any failure shows
    /// a message and stops, and only when all pass is InvidingPanel opened.
    /// </summary>
    public void ToInvide()
    {
        if (SelfData != null && SelfData.IsNewbie) // 自己是新手 
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1950"), PopMessageUIItem.PopType.Success);
            return;
        }
        // When the team connection is not logged in, this starts connecting and returns; the
        // player has to press again once it is connected.
        if (!NetManager.instanceTeam.isConnectedLoginOK)
        {
            NetworkUpdater.instance.ConnectTeamSever();
            PopMessageUIItem.Show(LanguageManager.GetLanguage("721"), PopMessageUIItem.PopType.Success);
            return;
        }
        // The remaining checks run inside the callback, so they see the server state after
        // CheckTeamSeverOpenTime has done its work.
        NetworkUpdater.instance.CheckTeamSeverOpenTime(true, () =>
            {
                if (!NetworkUpdater.isTeamSeverOpen)
                {
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("749", QQMath.GetDefualtTime(NetworkUpdater.GetSeverOpenTime())), PopMessageUIItem.PopType.Success);
                }
                else { 
                if (NetworkUpdater.IFNeedReLoginTeamRoom)
                {
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("720"), PopMessageUIItem.PopType.Success);
                    return;
                }
                // Opens the inviting panel with isInvided false, which is the opposite of what
                // InvidedPanel.ToInvide passes.
                InvidingPanel.isInvided = false;
                InvidingPanel.Show();
                }
            });
    }
    public void QRCodeClick(GameObject go)
    {
        if (curTeamInfo != null)
        {
            // The QR popup is filled with the leader's id and account from the last team list, not
            // the local player's.
            QRCodePopPanel.Show(QRCodePopPanel.QRGetType.Team, laederID, leaderName, string.Empty, curTeamInfo.QrCode);
        }
    }
}


/// <summary>
/// The popup exists only while invitations are pending. Its Close destroys the GameObject, and
/// Unity's overloaded null check then reports _instance as null, so the next access builds a new
/// one.
/// </summary>
public class InvideBoxPanel : BasePanel
{
     private static InvideBoxPanel _instance = null;
     public static InvideBoxPanel instance
     {
         get
         {
             if (_instance == null)
             {
                 // The first access loads the prefab, parents it under the UI root at unit scale,
                 // and runs the language filter over its labels.
                 GameObject go = ResManager.GetGameObj("InvideBoxPanel");
                 _instance = go.AddComponent<InvideBoxPanel>();
                 go.transform.parent = UICenter.instance.Root;
                 go.transform.localPosition = Vector3.zero;
                 go.transform.localScale = Vector3.one;
                 LanguageManager.FilterUILable(go.transform);
             }
             return _instance;
         }
     }
     /// <summary>
     /// One slot per invitation category. A newer invitation in the same category closes the older
     /// item, so each category shows at most one.
     /// </summary>
     IniviteItem TeamInviteItem;
     IniviteItem NewbieInviteItem;
     IniviteItem NearbyInviteItem;
     IniviteItem YaoyaoInviteItem;
     IniviteItem RoomInviteItem;
     IniviteItem CorpBattleInviteItem;
    
      public override void Awake()
      {
          base.Awake();
          UIReference reference = GetComponent<UIReference>();        
      }
      /// <summary>
      /// Every call restarts the 60 second timer, even when InvType matches no case. Codes 0, 1 and
      /// 6 share the team slot, 3 and 4 share the nearby slot, 2 uses the newbie slot and 5 the
      /// yaoyao slot; any other code only resets the timer.
      /// </summary>
      public void Open(usercmd.RetTeamInvite invide)
      {
          Open();
          switch (invide.InvType)
          {
              case 0://组队邀请
              case 1://返回响应
              case 6://经典服响应
                  ProcessItem(ref TeamInviteItem, invide);
                  break;
              case 2://新手邀请
                  ProcessItem(ref NewbieInviteItem, invide);
                  break;
              case 3://附近的人邀请
              case 4://附近的人响应
                  ProcessItem(ref NearbyInviteItem, invide);
                  break;
              case 5://摇一摇响应
                  ProcessItem(ref YaoyaoInviteItem, invide);
                  break;
              default:
                  break;
          }
      }
      public void Open(usercmd.RetRoomInvite invide)
      {
          Open();
          ProcessItem(ref RoomInviteItem, invide);
      }
      public void Open(usercmd.RetBattleInvite invide)
      {
          Open();
          ProcessItem(ref CorpBattleInviteItem, invide);
      }
     /// <summary>
     /// The slot is passed by ref, so replacing the item also updates the field that ProcessItem
     /// was called with.
     /// </summary>
     void ProcessItem(ref IniviteItem Item,usercmd.RetTeamInvite invide)
     {
         if (Item != null)
         {
             Item.Close();
         }
         Item = AddItem();
         Item.SetInfo(invide);
     }
     /// <summary>
     /// Same replace pattern for room invitations, using RoomInviteItem.
     /// </summary>
     void ProcessItem(ref IniviteItem Item, usercmd.RetRoomInvite invide)
     {
         if (Item != null)
         {
             Item.Close();
         }
         Item = AddItem();
         Item.SetInfo(invide);
     }
     /// <summary>
     /// Same replace pattern for battle invitations, using CorpBattleInviteItem.
     /// </summary>
     void ProcessItem(ref IniviteItem Item, usercmd.RetBattleInvite invide)
     {
         if (Item != null)
         {
             Item.Close();
         }
         Item = AddItem();
         Item.SetInfo(invide);
     }

     IniviteItem AddItem()
     {
         // The new item is parented to the panel at its origin, so all items stack at one position
         // and are destroyed along with the panel.
         GameObject go = ResManager.GetGameObj("IniviteItem");
         go.transform.parent = transform;
         go.transform.localPosition = Vector3.zero;
         go.transform.localScale = Vector3.one;
         return go.AddComponent<IniviteItem>();
     }

     public override void Open()
     {
         base.Open();
         // The timer counts down from 60 seconds and restarts each time a new invitation arrives.
         time = 60;
     }
     public override void Close()
     {
         base.Close();
         // Resets the static IniviteItem counter before destroying the panel, so a panel created
         // later starts counting from zero.
         IniviteItem.count = 0;
         Destroy(gameObject);
     }

     float time = 60;
     /// <summary>
     /// Closes on the first frame after time drops below zero. With no new invitations that is just
     /// over 60 seconds after the last Open, for example about 3600 frames at 60 fps.
     /// </summary>
     public override void Update()
     {
         base.Update();
         if (time < 0)
         {
             Close();
         }
         time -= Time.deltaTime;
     }

     /// <summary>
     /// Closes the popup only if one exists; unlike the instance property, it never creates one.
     /// </summary>
     public static void Claer()
     {
         if (_instance != null)
         {
             _instance.Close();
         }
     }
}




/// <summary>
/// The team panel reads curInvideType from PlayerPrefs, so the mode chosen here is remembered per
/// player and is not reset on close.
/// </summary>
public class InvidedPanel : BaseUIPopPanel
{
    public InvidedItem Item;
    public UILabel Title;
    public List<InvidedItem> ItemList = new List<InvidedItem>();
    /// <summary>
    /// Holds the local-only list shown by the Team branch of Open: just the player as leader, until
    /// the server list arrives.
    /// </summary>
    public List<usercmd.RetTeamInviteList.MemberData> curlist = new List<usercmd.RetTeamInviteList.MemberData>(); 
    public static usercmd.RetTeamInviteList curTeamInfo =null;
    public static InvidedPanel instance { get; private set; }
    UISprite TeamTap;
    UISprite CorpTap;
    UITexture CorpIcon;
    UITexture CorpIconBox;
    GameObject QRCodeGO;
    GameObject InvideGO;
    Transform CloseTF;
    UILabel CorpTapLable;

    /// <summary>
    /// Starts at 1 and is updated by both RefreshPanel overloads. A value above 1 makes closing and
    /// tab switches ask for confirmation and triggers the message after dissolving.
    /// </summary>
    int MemberCount = 1;
    public override void Awake()
    {
        base.Awake();
        instance = this;
        this.curPanel = UIPopPanelType.InvidedPanel;
        UIReference reference = GetComponent<UIReference>();
        // Same template trick as the other panel, but the template row comes from ObjectList[2].
        Item = reference.ObjectList[2].AddComponent<InvidedItem>();
        Item.gameObject.SetActive(true);
        Item.gameObject.SetActive(false);
        ItemList.Add(Item);
        InvidedButton.SelfPanel = this;

        reference.ObjectList[0].AddComponent<InvidedButton>().Button = InvidedButton.ButtonType.Start;
        reference.ObjectList[1].AddComponent<InvidedButton>().Button = InvidedButton.ButtonType.Invide;
        InvideGO = reference.ObjectList[1];
        reference.ObjectList[4].AddComponent<InvidedButton>().Button = InvidedButton.ButtonType.Close;
        // Two close buttons are wired. ObjectList[10] is kept as CloseTF and is only shown when
        // the tabs are hidden.
        reference.ObjectList[10].AddComponent<InvidedButton>().Button = InvidedButton.ButtonType.Close;
        CloseTF = reference.ObjectList[10].transform;
        reference.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = QRCodeClick;
        QRCodeGO = reference.ObjectList[5];
        Title = reference.ObjectList[3].GetComponent<UILabel>();

        if (transform.FindChild("Back2") != null) {
            Transform BackTran=transform.FindChild("Back2");
            if (BackTran.GetComponent<BoxCollider>() == null)
            {
                BackTran.gameObject.AddComponent<BoxCollider>();
            }
            if (BackTran.GetComponent<UISprite>() != null)
            {
                BackTran.GetComponent<UISprite>().autoResizeBoxCollider = true;
                BackTran.GetComponent<UISprite>().ResizeCollider();
            }
        }
        // The optional Back child becomes a close button unless it already has one.
        if (transform.FindChild("Back") != null)
        {
            Transform BackTran = transform.FindChild("Back");
            if (BackTran.GetComponent<InvidedButton>() == null)
            {
                BackTran.gameObject.AddComponent<InvidedButton>().Button = InvidedButton.ButtonType.Close;
            }
        }
        CorpIcon = reference.ObjectList[6].GetComponent<UITexture>();
        CorpIconBox = reference.ObjectList[7].GetComponent<UITexture>();
        TeamTap = reference.ObjectList[8].GetComponent<UISprite>();
        // Tab clicks use listeners that ignore the clicked object and call the switch methods.
        reference.ObjectList[8].AddComponent<MyUIButtonListener>().onClick = (GameObject go) => { TeamTapClick(); };
        CorpTap = reference.ObjectList[9].GetComponent<UISprite>();
        reference.ObjectList[9].AddComponent<MyUIButtonListener>().onClick = (GameObject go) => { CorpTapClick(); };
        CorpTapLable = reference.ObjectList[11].GetComponent<UILabel>();
    }
    /// <summary>
    /// Each read and write goes through PlayerPrefs under a key that includes LocalDataManager.ID,
    /// so every local account keeps its own mode across sessions; Team is the default.
    /// </summary>
    public static InvideType curInvideType
    {
        get
        {
            return (InvideType)(PlayerPrefs.GetInt("InvideType" + LocalDataManager.ID, (int)InvideType.Team));
        }
        set
        {
            PlayerPrefs.SetInt("InvideType" + LocalDataManager.ID, (int)value);
        }
    }
    public override void Open()
    {
        base.Open();
        ChatPopUIPanel.CanOpenChatPanel = true;
        InitTap();
        // The mode is copied into InvidedItem's static field before any rows are filled.
        InvidedItem.curInvideType = curInvideType;
        // Same tab rule as the other panel: tabs only appear when SelfCorpInfo exists with Status
        // 2; otherwise the panel shifts up 44 units and CloseTF is shown.
        if (UINetData.Instance.SelfCorpInfo == null || UINetData.Instance.SelfCorpInfo.Status != 2)
        {
            TeamTap.gameObject.SetActive(false);
            CorpTap.gameObject.SetActive(false);
            this.transform.localPosition = Vector3.up * 44;
            CloseTF.gameObject.SetActive(true);
        }
        else
        {
            TeamTap.gameObject.SetActive(true);
            CorpTap.gameObject.SetActive(true);
            this.transform.localPosition = Vector3.zero;
            CloseTF.gameObject.SetActive(false);
        }
        switch (curInvideType)
        {
            case InvideType.Team://组队信息
                {
                    // Team: the title and a one-row list built from local data show the player as
                    // leader at once, before ReqTeamInviteList replies.
                    Title.text = LanguageManager.GetLanguage("713", LocalDataManager.PlayerAccount);
                    curlist.Clear();
                    Addself();
                    RefreshPanel(curlist);
                    NetworkUpdater.instance.ReqTeamInviteList();

                    CorpIcon.gameObject.SetActive(false);
                    QRCodeGO.SetActive(true);
                }
                break;
            case InvideType.Corp://战队
                {
                    // Corp: assumes SelfCorpInfo is set. The logo loads asynchronously, while the
                    // frame is chosen from the corp level straight away.
                    Title.text = UINetData.Instance.SelfCorpInfo.Name;
                    CorpIcon.gameObject.SetActive(true);
                    DXLoad.instance.DownLoadZhanDuiIcon(UINetData.Instance.SelfCorpInfo.ClassicLogo, UINetData.Instance.SelfCorpInfo.Logo, (Texture2D tex) =>
                    {
                        CorpIcon.mainTexture = tex;
                    }, null);
                    CorpIconBox.mainTexture = ResManager.GetResouse<Texture2D>("zdbox_" + UINetData.Instance.SelfCorpInfo.Level);
                    NetworkUpdater.instance.ReqBattleMemList();

                    QRCodeGO.SetActive(false);
                }
                break;
        }

        // Overrides InitTap's corp tab sprite and label colour depending on the config check, in
        // the same way as the other panel.
        if (!Config.ConfigObj.GameConfig.Check("ZhanDuiBattleOpen", 1))
        {
            CorpTap.spriteName = "zd_kaishi";
            CorpTapLable.color = GameData.White;
        }
        else
        {
            CorpTap.spriteName = curInvideType == InvideType.Corp ? "bg_shenglvan" : "bg_baido";
            CorpTapLable.color = GameData.Green;
        }
    }
    void InitTap()
    {
        TeamTap.spriteName = curInvideType == InvideType.Team ? "bg_shenglvan" : "bg_baido";
        CorpTap.spriteName = curInvideType == InvideType.Corp ? "bg_shenglvan" : "bg_baido";
    }


    /// <summary>
    /// Adds a leader entry for the local player built from cached profile data. If
    /// SelfPlayerDetailInfo is null, nothing is added and RefreshPanel then hides every row.
    /// </summary>
    public void Addself()
    {
        if(UINetData.Instance.SelfPlayerDetailInfo!=null){
           usercmd.RetTeamInviteList.MemberData selfdata=new usercmd.RetTeamInviteList.MemberData();
           selfdata.Icon = UINetData.Instance.SelfPlayerDetailInfo.Icon;
           selfdata.Id = LocalDataManager.ID;
           selfdata.IsLeader = true;
           selfdata.Account = LocalDataManager.PlayerAccount;
           selfdata.Name = LocalDataManager.PlayerName;
           selfdata.Sex = UINetData.Instance.SelfPlayerDetailInfo.Sex;
           selfdata.PassIcon = UINetData.Instance.SelfPlayerDetailInfo.PassIcon;
           selfdata.VipCard = UINetData.Instance.SelfPlayerDetailInfo.VipCard;
           selfdata.VipLevel = UINetData.Instance.SelfPlayerDetailInfo.VipLevel;
           curlist.Add(selfdata);
        }
    }

    /// <summary>
    /// Same pooled fill as the other panel. A leader row resets the title to the leader's account
    /// with the count out of 5, and MemberCount is saved at the end for the close and tab prompts.
    /// </summary>
    public void RefreshPanel(List<usercmd.RetTeamInviteList.MemberData> list)
    {
        foreach (var item in ItemList)
        {
            item.SelfGO.SetActive(false);
        }
        int i = 0;
        foreach (var item in list)
        {
            if (i >= ItemList.Count)
            {
                GameObject go = Instantiate(Item.SelfGO) as GameObject;
                var invidedItem = go.GetComponent<InvidedItem>();
                invidedItem.SelfTF.parent = Item.SelfTF.parent;
                invidedItem.SelfTF.localPosition = ItemList[i - 1].transform.localPosition + Vector3.up * -60;
                invidedItem.SelfTF.localScale = Vector3.one;
                ItemList.Add(invidedItem);
            }
            ItemList[i].SelfGO.SetActive(true);
            ItemList[i].SetInfo(i, item);

            if (item.IsLeader)
            {
                Title.text = LanguageManager.GetLanguage("713", item.Account) + string.Format("({0}/{1})", list.Count, 5);
            }
            i++;
        }
        MemberCount = list.Count;
    }

    /// <summary>
    /// Corp overload: fills rows, titles with the corp name and count out of 5, and records
    /// MemberCount; SelfCorpInfo must be set.
    /// </summary>
    public void RefreshPanel(List<usercmd.UserData> list)
    {
        foreach (var item in ItemList)
        {
            item.SelfGO.SetActive(false);
        }
        int i = 0;
        foreach (var item in list)
        {
            if (i >= ItemList.Count)
            {
                GameObject go = Instantiate(Item.SelfGO) as GameObject;
                var invidedItem = go.GetComponent<InvidedItem>();
                invidedItem.SelfTF.parent = Item.SelfTF.parent;
                invidedItem.SelfTF.localPosition = ItemList[i - 1].transform.localPosition + Vector3.up * -60;
                invidedItem.SelfTF.localScale = Vector3.one;
                ItemList.Add(invidedItem);
            }
            ItemList[i].SelfGO.SetActive(true);
            ItemList[i].SetInfo(i, item);

            i++;
        }
        Title.text = UINetData.Instance.SelfCorpInfo.Name + string.Format("({0}/{1})", list.Count, 5);
        MemberCount = list.Count;
    }
    public override void Close()
    {
        base.Close();
        // Only curTeamInfo is cleared. MemberCount and the persisted mode survive, so the next
        // Open goes back to the same mode.
        curTeamInfo = null;
        ChatPopUIPanel.CloesUI();
    }
    public void ToClose()
    {
        // With others in the group, the player confirms before dissolving; alone, OnClose runs at
        // once.
        if (MemberCount > 1)
        {
            MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("717"), OnClose, null, false, LanguageManager.GetLanguage(4158), false, false, false);
            MessageBoxUIPanel.instance.SetOKButtonColor(false);
        }
        else
        {
            OnClose();
        }
    }

    public void OnClose()
    {
        // Sends the dissolve request that matches the current mode, then closes the pop panel. The
        // message only appears if other members were present.
        switch (curInvideType)
        {
            case InvideType.Team://解散组队
                NetworkUpdater.instance.ReqDissolveTeam();
                break;
            case InvideType.Corp://解散战队
                NetworkUpdater.instance.ReqDissBattle();
                break;
        }
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        if(MemberCount>1){
        PopMessageUIItem.Show(4159);
        }
    }

    /// <summary>
    /// Does nothing if Team is already selected. Otherwise it dissolves the battle group and, in
    /// that callback, creates a team; only in the create callback is the mode saved, a message
    /// shown and Open rerun. If a callback never arrives, the saved mode stays Corp.
    /// </summary>
    void TeamTapClick()
    {
        if (curInvideType == InvideType.Team) { return; }
        System.Action FailClick = () => {
            NetworkUpdater.instance.ReqDissBattle(() =>
            {
                NetworkUpdater.instance.ReqCreateTeam(() =>
                {
                    curInvideType = InvideType.Team;
                    PopMessageUIItem.Show(LanguageManager.GetLanguage(4264, LanguageManager.GetLanguage(4002)), PopMessageUIItem.PopType.Success);
                    Open();
                });
            });
        };
        // Other members get a confirmation first, because switching dissolves the current group.
        if (MemberCount > 1)
        {
            MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(4492), () =>
            {
                FailClick();
            });
        }
        else
        {
            FailClick();
        }
    }
    /// <summary>
    /// Does nothing if Corp is already selected, and refuses with a message while the config check
    /// fails. Otherwise it dissolves the team, then creates a battle group. The mode is saved and
    /// Open rerun only when creation calls back.
    /// </summary>
    void CorpTapClick()
    {
        if (curInvideType == InvideType.Corp) {return;}
        if (!Config.ConfigObj.GameConfig.Check("ZhanDuiBattleOpen",1))
        {
            PopMessageUIItem.Show(7897);
            return;
        }
        System.Action FailClick = () =>
        {
            NetworkUpdater.instance.ReqDissolveTeam(() =>
            {
                NetworkUpdater.instance.ReqCreateBattle(() =>
                {
                    curInvideType = InvideType.Corp;
                    PopMessageUIItem.Show(LanguageManager.GetLanguage(4264, LanguageManager.GetLanguage(4485)), PopMessageUIItem.PopType.Success);
                    Open();
                });
                // Chat is closed as soon as the dissolve callback runs, without waiting for
                // ReqCreateBattle to call back.
                ChatPopUIPanel.CloesUI();
            });
        };
        if (MemberCount>1)
        {
            MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(4491), () => {
                FailClick();
            });
        }
        else
        {
            FailClick();
        }
    }


    /// <summary>
    /// Needs a logged-in team connection; otherwise it starts connecting and returns, and the
    /// player must press again. Team start waits for the open-time check, while Corp start is sent
    /// straight away with 0.
    /// </summary>
    public void ToStart()
    {
        if (!NetManager.instanceTeam.isConnectedLoginOK)
        {
            NetworkUpdater.instance.ConnectTeamSever();
            PopMessageUIItem.Show(LanguageManager.GetLanguage("721"), PopMessageUIItem.PopType.Success);
            return;
        }
        switch (curInvideType)
        {
            case InvideType.Team://组队开始
                {
                    NetworkUpdater.instance.CheckTeamSeverOpenTime(true, new System.Action(() =>
                    {
                        if (!NetworkUpdater.isTeamSeverOpen)
                        {
                            PopMessageUIItem.Show(LanguageManager.GetLanguage("749", QQMath.GetDefualtTime(NetworkUpdater.GetSeverOpenTime())), PopMessageUIItem.PopType.Success);
                        }
                        else
                        {
                            NetworkUpdater.instance.ReqStartTeamGame();
                        }
                    }));
                }
                break;
            case InvideType.Corp://战队开始
                NetworkUpdater.instance.ReqStartBGame(0);
                break;
        }
    }
    /// <summary>
    /// Same connection gate as ToStart. Team mode opens InvidingPanel with isInvided true once the
    /// server is open and no re-login is needed; Corp mode opens the corp battle inviting list with
    /// no server checks.
    /// </summary>
    public void ToInvide()
    {
        if (!NetManager.instanceTeam.isConnectedLoginOK)
        {
            NetworkUpdater.instance.ConnectTeamSever();
            PopMessageUIItem.Show(LanguageManager.GetLanguage("721"), PopMessageUIItem.PopType.Success);
            return;
        }
        switch (curInvideType)
        {
            case InvideType.Team:
                {
        
                    NetworkUpdater.instance.CheckTeamSeverOpenTime(true, new System.Action(() =>
                    {
                        if (!NetworkUpdater.isTeamSeverOpen)
                        {
                            PopMessageUIItem.Show(LanguageManager.GetLanguage("749", QQMath.GetDefualtTime(NetworkUpdater.GetSeverOpenTime())), PopMessageUIItem.PopType.Success);
                        }
                        else
                        {
                            if (NetworkUpdater.IFNeedReLoginTeamRoom)
                            {
                                PopMessageUIItem.Show(LanguageManager.GetLanguage("720"), PopMessageUIItem.PopType.Success);
                                return;
                            }
                            InvidingPanel.isInvided = true;
                            InvidingPanel.Show();
                        }
                    }));
                }
                break;
            case InvideType.Corp:
                InvidingCorpPanel.Show(InvidingCorpPanel.ListType.CorpBattle);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// As the host, the QR code uses the local player's id and account; it does nothing until
    /// curTeamInfo is set.
    /// </summary>
    public void QRCodeClick(GameObject go)
    {
        if (curTeamInfo != null)
        {
            QRCodePopPanel.Show(QRCodePopPanel.QRGetType.Team, LocalDataManager.ID, LocalDataManager.PlayerAccount, string.Empty,curTeamInfo.QrCode);
        }
    }
}
