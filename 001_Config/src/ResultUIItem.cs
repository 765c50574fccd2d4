/*
 * Extends the ranking row for the result list with attention and praise buttons, an optional chat
 * button and a tappable avatar. The constructor goes through the base two-argument constructor,
 * which skips setup, so it calls Init itself before looking up the extra widgets under Info. The
 * CanUseChatInResult game config, read on every construction, decides whether chat shows and where
 * the attention button sits. SetRankData builds on the base fill: it picks the row background,
 * hides the buttons on the player's own row, and sets the follow and praise states. PlayAttention
 * plays the follow animation, and its finish calls SetAttention(true).
 */
using UnityEngine;
using chatspace;
using usercmd;
using Config.ConfigObj;

public class ResultUIItem : BaseRankUIItem
{
    public const string AttentionTex = "Attention_Small_";
    /// <summary>
    /// Static, so each new item overwrites it with the current config value for all items.
    /// </summary>
    public static bool CanUseChatInResult = false;
    GameObject Attention;
    GameObject ChatObj;
    UISprite Back;
    GameObject Praise;
    public UISprite PraiseSprite;
    public UIPlayTween startTween;
    public UIPlayTween attentionTween;
    UITweener[] startTweens;
    UITweener[] attentionTweens;
    UILabel AttentionLabel;
    UISprite AttentionSprite;
    public ResultUIItem(Transform trans, int index)
        : base(trans, index)
    {
        Init(trans);
        GameConfig gameConfig = GameConfig.Get("CanUseChatInResult");
        // The config Key is parsed as an integer, and any value above 0 enables chat; a missing
        // entry disables it. A non-numeric Key makes int.Parse throw.
        CanUseChatInResult = gameConfig == null ? false : int.Parse(gameConfig.Key) > 0;
        Attention = Find(Info, "Attention").gameObject;
        ChatObj = Find(Info, "Chat").gameObject;
        if (CanUseChatInResult)
        {
            Attention.transform.localPosition = new Vector3(435, 0, 0);
            ChatObj.SetActive(true);
        }
        else
        {
            Attention.transform.localPosition = new Vector3(475, 0, 0);
            ChatObj.SetActive(false);
        }
        Back = Info.parent.GetComponent<UISprite>();

        attentionTween = Attention.GetComponentInChildren<UIPlayTween>();
        attentionTweens = Attention.GetComponentsInChildren<UITweener>();
        AttentionLabel = Attention.transform.Find("Root/EatNum").GetComponent<UILabel>();
        AttentionSprite = Attention.transform.Find("Root/Sprite").GetComponent<UISprite>();

        ChatObj.AddMissingComponent<MyUIButtonListener>().onClick = ChatClick;
        if (attentionTween != null)
        {
            attentionTween.onFinished.Add(new EventDelegate(OnFinishAttention));
        }

        // Tapping the avatar opens mini info for anyone except the local player.
        NIcon.gameObject.AddMissingComponent<MyUIButtonListener>().onClick = (go) =>
        {
            if (Data != null && Data.ID != LocalDataManager.ID)
            {
                PlayerMiniInfoUIPanel.Show(Data.ID);
            }
        };

        // Both buttons get a GameResultRankButton that carries this row's index.
        var attentionRank = NGUITools.AddMissingComponent<GameResultRankButton>(Attention);
        attentionRank.Button = GameResultRankButton.ButtonType.Attention;
        attentionRank.SetIndex(index);

        Praise = Info.Find("Praise").gameObject;
        PraiseSprite = Info.Find("Praise/Sprite").GetComponent<UISprite>();
        startTween = Praise.GetComponentInChildren<UIPlayTween>();
        startTweens = Praise.GetComponentsInChildren<UITweener>();
        var praiseRank = NGUITools.AddMissingComponent<GameResultRankButton>(Praise);
        praiseRank.Button = GameResultRankButton.ButtonType.Praise;
        praiseRank.SetIndex(index);
    }

    public void PlayAttention()
    {
        Debuger.Log("PlayAttention" + (attentionTween != null));
        if (attentionTween != null)
        {
            attentionTween.Play(true);
        }
    }

    /// <summary>
    /// Tapping chat on your own row shows a message instead. Otherwise chat permission is requested
    /// first, and only on success is the contact set and table 1 selected.
    /// </summary>
    void ChatClick(GameObject go)
    {
        if (Data.ID == LocalDataManager.ID)
        {
            PopMessageUIItem.Show(7890);
            return;
        }
        Singleton<ChatModule>
            .Instance.ToReqChatPower(1,
            Data.ID, (succ) =>
            {
                if (succ)
                {
                    Singleton<ChatData>.Instance.SetCurContact(ChatType.Shortcut, string.Empty, Data.ID, () =>
                    {
                        GameCenterPanel.Instance.SetCurTable(1);
                    });
                }
            });
    }

    void OnFinishAttention()
    {
        if (Attention != null)
        {
            SetAttention(true);
        }
    }

    /// <summary>
    /// Resets the attention tweens, then records the state on Data, which must not be null. A
    /// followed row disables the collider and hides the sprite, so it cannot be tapped again.
    /// </summary>
    public void SetAttention(bool isAttention)
    {
        UICenter.ResetTween(attentionTweens);
        Data.IsAttention = isAttention;
        AttentionLabel.text = Data.IsAttention ? LanguageManager.GetLanguage("238") : LanguageManager.GetLanguage("1931");
        Attention.collider.enabled = !isAttention;
        AttentionSprite.alpha = isAttention ? 0 : 1;
    }

    public override void SetRankData(PlayerResultData data)
    {
        base.SetRankData(data);
        // The praise tweens are reset on every fill, even when the data is null.
        UICenter.ResetTween(startTweens);
        if (data != null)
        {
            Back.spriteName = data.isPlayer ? "xuanze_2" : "ltkd_1";
            // Follow state comes from the local follow list and replaces whatever value the data
            // carried.
            Data.IsAttention = UINetData.Instance.CheckIsFollows(data.ID);
            if (data.isPlayer)
            {
                Attention.SetActive(false);
                Praise.SetActive(false);
            }
            else
            {
                SetAttention(data.IsAttention);
                Attention.SetActive(true);
                Praise.SetActive(true);
                // A remaining free like count above 0 chooses the first praise sprite; otherwise
                // the second is used.
                if (UINetData.Instance.getFreeLoveCount(data.ID) > 0)
                {
                    PraiseSprite.spriteName = "xihuan_1";
                }
                else
                {
                    PraiseSprite.spriteName = "xihuan_2";
                }
            }
        }
        else
        {
            Back.spriteName = "ltkd_1";
        }
    }
}
