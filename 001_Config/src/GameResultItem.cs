/*
 * One row of a player list built from a RelationNode. It shows the name card, sex and relation
 * text, a praise button and a follow button, and opens the player's mini info when the icon is
 * clicked. SetInfo stores the node in curRData, which the click handlers later read for the player
 * id. Following runs in two steps: AttentionClick sends the request and on success plays the
 * Attention tween, and the tween's onFinished calls SetAttension(true) to show the followed state.
 */
using UnityEngine;
using usercmd;

public class GameResultItem : MonoBehaviour
{
    public UITexture Icon;
    public PlayerNameItem NameItem;
    public UILabel GameName;
    public UILabel DesLable;
    public UISprite Sex;
    public UISprite PraiseSprite;
    public UIPlayTween Attention;
    public UILabel AttentionLable;
    public UISprite AttentionSprite;
    public GameObject Root;

    public RetRelationList.RelationNode curRData;

    private bool isAttension;

    public void Awake() {
        UIReference r = GetComponent<UIReference>();
        if (r != null) {
            NameItem = NGUITools.AddMissingComponent<PlayerNameItem>(r.ObjectList[0]);
            GameName = r.ObjectList[1].GetComponent<UILabel>();
            Icon = r.ObjectList[2].GetComponent<UITexture>();
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                if (curRData != null)
                {
                    PlayerMiniInfoUIPanel.Show(curRData.Id);
                }
            };

            Attention = r.ObjectList[4].GetComponent<UIPlayTween>();
            // Applies the followed look only after the follow animation finishes, not at the
            // moment the request succeeds.
            Attention.onFinished.Add(new EventDelegate(() =>
            {
                SetAttension(true);
            }));

            PraiseSprite = r.ObjectList[5].GetComponent<UISprite>();
            r.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = PraiseClick;

            Sex = r.ObjectList[3].GetComponent<UISprite>();
            DesLable = r.ObjectList[7].GetComponent<UILabel>();

            r.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = AttentionClick;

            AttentionLable = r.ObjectList[8].GetComponent<UILabel>();

            AttentionSprite = r.ObjectList[9].GetComponent<UISprite>();

            Root = r.ObjectList[10].gameObject;
        }
    }

    public void SetInfo(RetRelationList.RelationNode data)
    {
        // A null node hides the row and leaves curRData unchanged.
        if (data == null)
        {
            Root.gameObject.SetActive(false);
            return;
        }
        if (!Root.activeSelf)
        {
            Root.gameObject.SetActive(true);
        }
        curRData = data;


        NameItem.SetInfo(data.VipCard, data.VipLevel, data.Account, data.Icon, data.PassIcon);
        GameName.text = data.Name;
        Sex.spriteName = ResNameTool.GetSex((int)data.Sex);
        DesLable.enabled = true;
        // Relation types 4, 5 and 7 share one text. Any type outside 1 to 7 leaves whatever text
        // the row showed before.
        switch (data.RelType)
        {
            case 1:
                DesLable.text = LanguageManager.GetLanguage(1867);
                break;
            case 2:
                DesLable.text = LanguageManager.GetLanguage(1868);
                break;
            case 3:
                DesLable.text = LanguageManager.GetLanguage(1869);
                break;
            case 4:
                DesLable.text = LanguageManager.GetLanguage(1870);
                break;
            case 5:
                DesLable.text = LanguageManager.GetLanguage(1870);
                break;
            case 6:
                DesLable.text = LanguageManager.GetLanguage(1871);
                break;
            case 7:
                DesLable.text = LanguageManager.GetLanguage(1870);
                break;
        }


        // The first sprite marks that free praises remain for this player, the second that none
        // remain.
        if (UINetData.Instance.getFreeLoveCount(data.Id) > 0)
            PraiseSprite.spriteName = "xihuan_1";
        else
            PraiseSprite.spriteName = "xihuan_2";


        SetAttension(UINetData.Instance.CheckIsFollows(data.Id));

    }

    public void PraiseClick(GameObject go)
    {
        // The prompt appears only while the local flag is 0 and no free praise is left. If the
        // message box's select option is ticked, the flag becomes 1 so later clicks skip the
        // prompt; either way the praise is sent from the callback.
        if (LocalDataManager.IsLoveUseNumTip == 0 && UINetData.Instance.getFreeLoveCount(curRData.Id) == 0)
        {
            MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("1797", 1), () =>
            {
                if (MessageBoxUIPanel.instance.bIsSelect)
                {
                    LocalDataManager.IsLoveUseNumTip = 1;
                }

                toPraise();
            });
        }
        else
        {
            toPraise();
        }
    }

    private void toPraise()
    {
        // On RetCode 0 the sprite switches to the no-free-praise look, the rank panel's praise
        // effect is moved onto this button and played, and the local free count is lowered by one.
        // On failure nothing changes.
        NetworkUpdater.instance.RetAddLove((err) =>
        {
            if (err.RetCode == 0)
            {
                PraiseSprite.spriteName = "xihuan_2";
                GameResultRankPanel.instance.PraisePlay.transform.position = PraiseSprite.transform.position;
                GameResultRankPanel.instance.PraisePlay.Play(true);

                UINetData.Instance.AddFreeLoveCount(curRData.Id, -1);
            }
        }, curRData.Id);
    }

    public void AttentionClick(GameObject go)
    {
        // Already-followed players are ignored, so this row never sends a second follow request.
        if (isAttension)
            return;
        NetworkUpdater.instance.HttpAddFollow((err) =>
        {
            if (err.RetCode == 0)
            {
                Attention.Play(true);
                // Records the follow locally at once; the label and sprite change later, when the
                // tween finishes.
                UINetData.Instance.SetFollows(curRData.Id, true);
            }
        }, curRData.Id);
    }

    /// <summary>
    /// 设置是否为关注
    /// </summary>
    public void SetAttension(bool isattension)
    {
        // Resets all tweens under Attention, inactive ones included, so the follow animation
        // starts from its beginning the next time it plays.
        UICenter.ResetTween(Attention.GetComponentsInChildren<UITweener>(true));
        isAttension = isattension;
        AttentionLable.text = LanguageManager.GetLanguage(isattension ? 238 : 1931);
        // Hides the follow sprite when followed and shows it otherwise.
        AttentionSprite.alpha = isattension ? 0 : 1;
    }
}
