/*
 * Displays one team message-board entry. Awake looks up the child widgets by index from a
 * UIReference and attaches click listeners. SetInfo fills the widgets from a RecentMessage and
 * sizes the background to fit the text and an optional quoted reply. Clicks hand the message to
 * the shared ZhanDuiMessagePage instance by setting its curMsg and Mid before calling its reply or
 * delete handler, so that page must already exist. OtherClick builds a flat list of label/action
 * pairs for a popup menu, and which entries it holds depends on whether the viewer wrote the
 * message or leads the team.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using usercmd;
using System.IO.Compression;

public class ZhanDuiMessageItem : BaseUIItem
{
    public RecentMessage curInfo;
    public UISprite Back;
    public UILabel MainText;
    public UILabel ReplyText;
    public UISprite RBack;
    public UISprite Sex;
    public UILabel NameLable;
    public UILabel DateLable;
    public UITexture Icon;
    public UILabel PraiseNum;
    public UISprite PraiseBtn;
    public GameObject HotGO;
    /// <summary>
    /// Text colour passed to SetVipColor for MainText. It is set to GameData.Green only when Awake
    /// finds a UIReference.
    /// </summary>
    private Color Original;
    public static Vector3 StartPos = new Vector3(-335, 100, 0);
    /// <summary>
    /// 当前的话开始类容的位置
    /// </summary>
    public Vector3 NextPos
    {
        // Vertical offset from this item to 162 units below the bottom of MainText. For example,
        // MainText at y=100 with height 40 gives 100-40-162 = -102. OffsetPos is the same offset
        // without the item's own position.
        get { return SelfTF.localPosition + Vector3.up * (MainText.transform.localPosition.y - MainText.height - 162); }
    }
    /// <summary>
    /// 当前的话要加的偏移位置
    /// </summary>
    public Vector3 OffsetPos
    {
        get { return Vector3.up * (MainText.transform.localPosition.y - MainText.height - 162); }
    }

    public PlayerNameItem NameItem;
    public override void Awake()
    {
        base.Awake();

        // Without a UIReference, no widgets are assigned and no listeners are attached. Indices
        // 0–9 come from Get, and 10–12 come from ObjectList.
        var refer = GetComponent<UIReference>();
        if (refer != null)
        {
            Back = refer.Get<UISprite>(0);
            MainText = refer.Get<UILabel>(1);
            // Turning off NGUI encoding keeps colour or markup codes typed into user text from
            // being interpreted.
            MainText.supportEncoding = false;
            ReplyText = refer.Get<UILabel>(2);
            ReplyText.supportEncoding = false;
            RBack = refer.Get<UISprite>(9);
            
            Sex = refer.Get<UISprite>(3);
            NameLable = refer.Get<UILabel>(4);
            DateLable = refer.Get<UILabel>(5);
            Icon = refer.Get<UITexture>(6);
            PraiseNum = refer.Get<UILabel>(7);
            PraiseBtn = refer.Get<UISprite>(8);

            Back.gameObject.AddComponent<MyUIButtonListener>().onClick = MainClick;
            RBack.gameObject.AddComponent<MyUIButtonListener>().onClick = ReplyClick;
            Icon.gameObject.AddComponent<MyUIButtonListener>().onClick = IconClick;
            PraiseBtn.gameObject.AddComponent<MyUIButtonListener>().onClick = PraiseClick;

            HotGO = refer.ObjectList[10];

            refer.ObjectList[11].AddComponent<MyUIButtonListener>().onClick = OtherClick;
            NameItem = refer.ObjectList[12].AddComponent<PlayerNameItem>();
            
            Original = GameData.Green;
        }
    }
    /// <summary>
    /// When top is true, the message is highlighted: HotGO is shown, the sprites change, and the
    /// date uses FormatUnix instead of GetOldTime.
    /// </summary>
    public void SetInfo(RecentMessage msg, bool top)
    {
        curInfo = msg;
        HotGO.SetActive(top);
        if (top)
        {
            Back.spriteName = "ltkd_6";
            RBack.spriteName = "ltkd_1";
        }
        else
        {
            Back.spriteName = "ltkd_1";
            RBack.spriteName = "gs_1";
        }
        NameItem.SetOriginal(GameData.Green);
        NameItem.SetInfo(msg.VipCard, msg.VipLevel, msg.Account, msg.Icon, msg.PassIcon);
        Sex.spriteName = ResNameTool.GetSex((int)msg.Sex);
        // Places the date 5 units right of whatever width NameLable has at this moment.
        DateLable.transform.localPosition = new Vector3(NameLable.transform.localPosition.x + NameLable.width + 5, -3, 0);
        if (top)
        {
            DateLable.text = QQMath.FormatUnix(msg.Time.ToString()); ;
        }
        else
        {
            DateLable.text = QQMath.GetOldTime(msg.Time.ToString());
        }

        MainText.text = msg.Text;
        // Counts above 1000 are shown in thousands with two decimals, so 1234 becomes "1.23K".
        // Exactly 1000 stays "1000".
        PraiseNum.text = ((msg.Stars > 1000) ? string.Format("{0}K",((float)msg.Stars/1000).ToString("F2")) : msg.Stars.ToString());
        PraiseBtn.spriteName = msg.CanStar ? "pingjia_1g" : "pingjia_1";
        // Resetting to StartPos keeps repeated SetInfo calls from stacking the reply shift below.
        MainText.transform.localPosition = StartPos;
        // Example: MainText height 40 gives Back 100. A reply of height 20 makes RBack 34, moves
        // MainText down 36, and grows Back to 136.
        Back.height = 60 + MainText.height;
        if (!string.IsNullOrEmpty(msg.RAcc))
        {
            ReplyText.gameObject.SetActive(true);
            ReplyText.text = msg.RAcc + ": " + msg.RText;
            RBack.height = 14 + ReplyText.height;
            MainText.transform.localPosition -= Vector3.up * (2 + RBack.height);
            Back.height += (2 + RBack.height);
        }
        else
        {
            ReplyText.gameObject.SetActive(false);
        }
        GameUtils.SetVipColor(msg.VipCard != 0, MainText, Original);
        // Pins HotGO near the bottom of Back at y = 19 - Back.height, which is -117 for a height
        // of 136.
        HotGO.transform.localPosition = new Vector3(446.5625f, -Back.height + 19, 0);
    }

    /// <summary>
    /// Targets the message's own MId, while ReplyClick targets RMId. Both pass curInfo as curMsg.
    /// </summary>
    public void MainClick(GameObject go)
    {
        ZhanDuiMessagePage.instance.curMsg = curInfo;
        ZhanDuiMessagePage.instance.Mid = curInfo.MId;
        ZhanDuiMessagePage.instance.ReplayClick(null);
    }
    public void ReplyClick(GameObject go)
    {
        ZhanDuiMessagePage.instance.Mid = curInfo.RMId;
        ZhanDuiMessagePage.instance.curMsg = curInfo;
        ZhanDuiMessagePage.instance.ReplayClick(null);
    }
    public void IconClick(GameObject go)
    {
        PlayerMiniInfoUIPanel.Show(curInfo.UId);
    }
    public void PraiseClick(GameObject go)
    {
        
        // CanStar true means the viewer can still add a star, so this adds one; otherwise it
        // removes one. The cached count, sprite and label change only when RetCode is 0, so
        // nothing changes on failure.
        if (curInfo.CanStar)
        {
            NetworkUpdater.instance.RetCorpAddMesStar((err) =>
            {
                if (err.RetCode != 0)
                {
                    return;
                }
                // The praise animation plays at the button only when a star is added.
                ZhanDuiMessagePage.instance.PraisePlay.transform.position = PraiseBtn.transform.position;
                ZhanDuiMessagePage.instance.PraisePlay.Play(true);
                curInfo.CanStar = false;
                curInfo.Stars++;
                PraiseBtn.spriteName = curInfo.CanStar ? "pingjia_1g" : "pingjia_1";
                PraiseNum.text = ((curInfo.Stars > 1000) ? string.Format("{0}K", ((float)curInfo.Stars / 1000).ToString("F2")) : curInfo.Stars.ToString());
            },curInfo.MId);
        }
        else
        {
            NetworkUpdater.instance.RetCorpDelMsgStar((err) =>
            {
                if (err.RetCode != 0)
                {
                    return;
                }
                
                curInfo.CanStar = true;
                curInfo.Stars--;
                PraiseBtn.spriteName = curInfo.CanStar ? "pingjia_1g" : "pingjia_1";
                PraiseNum.text = ((curInfo.Stars > 1000) ? string.Format("{0}K", ((float)curInfo.Stars / 1000).ToString("F2")) : curInfo.Stars.ToString());
            },curInfo.MId);
        } 
    }
    public void OtherClick(GameObject go)
    {
        // The menu is anchored at a fixed offset from the item, shifted by both the item's and the
        // scroll view's local positions.
        var pos = new Vector3(388, 136, 0) + SelfTF.localPosition + ZhanDuiMessagePage.instance.ScrollView.transform.localPosition;
        var items = new List<object>();
        // The author or the team leader gets a delete entry, which passes RMId as Mid.
        if (curInfo.UId == LocalDataManager.ID || ZhanDuiMainInfoPage.curCorpInfo.Leader == LocalDataManager.ID)
        {
            items.Add(LanguageManager.GetLanguage(1794));
            items.Add((Action)(() =>
            {
                ZhanDuiMessagePage.instance.Mid = curInfo.RMId;
                ZhanDuiMessagePage.instance.curMsg = curInfo;
                ZhanDuiMessagePage.instance.DeleteClick(null);
            }));
        }
        // A team leader viewing someone else's message gets a ban entry that asks for confirmation
        // before sending AddBanList.
        if(ZhanDuiMainInfoPage.curCorpInfo.Leader == LocalDataManager.ID && curInfo.UId != LocalDataManager.ID)
        {
            items.Add(LanguageManager.GetLanguage(1891));
            items.Add((Action)(() =>
            {
                MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(1907), ()=>{
                    NetworkUpdater.instance.AddBanList((err) =>
                    {
                        if (err.RetCode == 0)
                        {
                            PopMessageUIItem.Show(LanguageManager.GetLanguage(4375));
                        }
                    }, curInfo.UId);
                });
            }));
        }
        // Messages by others get a report entry. A report cached in UINetData skips the network
        // check, and a server-confirmed report is added to that cache.
        if (curInfo.UId != LocalDataManager.ID)
        {
            Action reported = new Action(() =>
            {
                items.Add(LanguageManager.GetLanguage(1930));
                // An already-reported entry has a null action.
                items.Add(null);
                OtherUIPanel.Show(pos, items);
            });
            Action noreported = new Action(() =>
            {
                items.Add(LanguageManager.GetLanguage(1882));
                items.Add((Action)(()=>{ReportUIPanel.Show(ReprotType.Message, curInfo.MId, curInfo.Account);}));
                OtherUIPanel.Show(pos, items);
            });
            if (UINetData.Instance.CheckReproted(curInfo.MId))
            {
                reported();
            }
            else
            {
                // If the report query fails, the menu shows only when it already holds entries, so
                // a non-leader sees nothing.
                NetworkUpdater.instance.CheckReported((msg, err) =>
                {
                    if (msg != null && err == null)
                    {
                        if (msg.Ret)
                        {
                            UINetData.Instance.AddReported(curInfo.MId);
                            reported();
                        }
                        else
                        {
                            noreported();
                        }
                    }
                    else if (items.Count > 0)
                    {
                        OtherUIPanel.Show(pos, items);
                    }
                }, 2, curInfo.MId);
            }
        }
        else
        {
            // For the viewer's own message, the menu opens at once and holds only the delete
            // entry.
            OtherUIPanel.Show(pos, items);
        }
    }
}
