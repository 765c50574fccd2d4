/*
 * Shows an incoming team, room or battle invite with the inviter's name card, level and invite
 * type, closes itself after 60 seconds, and answers the server through Yes or No. Each SetInfo
 * overload stacks its panel above earlier ones using the static count, which all live items share.
 * When the name panel would reach depth 59, every live item is shifted down through the static
 * ListenAction, which each item joins in Awake and leaves in OnDestroy. Yes and No destroy the
 * item and send one answer for each invite reference that is set.
 */
using UnityEngine;
using usercmd;
using System;

public class IniviteItem : MonoBehaviour
{
    public PlayerNameItem NameItem;
    public UILabel Title;
    public UITexture Icon;
    public Transform Level;
    public TweenPosition tween;
    public UIPanel mUIPanel;
    public UIPanel NamePanel;

    public UISprite InviteType;
    public UILabel TypeLabel;

    private RetTeamInvite curinvide;
    private RetRoomInvite curRinvide;
    private RetBattleInvite curCBinvide;

    public static int count = 0;
    static Action<int> ListenAction;
    private void Awake()
    {
        mUIPanel = transform.GetComponent<UIPanel>();
        UIReference r = GetComponent<UIReference>();
        NameItem = NGUITools.AddMissingComponent<PlayerNameItem>(r.ObjectList[8]);
        Title = r.ObjectList[2].GetComponent<UILabel>();

        r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = Yes;
        r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = No;

        Icon = r.ObjectList[3].GetComponent<UITexture>();
        Icon.gameObject.AddComponent<MyUIButtonListener>().onClick = ShowInviterInfo;
        Level = r.ObjectList[4].transform;

        tween = r.ObjectList[2].GetComponent<TweenPosition>();
        tween.enabled = false;
        InviteType = r.ObjectList[5].GetComponent<UISprite>();
        TypeLabel = r.ObjectList[6].GetComponent<UILabel>();
        NamePanel = r.ObjectList[7].GetComponent<UIPanel>();

        newLevelItem = Level.gameObject.AddComponent<LevelItem>();
        // Every item joins the shared depth-lowering action, including the one that later triggers
        // it.
        ListenAction += LimitDepth;
    }

	private void OnDestroy(){

		ListenAction -= LimitDepth;
	}

	/// <summary>
	/// Lowers both panels by the same amount, keeping the name panel one above the main panel.
	/// </summary>
	private void LimitDepth(int depth){

		mUIPanel.depth -= depth;
		NamePanel.depth -= depth;
	}

    /// <summary>
    /// Example: with count 8 before SetInfo and a panel at depth 50, count becomes 10 and the
    /// panels get 60 and 61. The overflow is 2, so count goes back to 8 and every live item, this
    /// one included, is lowered by 2, leaving this one at 58 and 59.
    /// </summary>
    private void JudgeDepth(int depth){

		if (depth >= 59) {
						depth -= 59;
						count -= depth;
						ListenAction (depth);
				}

    }

    public void SetInfo(RetTeamInvite invide)
    {
        // Each invite raises count by 2 and adds it to the panel depth, so later invites sit above
        // earlier ones with room for the name panel one depth higher.
        count += 2;
        mUIPanel.depth += count;
		NamePanel.depth = mUIPanel.depth + 1;
		JudgeDepth (NamePanel.depth);
        Open();
        curinvide = invide;
        string  name = invide.InvName + String.Format("[92FF6C]{0}[-]", UINetData.Instance.GetRemark(invide.InvId));
        NameItem.SetInfo(invide.IVipCard, invide.IVipLevel, name, invide.InvIcon, invide.InvPassIcon);
        // When the title is wider than 150, the tween slides it left by the extra width: at width
        // 200 the target x is -57 + (150 - 200) = -107.
        if (Title.width > 150)
        {
            tween.to = new Vector3(-57 + (150 - Title.width), 0);
            tween.ResetToBeginning();
            tween.enabled = true;
        }

        newLevelItem.SetInfo(invide.InvLevel, invide.InvScores);
        // Types 0, 1 and 6 share one label, as do 3 and 4; any other type keeps the previous text.
        switch (invide.InvType)
        { 
            case 0:
            case 1:
            case 6:
                TypeLabel.text = LanguageManager.GetLanguage(710);
                break;
			case 2:
				TypeLabel.text = LanguageManager.GetLanguage(4601);
				break;
			case 3:
			case 4:
				TypeLabel.text = LanguageManager.GetLanguage(1956);
				break;
			case 5:
				TypeLabel.text = LanguageManager.GetLanguage(4367);
				break;

        }

    }

    public void SetInfo(RetRoomInvite invide)
    {
        count += 2;
        mUIPanel.depth += count;
        NamePanel.depth = mUIPanel.depth + 1;
		JudgeDepth (NamePanel.depth);
        Open();
        curRinvide = invide;
        string name = invide.InvName + string.Format("[92FF6C]{0}[-]", UINetData.Instance.GetRemark(invide.InvId));
        NameItem.SetInfo(invide.IVipCard, invide.IVipLevel, name, invide.InvIcon, invide.InvPassIcon);

        if (Title.width > 150)
        {
            tween.to = new Vector3(-57 + (150 - Title.width), 0);
            tween.ResetToBeginning();
            tween.enabled = true;
        }
        newLevelItem.SetInfo(invide.InvLevel, invide.InvScores);
		TypeLabel.text = LanguageManager.GetLanguage(4602);

    }

    public void SetInfo(RetBattleInvite invide)
    {
        count += 2;
        mUIPanel.depth += count;
        NamePanel.depth = mUIPanel.depth + 1;
		JudgeDepth (NamePanel.depth);
        Open();
        curCBinvide = invide;
        string name = invide.InvName + String.Format("[92FF6C]{0}[-]", UINetData.Instance.GetRemark(invide.InvId));
        NameItem.SetInfo(invide.IVipCard, invide.IVipLevel, name, invide.InvIcon, invide.InvPassIcon);

        if (Title.width > 150)
        {
            tween.to = new Vector3(-57 + (150 - Title.width), 0);
            tween.ResetToBeginning();
            tween.enabled = true;
        }

        newLevelItem.SetInfo(invide.InvLevel, invide.InvScores);
		TypeLabel.text = LanguageManager.GetLanguage(4661);

    }

    /// <summary>
    /// Seconds left before the invite closes on its own; Open resets it to 60.
    /// </summary>
    private float time = 60f;
    private LevelItem newLevelItem;

    public void Open()
    {
        // Open runs before each SetInfo stores its invite, so clearing the team and room
        // references here leaves only the newly stored one of those two set.
        time = 60f;
        curinvide = null;
        curRinvide = null;
        SoundManager.instance.PlayEvent("UIS_Invite",true);
    }

    public void Close()
    {
        Destroy(this.gameObject);
    }

    private void Update()
    {
        // The check comes before the decrement, so the item closes on the first frame after time
        // has fallen below zero.
        if (time < 0)
        {
            Close();
        }
        time -= Time.deltaTime;
    }

    static System.Action qd;
    static System.Action qe;

    public void Yes(GameObject go)
    {
        Debuger.Log("Yes");
        // Close only schedules destruction, so the requests below are still sent in this frame.
        Close();
        InvideBoxPanel.Claer();
        if (curinvide != null)
        {
            // Once a team invite is accepted, the callback clears the current room state, switches
            // to the GameName panel and opens the invite panel with this invite.
            NetworkUpdater.instance.ReqDoInvite(curinvide.LeaderId, curinvide.IsNewbie, () =>
            {
                ChatUIPanel.NeedSetNullContact(false);
                PlayerManager.instance.OverRoom();
                PlayerManager.instance.CurEndRoom = null;
                PlayerManager.instance.NBInfo = null;
                UICenter.instance.ChangePanel(UIPanelType.GameName);
                BeInvidePanel.curinvide = curinvide;
				BeInvidePanel.curInvideType = InvideType.Team;
                UICenter.instance.OpenPopPanel(UIPopPanelType.BeInvidePanel);
            });
        }
        if (curRinvide != null)
        {
            // Room and battle invites pass 1 here, while No passes 2 for the same requests.
            NetworkUpdater.instance.ToReqDoRoomInvite(curRinvide.LeaderId, 1, () =>
            {
                ChatUIPanel.NeedSetNullContact(false);
                PlayerManager.instance.OverRoom();
                PlayerManager.instance.CurEndRoom = null;
                PlayerManager.instance.NBInfo = null;
                UICenter.instance.ChangePanel(UIPanelType.GameName);
                // After joining a room, the callback requests the room team list instead of
                // opening the invite panel.
                NetworkUpdater.instance.ReqRoomTeamList();
            });

        }
        if (curCBinvide != null)
        {
            NetworkUpdater.instance.ReqDoBattleInvite(curCBinvide.LeaderId, 1, () =>
            {
                PlayerManager.instance.OverRoom();
                PlayerManager.instance.CurEndRoom = null;
                PlayerManager.instance.NBInfo = null;
                UICenter.instance.ChangePanel(UIPanelType.GameName);
				BeInvidePanel.curInvideType = InvideType.Corp;
                UICenter.instance.OpenPopPanel(UIPopPanelType.BeInvidePanel);
            });

        }
    }

    public void No(GameObject go)
    {
        Debuger.Log("No");
        Close();
        if (curinvide != null)
        {
            NetworkUpdater.instance.ReqDoInvite(curinvide.LeaderId, curinvide.IsNewbie, null, 2, 0, string.Empty);
        }
        if (curRinvide != null)
        {
            NetworkUpdater.instance.ToReqDoRoomInvite(curRinvide.LeaderId, 2, null);
        }
        if (curCBinvide != null)
        {
            NetworkUpdater.instance.ReqDoBattleInvite(curCBinvide.LeaderId, 2, null);
        }
    }

    public void ShowInviterInfo(GameObject go)
    {

        // Nothing opens while a game is running. Otherwise the mini info is shown for the inviter
        // of each invite that is set.
        if (UICenter.instance.CheckInGame())
        {
            return;
        }
        if (curRinvide != null)
        {
            PlayerMiniInfoUIPanel.Show(curRinvide.InvId);
        }
        if (curinvide != null)
        {
            PlayerMiniInfoUIPanel.Show(curinvide.InvId);
        }
        if (curCBinvide != null)
        {
            PlayerMiniInfoUIPanel.Show(curCBinvide.InvId);
        }
    }
}
