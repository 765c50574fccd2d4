/*
 * Shows one message in the reply popup and lays it out by its text height, so the popup can stack
 * entries using NextPos and OffsetPos. Its buttons open the target board, delete the message
 * through the popup panel, or open the author's home page.
 */
using UnityEngine;
using usercmd;

public class LeaveMessagePopItem : BaseUIItem
{
    //留言板俩部分中的单个Item（上）
    public RecentMessage curInfo;
    public UISprite Back;
    public UILabel MainText, ReplyText;
    public UISprite RBack;
    public UISprite Sex;
    public PlayerNameItem NameItem;
    public UILabel NameLable, DateLable;
    public UITexture Icon;
    Color Original;

    public static Vector3 StartPos = new Vector3(-372, 100, 0);
    public Vector3 NextPos
    {
        // Step to the next entry: with MainText at y 100 and height 40 it is 100-40-162 = -102, so
        // the next entry starts 102 units lower.
        get { return SelfTF.localPosition + Vector3.up * (MainText.transform.localPosition.y - MainText.height - 162); }
    }

    public Vector3 OffsetPos
    {
        get { return Vector3.up * (MainText.transform.localPosition.y - MainText.height - 162); }
    }

    public override void Awake()
    {
        base.Awake();
        var uiRef = GetComponent<UIReference>();
        if (uiRef != null)
        {
            Back = uiRef.Get<UISprite>(0);
            MainText = uiRef.Get<UILabel>(1);
            // Turning off encoding shows markup in user text as plain characters.
            MainText.supportEncoding = false;
            ReplyText = uiRef.Get<UILabel>(2);
            ReplyText.supportEncoding = false;
            RBack = uiRef.Get<UISprite>(9);
            Sex = uiRef.Get<UISprite>(3);
            NameItem = uiRef.ObjectList[4].AddMissingComponent<PlayerNameItem>();
            DateLable = uiRef.Get<UILabel>(5);
            Icon = uiRef.Get<UITexture>(6);
            uiRef.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = ViewClick;
            uiRef.ObjectList[8].AddComponent<MyUIButtonListener>().onClick = RemoveClick;
            Icon.gameObject.AddComponent<MyUIButtonListener>().onClick = IconClick;
            Original = GameData.Green;
            // Child tweeners start disabled so they do not play on their own.
            var uiTweenList = gameObject.GetComponentsInChildren<UITweener>();
            if (uiTweenList != null)
            {
                foreach (var t in uiTweenList)
                {
                    t.enabled = false;
                }
            }
        }
    }
    //设置信息
    public void SetInfo(RecentMessage msg)
    {
        curInfo = msg;
        Sex.spriteName = ResNameTool.GetSex((int)msg.Sex);
        NameItem.SetOriginal(GameData.Green, UILabel.Effect.None);
        NameItem.SetInfo(msg.VipCard, msg.VipLevel, msg.Account, msg.Icon, msg.PassIcon);
        DateLable.text = QQMath.GetOldTime(msg.Time + "");
        MainText.text = msg.Text;
        // MainText is reset each call because rows are reused; a reply box pushes it down, e.g. a
        // reply height of 30 makes RBack 44 and moves the text 46 lower.
        MainText.transform.localPosition = StartPos;
        Back.height = 60 + MainText.height;
        if (!string.IsNullOrEmpty(msg.RAcc))
        {
            ReplyText.gameObject.SetActive(true);
            ReplyText.text = msg.RAcc + ": " + msg.RText;
            RBack.height = 14 + ReplyText.height;
            MainText.transform.localPosition -= Vector3.up * (2 + RBack.height);
            Back.height += 2 + RBack.height;
        }
        else ReplyText.gameObject.SetActive(false);
        GameUtils.SetVipColor(msg.VipCard != 0, MainText, Original, UILabel.Effect.None);
    }

    public void ViewClick(GameObject go)
    {
        if (curInfo == null)
            return;
        LeaveMessagePopPanel.instance.Close();
        // Switches the board panel to the message's target player and reopens it there.
        LeaveMessagePanel.instance.PlayerID = curInfo.ToId;
        PersonalHomePage.m_playerID = curInfo.ToId;
        LeaveMessagePanel.instance.OnShow();
    }

    public void RemoveClick(GameObject go)
    {
        if (curInfo == null)
            return;
        LeaveMessagePopPanel.instance.DeleteClick(curInfo.MId);
    }

    public void IconClick(GameObject go)
    {
        if (curInfo == null)
            return;
		PersonalHomePage.Instance.GotoOtherHomePage(curInfo.UId);
    }
}
