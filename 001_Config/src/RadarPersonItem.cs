/*
 * Shows one user from a usercmd.RetUser with sex, name card and follow state, and lets the viewer
 * open that user's mini info or change whether they follow. Awake wires the widgets from a
 * UIReference. Entry 0 opens the mini info and carries the PlayerNameItem, entry 1 is the account
 * label and name object, entry 2 is the sex sprite, entry 3 is the follow button and entry 4 is
 * the follow-state sprite. SetInfo stores the user and refreshes the widgets. FollowHandler sends
 * either a follow request or, after a confirmation box, an unfollow request; on success it updates
 * currUser.RelType and calls SetInfo again so the state sprite changes.
 */
using UnityEngine;

public class RadarPersonItem : BaseUIItem
{
    PlayerNameItem NameItem;

    public GameObject nameObj;
    public UILabel accountLabel;
    public UISprite sexSp;
    public GameObject otherfollowBtn;
    public UISprite followStateSp;

    public usercmd.RetUser currUser;

    public override void Awake()
    {
        base.Awake();
        var reference = GetComponent<UIReference>();
        if (reference != null)
        {
            reference.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = (go) =>
                {
                    if (currUser != null)
                    {
                        PlayerMiniInfoUIPanel.Show(currUser.Id);
                    }
                };
            NameItem = reference.ObjectList[0].AddMissingComponent<PlayerNameItem>();
            nameObj = reference.ObjectList[1];
            accountLabel = reference.ObjectList[1].GetComponent<UILabel>();
            sexSp = reference.ObjectList[2].GetComponent<UISprite>();
            otherfollowBtn = reference.ObjectList[3];
            otherfollowBtn.AddComponent<MyUIButtonListener>().onClick = FollowHandler;
            followStateSp= reference.ObjectList[4].GetComponent<UISprite>();
        }
    }

    /// <summary>
    /// checkIsFollow decides from RelType whether the viewer already follows. If not, a batch
    /// follow is sent with just this user's ID, and only the reply entry whose UID matches currUser
    /// updates the state and shows a message.
    /// </summary>
    void FollowHandler(GameObject go)
    {
        if (currUser != null)
        {
            if (!ResNameTool.checkIsFollow(currUser.RelType))
            {
                if (currUser != null)
                {
                    NetworkUpdater.instance.BatchAddFollow((info, err) =>
                    {
                        if (err == null)
                        {
                            foreach (var item in info.RetFollow)
                            {

                                if (item.UID == currUser.Id)
                                {
                                    currUser.RelType = item.RelType;
                                    SetInfo(currUser);
                                    PopMessageUIItem.Show(4171);
                                }
                            }
                        }
                    }, currUser.Id.ToString());
                }
            }
            else
            {
                MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("1826")
                                                , () =>
                                                {
                                                    NetworkUpdater.instance.HttpUnFollow((err) =>
                                                    {
                                                        // A RetCode of 0 counts as success. RelType is then
                                                        // set to 1 locally instead of being taken from a
                                                        // server value.
                                                        if (err.RetCode == 0)
                                                        {
                                                            currUser.RelType = 1;
                                                            SetInfo(currUser);
                                                            PopMessageUIItem.Show(1827);
                                                        }
                                                    }, (uint)currUser.Id);
                                                }
                                                , null
                                                , false
                                                , LanguageManager.GetLanguage(1828));
                MessageBoxUIPanel.instance.SetOKButtonColor(false);
            }
        }
    }

    /// <summary>
    /// With isMy true, the follow button and name object are hidden; the follow-state sprite is
    /// still updated from RelType either way.
    /// </summary>
    public void SetInfo(usercmd.RetUser user, bool isMy = false)
    {
        currUser = user;
        sexSp.spriteName = ResNameTool.GetSex((int)user.Sex);
        // The account string, not a display name, is passed to the name card.
        NameItem.SetInfo(user.VipCard, user.VipLevel, user.Account, user.Icon, user.PassIcon);
        if (isMy) {
            otherfollowBtn.SetActive(false);
            nameObj.SetActive(false);
        }else{
            otherfollowBtn.SetActive(true);
            nameObj.SetActive(true);
        }
        followStateSp.spriteName=ResNameTool.GetGuanZhuSpName(user.RelType);
    }
}
