/*
 * Fills a watched-player card from a WatchedPlayer. PlayerNameItem gets the VIP, account and icon
 * fields, and the card also shows the sex sprite, a rank display built from level and score, and a
 * localized watcher count. Awake maps UIReference slots 0–5 and must run before SetInfo.
 */
using UnityEngine;
using usercmd;

public class GuanZhanPlayerItem : BaseUIItem
{
    #region 头像
    UITexture iconSp;
    #endregion
    #region 昵称
    UILabel nameLabel;
    #endregion
    #region 观战人数
    UILabel guanzhanNumLabel;
    #endregion

    /// <summary>
    /// 显示段位
    /// </summary>
    LevelItem level;

    PlayerNameItem NameItem;

    UISprite sexSp;

    public override void Awake()
    {
        base.Awake();
        UIReference r = GetComponent<UIReference>();
        if(r != null)
        {
            iconSp = r.ObjectList[0].GetComponent<UITexture>();

            nameLabel = r.ObjectList[1].GetComponent<UILabel>();

            guanzhanNumLabel = r.ObjectList[2].GetComponent<UILabel>();

            // NGUI's AddMissingComponent reuses an existing PlayerNameItem instead of adding a
            // duplicate.
            NameItem = r.ObjectList[3].AddMissingComponent<PlayerNameItem>();

            GameObject go = r.ObjectList[4];
            // LevelItem is added unconditionally, unlike the name item above.
            level = go.AddComponent<LevelItem>();

            sexSp = r.ObjectList[5].GetComponent<UISprite>();
        }
    }

    public void SetInfo(usercmd.WatchedPlayer data)
    {
        // A null player leaves the card's previous content visible.
        if(data != null)
        {
            NameItem.SetInfo(data.VipCard, data.VipLevel, data.Account, data.Icon, data.PassIcon);

            sexSp.spriteName = ResNameTool.GetSex((int)data.Sex);

            // Level and Scores are passed together to the rank display.
            level.SetInfo(data.Level, data.Scores);

            // WatchNum fills the same localized format text used by the other cards.
            guanzhanNumLabel.text = LanguageManager.GetLanguage((int)DownTxtType.DTT_10000390,
                data.WatchNum.ToString());
        }
    }
}
