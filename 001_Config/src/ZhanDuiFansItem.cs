/*
 * Fills one row of a fan list from a RetFansList.FanUser record: name, sign, sex, game state and
 * level, plus a marker shown only for relation type 4. Clicking the icon opens the player's mini
 * info panel with CheckFollow as callback, so the marker can be re-read from there.
 */
using UnityEngine;
public class ZhanDuiFansItem : MonoBehaviour
{
    PlayerNameItem NameItem;
    UILabel SignLable;
    UISprite SexSprite;
    UITexture Icon;
    UISprite State;
    GameObject FriendGO;
    LevelItem Level;
    UILabel StateLable;
    usercmd.RetFansList.FanUser curUser;

    public void Awake()
    {
        UIReference reference = this.gameObject.GetComponent<UIReference>();
        if (null != reference)
        {

            NameItem = reference.ObjectList[0].AddMissingComponent<PlayerNameItem>();
            SignLable = reference.ObjectList[1].GetComponent<UILabel>();
            SexSprite = reference.ObjectList[3].GetComponent<UISprite>();
            Icon = reference.ObjectList[5].GetComponent<UITexture>();
            reference.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = (g) =>
            {
                if (curUser != null)
                {
                    PlayerMiniInfoUIPanel.Show(curUser.Id, CheckFollow, null, true);
                }
            };
            State = reference.ObjectList[6].GetComponent<UISprite>();
            FriendGO = reference.ObjectList[9];
            StateLable = reference.ObjectList[7].GetComponent<UILabel>();
            Level = reference.ObjectList[4].AddComponent<LevelItem>();
        }
    }

    public void SetInfo(usercmd.RetFansList.FanUser user)
    {
        curUser = user;
        NameItem.SetInfo(user.VipCard, user.VipLevel, user.Account, user.Icon, user.PassIcon);
        // A null or empty sign shows a default language text.
        SignLable.text = string.IsNullOrEmpty(user.Sign) ? LanguageManager.GetLanguage(189) : user.Sign;
        SexSprite.spriteName = ResNameTool.GetSex((int)user.Sex);
        // The relation is stored in UINetData first, and CheckFollow reads it back from there
        // rather than from the record.
        UINetData.Instance.SetFollows(user.Id, user.RelType);
        CheckFollow();
        StateLable.text = ResNameTool.GetGameStateStr(user.State);
        State.enabled = false;
        Level.SetInfo(user.Level, user.Scores);
    }
    public void CheckFollow()
    {
        // Needs SetInfo to have run, since curUser is read directly; the record's RelType is
        // overwritten with the stored value.
        curUser.RelType = UINetData.Instance.GetFollowsType(curUser.Id);
        FriendGO.SetActive(curUser.RelType == 4);
    }
}
