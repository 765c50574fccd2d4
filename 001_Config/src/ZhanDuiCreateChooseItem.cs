/*
 * Fills one list entry with a corp's logo, level frame and name, plus its leader's icon, sex
 * sprite and account, and wires three clickable parts of it. Awake resolves the widgets by fixed
 * positions in the UIReference list, so it must run before SetInfo. SetInfo stores the corp and
 * user. The click handlers then act on that stored data: one opens the corp's main panel, one
 * opens the player mini-info panel, and one opens a private chat through siliao.
 */
using UnityEngine;
using usercmd;

public class ZhanDuiCreateChooseItem : MonoBehaviour
{
    UITexture corpIcon;
    UITexture corpIconBox;
    UILabel corpName;
    UITexture Icon;
    UISprite Sex;
    UILabel Name;
    usercmd.CorpUser curUserInfo;
    usercmd.CorpInfo curCorpInfo;
    public void Awake()
    {
        UIReference Reference = GetComponent<UIReference>();
        if (Reference != null)
        {
            corpIcon = Reference.ObjectList[0].GetComponent<UITexture>();
            // The handlers read curCorpInfo and curUserInfo when clicked, not at Awake, so they
            // act on whatever SetInfo last stored.
            NGUITools.AddMissingComponent<MyUIButtonListener>(Reference.ObjectList[0]).onClick = (go) =>
            {
                ZhanDuiMainPanel.Show(curCorpInfo.CorpId);
            };

            corpIconBox = Reference.ObjectList[1].GetComponent<UITexture>();
            corpName = Reference.ObjectList[2].GetComponent<UILabel>();
            Reference.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                siliao();
            };
            Icon = Reference.ObjectList[4].GetComponent<UITexture>();
            NGUITools.AddMissingComponent<MyUIButtonListener>(Reference.ObjectList[4]).onClick = (go) =>
            {
                PlayerMiniInfoUIPanel.Show(curUserInfo.Id, null, null, true);
            };
            Sex = Reference.ObjectList[5].GetComponent<UISprite>();
            Name = Reference.ObjectList[6].GetComponent<UILabel>();
        }
    }

    public void SetInfo(CorpInfo cinfo, usercmd.CorpUser cuser)
    {
        curUserInfo = cuser;
        curCorpInfo = cinfo;

        DXLoad.instance.DownLoadZhanDuiIcon(cinfo.ClassicLogo,cinfo.Logo,tex=> {
            corpIcon.mainTexture = tex;
        });
        // The frame texture is chosen by corp level; for example, level 3 loads the resource named
        // zdbox_3.
        corpIconBox.mainTexture = ResManager.GetResouse<Texture2D>("zdbox_"+cinfo.Level);
        corpName.text = cinfo.Name;

        #region 队长icon
        DXLoad.instance.DownLoadIcon((int)cuser.Icon,cuser.PassIcon,  tex =>
        {
            Icon.mainTexture = tex;
        });
        Sex.spriteName = ResNameTool.GetSex((int)cuser.Sex);
        Name.text = cuser.Account;
        #endregion
    }

    void siliao()
    {
        // Clicking before SetInfo has supplied a user does nothing.
        if (curUserInfo == null )
        {
            return;
        }
        // Chat permission is checked first. Only on success is the private contact set, and only
        // after that callback are ZhanDuiAction set, the pop panel replaced and the chat tab
        // selected.
        chatspace.ChatModule.Instance.ToReqChatPower(0, curUserInfo.Id, succ =>
        {
            if (succ)
            {
                chatspace.ChatData.Instance.SetCurContact(chatspace.ChatType.Private, string.Empty, curUserInfo.Id, () =>
                {
                    ChatWindowPanel.ZhanDuiAction = true;
                    UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                    GameCenterPanel.Instance.SetCurTable(1);
                });
            }
        });
    }
}
