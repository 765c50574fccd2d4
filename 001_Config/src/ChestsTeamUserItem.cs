/*
 * One row in a team chest member list: SetInfo fills the avatar, name, gender and a chest-state
 * text from a server user record, and a click opens that player's mini info panel.
 */
using UnityEngine;

public class ChestsTeamUserItem : MonoBehaviour
{
    UITexture Icon;
    PlayerNameItem NameItem;
    UISprite Sex;
    UILabel ChestsState;
    private UIReference r;
    void Awake()
    {
        if (r == null)
        {
            r = GetComponent<UIReference>();

            NameItem = NGUITools.AddMissingComponent<PlayerNameItem>(r.ObjectList[0]);
            Sex = r.Get<UISprite>(1);
            ChestsState = r.Get<UILabel>(2);
            Icon = r.Get<UITexture>(3);
            gameObject.AddComponent<MyUIButtonListener>().onClick = ItemClick;
        }
    }

    usercmd.RetTeamBoxInfo.TBoxUser Info;
    public void SetInfo(usercmd.RetTeamBoxInfo.TBoxUser User, int openum)
    {
        if (User == null) return;
        Info = User;
        // The avatar loads asynchronously; the texture is replaced only when none is set or its
        // name differs.
        DXLoad.instance.DownLoadIcon((int)User.Icon, User.PassIcon, (Texture2D tex) =>
        {
            if (Icon.mainTexture == null || Icon.mainTexture.name != tex.name)
            {
                Icon.mainTexture = tex;
            }
        });

        NameItem.SetInfo(User.VipCard, User.VipLevel, User.Account);

        Sex.spriteName = ResNameTool.GetSex((int)Info.Sex);

        // States 0 and 1 share a text, and so do 4 and 5. State 3 picks one of two texts by
        // whether openum is positive, and any other value leaves the previous text.
        switch (User.BState)
        {
            case 0:
            case 1://未开宝箱
                ChestsState.text = LanguageManager.GetLanguage(4741);
                break;
            case 2://开箱中
                ChestsState.text = LanguageManager.GetLanguage(4919);
                break;
            case 3://已开箱
                ChestsState.text = LanguageManager.GetLanguage(openum > 0 ? 4857 : 7875);
                break;
            case 4://掉线
            case 5://已离开
                ChestsState.text = LanguageManager.GetLanguage(7874);
                break;
        }
    }
    void ItemClick(GameObject obj)
    {
        if (Info == null) return;
        // An Id of 0 has no player to show, so the click does nothing.
        if (Info.Id == 0)
        {
            return;
        }
        PlayerMiniInfoUIPanel.Show(Info.Id);
    }
}
