/*
 * Shows a player row in a room match list. Awake caches widgets from UIReference slots once and
 * hooks up the follow button, the avatar click and the follow tween. SetInfo paints a
 * RoomMatchData entry, with distinct colors for the local player, rank badges for the top three
 * and the current follow state. Following runs as a chain: a click sends HttpAddFollow, a zero
 * RetCode plays the tween and records the follow in UINetData, and the end of the tween switches
 * to the followed look. SetAttention is the one method that switches label, sprite, tweens and
 * collider between the two states.
 */
using UnityEngine;
using usercmd;

public class PlayerInfoItem : MonoBehaviour
{
    public UISprite Back;
    public GameObject Attention;
    public UIPlayTween AttentionTween;
    UITweener[] AttentionTweens;
    public UILabel AttentionLabel;
    public UISprite AttentionSprite;

    public UILabel UserName;
    public UILabel Name;
    public UILabel Wight;
    public UILabel EatNum;
    public UILabel RankLabel;
    public UISprite RankSprite;
    public UISprite Sex;
    public UITexture Icon;

    bool IsAttention;
    RetRoomMatchList.RoomMatchData Info;
    public void Awake()
    {
        // Guarding on r keeps the tween finish callback from being added twice if Awake runs
        // again.
        if (r == null)
        {
            r = GetComponent<UIReference>();
            Back = r.Get<UISprite>(0);
            Attention = r.ObjectList[1];
            NGUITools.AddMissingComponent<MyUIButtonListener>(Attention).onClick = AttentionClick;
            AttentionTweens = Attention.GetComponentsInChildren<UITweener>();
            AttentionTween = r.Get<UIPlayTween>(2);
            AttentionTween.onFinished.Add(new EventDelegate(OnFinishAttention));
            AttentionLabel = r.Get<UILabel>(3);
            AttentionSprite = r.Get<UISprite>(4);
            UserName = r.Get<UILabel>(5);
            Name = r.Get<UILabel>(6);
            Wight = r.Get<UILabel>(7);
            EatNum = r.Get<UILabel>(8);
            RankLabel = r.Get<UILabel>(9);
            RankSprite = r.Get<UISprite>(10);
            Sex = r.Get<UISprite>(11);
            Icon = r.Get<UITexture>(12);
            NGUITools.AddMissingComponent<MyUIButtonListener>(Icon.gameObject).onClick = OnClickIcon;
        }
    }

    UIReference r;
    public void SetInfo(RetRoomMatchList.RoomMatchData Info)
    {
        if (Info == null)
        return;
        this.Info = Info;
        DXLoad.instance.DownLoadIcon((int)Info.Icon, Info.PassIcon, delegate(Texture2D tex)
        {
            Icon.mainTexture = tex;
        });
        RankLabel.color = Color.white;
        // The row for the local player uses the "xuanze_2" back and green text, and hides the
        // follow button because the row is the player's own.
        if (Info.Id == LocalDataManager.ID)
        {
            Back.spriteName = "xuanze_2";
            Back.color = Color.white;
            Name.color = new Color32(133, 156, 114, 255);
            EatNum.color = new Color32(133, 156, 114, 255);
            Wight.color = new Color32(133, 156, 114, 255);
            UserName.color = new Color32(133, 156, 114, 255);
            // Only ranks above 3 turn green; ranks 0 to 3 keep the white set above.
            if (Info.Rank > 3) RankLabel.color = new Color32(133, 156, 114, 255);
            Attention.SetActive(false);
        }
        else
        {
            Back.spriteName = "gs_1";
            Back.color = new Color32(133, 156, 114, 255);
            Name.color = new Color32(189, 219, 163, 255);
            UserName.color = Color.white;
            EatNum.color = Color.white;
            Wight.color = Color.white;
            Attention.SetActive(true);
        }
        if(Info.Rank == 0)
        {
            RankLabel.text = "--";
        }
        else
        {
           RankLabel.text = Info.Rank.ToString();
        }
        RankSprite.enabled = true;
        // Ranks 1 to 3 get the "diyi", "dier" and "disan" badges and move their label down; any
        // other rank, including 0 shown as "--", hides the badge.
        switch (Info.Rank)
        {
            case 1:
                RankSprite.spriteName = "diyi";
                RankLabel.transform.localPosition = new Vector3(0, - 11, 0);
                break;
            case 2:
                RankSprite.spriteName = "dier";
                RankLabel.transform.localPosition = new Vector3(0, -6, 0);
                break;
            case 3:
                RankSprite.spriteName = "disan";
                RankLabel.transform.localPosition = new Vector3(0, -6, 0);
                break;
            default:
                RankSprite.enabled = false;
                break;
        }
        RankSprite.MakePixelPerfect();
        // The follow state is read from UINetData by Id, not from the match entry.
        SetAttention(UINetData.Instance.CheckIsFollows(Info.Id));
        UserName.text = Info.Account;
        Name.text = LanguageManager.GetLanguage((object)103) + Info.NickName;
        Sex.spriteName = ResNameTool.GetSex((int)Info.Sex);
        Wight.text = QQMath.GetWight(Info.Weight);
        EatNum.text = Info.EatNum.ToString();
    }

    public void OnClickIcon(GameObject go)
    {
        if (Info == null)
            return;
        PlayerMiniInfoUIPanel.Show(Info.Id, null, null, true);
    }

    void AttentionClick(GameObject obj)
    {
        if (!IsAttention)
        {
            // The request is sent only from an unfollowed row; a nonzero RetCode does nothing, so
            // the button stays unfollowed.
            NetworkUpdater.instance.HttpAddFollow((usercmd.RetErrorMsg err)=> {
                if(err.RetCode == 0)
                {
                    PlayAttention();
                    UINetData.Instance.SetFollows(Info.Id, true);
                }
            },Info.Id);
        }
    }
    public void PlayAttention()
    {
        if (AttentionTween != null)
        {
            AttentionTween.Play(true);
        }
    }
    /// <summary>
    /// Runs when the follow tween finishes and switches the button to its followed look after the
    /// animation.
    /// </summary>
    void OnFinishAttention()
    {
        if (Attention != null)
        {
            SetAttention(true);
        }
    }
    public void SetAttention(bool isAttention)
    {
        IsAttention = isAttention;
        AttentionSprite.enabled = !isAttention;
        UICenter.ResetTween(AttentionTweens);
        AttentionLabel.text = LanguageManager.GetLanguage((object)(IsAttention ? 238 : 1931));
        AttentionLabel.color = IsAttention ? Color.white : new Color(88.0f / 255.0f, 112.0f / 255.0f, 68.0f / 255.0f);
        // NGUI routes clicks through colliders, so turning the collider off stops a followed
        // button from receiving clicks, and AttentionClick only fires while the row is unfollowed.
        Attention.collider.enabled = !isAttention;
    }
}
