/*
 * One entry in the message board list. SetInfo lays out the sender, the text, an optional quoted
 * reply and the star count, and resizes the background to fit the text. The click handlers route
 * back to the shared LeaveMessagePanel instance, setting its curMsg and Mid before calling into
 * it. Star and ban actions go through NetworkUpdater and update local state only on a zero
 * RetCode. NextPos lets the list place the following entry below this one.
 */
using UnityEngine;

public class LeaveMessageItem : BaseUIItem
{
    public static Vector3 StartPos = new Vector3(-335, 100, 0);
    public usercmd.RecentMessage curInfo;
    public UISprite Back;
    public UILabel MainText;
    public UILabel ReplyText;
    public UISprite RBack;
    public UISprite Sex;
    public PlayerNameItem NameItem;
    public UILabel NameLable;
    public UILabel DateLable;
    public UITexture Icon;
    public UILabel PraiseNum;
    public UISprite PraiseBtn;
    public GameObject HotGO;

    /// <summary>
    /// Position for the next entry: the main text's y, minus its height, minus a fixed gap of 162.
    /// With the text at y=100 and 40 high, this is 102 units below this entry.
    /// </summary>
    public Vector3 NextPos
    {
        get
        {
            return SelfTF.localPosition + Vector3.up * (MainText.transform.localPosition.y - MainText.height - 162);
        }
    }

    /// <summary>
    /// Same offset as NextPos, without this entry's own position.
    /// </summary>
    public Vector3 OffsetPos
    {
        get
        {
            return Vector3.up * (MainText.transform.localPosition.y - MainText.height - 162);
        }
    }

    public override void Awake()
    {
        base.Awake();
        UIReference r = GetComponent<UIReference>();
        if(r != null)
        {
            Back = r.Get<UISprite>(0);
            MainText = r.Get<UILabel>(1);
            MainText.supportEncoding = false;
            ReplyText = r.Get<UILabel>(2);
            ReplyText.supportEncoding = false;
            RBack = r.Get<UISprite>(9);
            Sex = r.Get<UISprite>(3);
            NameItem = r.ObjectList[4].AddMissingComponent<PlayerNameItem>();
            DateLable = r.Get<UILabel>(5);
            Icon = r.Get<UITexture>(6);
            PraiseNum = r.Get<UILabel>(7);
            PraiseBtn = r.Get<UISprite>(8);
            Back.gameObject.AddComponent<MyUIButtonListener>().onClick = MainClick;
            RBack.gameObject.AddComponent<MyUIButtonListener>().onClick = ReplyClick;
            Icon.gameObject.AddComponent<MyUIButtonListener>().onClick = IconClick;
            PraiseBtn.gameObject.AddComponent<MyUIButtonListener>().onClick = PraiseClick;
            HotGO = r.ObjectList[10];
            r.ObjectList[11].AddComponent<MyUIButtonListener>().onClick = OtherClick;
            // Base text color that SetInfo passes to SetVipColor.
            Original = GameData.Green;
        }
    }

    Color Original;

    public void SetInfo(usercmd.RecentMessage msg, bool top)
    {
        curInfo = msg;
        // The top flag chooses both the backgrounds and the date format: an absolute time for top
        // entries, a relative age for the others.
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
        Sex.spriteName = ResNameTool.GetSex((int)msg.Sex);
        NameItem.SetOriginal(GameData.Green);
        NameItem.SetInfo(msg.VipCard, msg.VipLevel,msg.Account, msg.Icon, msg.PassIcon);
        if (top)
        {
            DateLable.text = QQMath.FormatUnix(msg.Time.ToString());
        }
        else
        {
            DateLable.text = QQMath.GetOldTime(msg.Time.ToString());
        }
        MainText.text = msg.Text;
        // Counts above 1000 show as thousands with two decimals, so 1234 becomes 1.23K; exactly
        // 1000 still shows as 1000.
        PraiseNum.text = msg.Stars > 1000 ? string.Format("{0}K", ((float)msg.Stars / 1000f).ToString("F2")) : msg.Stars.ToString();
        PraiseBtn.spriteName = msg.CanStar ? "pingjia_1g" : "pingjia_1";
        // Reset to the start position on every call, so a reused item doesn't keep the downward
        // shift applied for an earlier reply.
        MainText.transform.localPosition = StartPos;
        Back.height = 60 + MainText.height;
        if (!string.IsNullOrEmpty(msg.RAcc))
        {
            ReplyText.gameObject.SetActive(true);
            ReplyText.text = msg.RAcc + ": " + msg.RText;
            // The reply box sits above the main text, so the text drops by the box height plus 2
            // and the background grows by the same amount. With the main text 40 high and the
            // reply 30 high, the box is 44, the text moves to y=54 and the background becomes 146.
            RBack.height = 14 + ReplyText.height;
            MainText.transform.localPosition -= Vector3.up * (2 + RBack.height);
            Back.height += 2 + RBack.height;
        }
        else
        {
            ReplyText.gameObject.SetActive(false);
        }
        GameUtils.SetVipColor(msg.VipCard != 0, MainText, Original);
        // The hot marker is pinned near the bottom of the background: a background 146 high puts
        // it at y=-127.
        HotGO.transform.localPosition = new Vector3(446.5625f, -Back.height + 19, 0);
    }

    public void MainClick(GameObject go)
    {
        // MainClick targets the message id and ReplyClick targets the quoted reply's id; both then
        // go through the panel's ReplayClick.
        LeaveMessagePanel.instance.curMsg = curInfo;
        LeaveMessagePanel.instance.Mid = curInfo.MId;
        LeaveMessagePanel.instance.ReplayClick(null);
    }

    public void ReplyClick(GameObject go)
    {
        LeaveMessagePanel.instance.Mid = curInfo.RMId;
        LeaveMessagePanel.instance.curMsg = curInfo;
        LeaveMessagePanel.instance.ReplayClick(null);
    }

    public void IconClick(GameObject go)
    {
        PersonalHomePage.Instance.GotoOtherHomePage(curInfo.UId);
    }

    public void PraiseClick(GameObject go)
    {
        // CanStar true means a star can be added; otherwise the click removes the existing one.
        // The count and the sprite change only after the server returns RetCode 0.
        if (curInfo.CanStar)
        {
            NetworkUpdater.instance.RetAddMesStar((err) =>
            {
                if (err.RetCode != 0)
                {
                    return;
                }
                LeaveMessagePanel.instance.PraisePlay.transform.position = PraiseBtn.transform.position;
                LeaveMessagePanel.instance.PraisePlay.Play(true);
                curInfo.CanStar = false;
                curInfo.Stars++;
                PraiseBtn.spriteName = curInfo.CanStar ? "pingjia_1g" : "pingjia_1";
                PraiseNum.text = curInfo.Stars > 1000 ? string.Format("{0}K", ((float)curInfo.Stars / 1000f).ToString("F2")) : curInfo.Stars.ToString();

            }, curInfo.MId);
        }
        else
        {
            NetworkUpdater.instance.RetDelMsgStar((err) =>
            {
                if (err.RetCode != 0)
                {
                    return;
                }
                curInfo.CanStar = true;
                curInfo.Stars--;
                PraiseBtn.spriteName = curInfo.CanStar ? "pingjia_1g" : "pingjia_1";
                PraiseNum.text = curInfo.Stars > 1000 ? string.Format("{0}K", ((float)curInfo.Stars / 1000f).ToString("F2")) : curInfo.Stars.ToString();
            }, curInfo.MId);
        }
    }


    public void OtherClick(GameObject go)
    {
        // Menu anchor: a fixed offset from this item, plus the scroll view's offset inside the
        // panel.
        Vector3 pos = new Vector3(388, 136, 0) + SelfTF.localPosition + LeaveMessagePanel.instance.ScrollView.transform.localPosition;
        // Menu entries are added in pairs: a label, then the action to run for it.
        System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
        // Delete is offered when the local player wrote the message or owns the board being
        // viewed.
        if (curInfo.UId == LocalDataManager.ID || LeaveMessagePanel.instance.PlayerID == LocalDataManager.ID)
        {
            list.Add(LanguageManager.GetLanguage(1794));
            list.Add((System.Action)(() =>
            {
                LeaveMessagePanel.instance.Mid = curInfo.RMId;
                LeaveMessagePanel.instance.curMsg = curInfo;
                LeaveMessagePanel.instance.DeleteClick(null);
            }));
        }
        // Ban is offered only on the local player's own board and only against other authors; the
        // ban request runs after the confirm box.
        if (LeaveMessagePanel.instance.PlayerID == LocalDataManager.ID && curInfo.UId != LocalDataManager.ID)
        {
            list.Add(LanguageManager.GetLanguage(1891));
            list.Add((System.Action)(() =>
            {
                MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(1907), () =>
                {
                    NetworkUpdater.instance.AddBanList((err) =>
                    {
                        if (err.RetCode == 0)
                        {
                            PopMessageUIItem.Show(LanguageManager.GetLanguage(4375), PopMessageUIItem.PopType.Success, false);
                        }
                    }, curInfo.UId);
                }, null);
            }));
        }

        // Report handling for other players' messages. The local cache of reported ids is checked
        // first, so a known report skips the server check, and ids the server confirms are added
        // to that cache. If the check fails, the menu still opens with the entries gathered so
        // far, but only when there are some.
        if (curInfo.UId != LocalDataManager.ID)
        {
            System.Action reported = () =>
            {
                list.Add(LanguageManager.GetLanguage(1930));
                // A reported message gets its label with a null action in place of the report
                // call.
                list.Add(null);
                OtherUIPanel.Show(pos, list);
            };
            System.Action noreported = () =>
            {
                list.Add(LanguageManager.GetLanguage(1882));
                list.Add((System.Action)(() =>
                {
                    ReportUIPanel.Show(ReprotType.Message, curInfo.MId, curInfo.Account);
                }));
                OtherUIPanel.Show(pos, list);
            };
            if (UINetData.Instance.CheckReproted(curInfo.MId))
            {
                reported();
            }
            else
            {
                NetworkUpdater.instance.CheckReported((msg, err) =>
                {
                    if (msg != null && err == null)
                    {
                        if (msg.Ret)
                        {
                            UINetData.Instance.AddReported(curInfo.MId);//缓存
                            reported();
                        }
                        else
                        {
                            noreported();
                        }
                    }
                    else if (list.Count > 0)
                    {
                        OtherUIPanel.Show(pos, list);
                    }
                }, 2, curInfo.MId);
            }
        }
        else
        {
            // Own messages skip reporting; the list always holds the delete entry here, because
            // the author is the local player.
            OtherUIPanel.Show(pos, list);
        }
    }

}
