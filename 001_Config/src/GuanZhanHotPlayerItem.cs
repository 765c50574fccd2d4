/*
 * Fills a hot-player or anchor card from a WatchedPlayer. PlayerNameItem gets the VIP, account and
 * icon fields, and the sex sprite and a localized watcher count are set as well. Awake maps
 * UIReference slots 0–5 and must run before SetInfo.
 */
using UnityEngine;
using usercmd;

/// <summary>
/// 观战人气主播
/// </summary>
public class GuanZhanHotPlayerItem : BaseUIItem
{
    PlayerNameItem NameItem;
    #region 头像
    UITexture iconSp;
    #endregion
    #region 昵称
    UILabel nameLabel;
    #endregion
    #region 观战人数
    UILabel guanzhanNumLabel;
    #endregion
    #region 观战按钮
    GameObject guanzhanBtn;
    #endregion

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

            guanzhanBtn = r.ObjectList[3];
            // NGUI's AddMissingComponent reuses a PlayerNameItem already on the object instead of
            // adding a second one.
            NameItem = r.ObjectList[4].AddMissingComponent<PlayerNameItem>();

            sexSp = r.ObjectList[5].GetComponent<UISprite>();
        }
    }

    public void SetInfo(usercmd.WatchedPlayer data)
    {
        // A null player leaves the card showing whatever it held before.
        if(data != null)
        {
            NameItem.SetInfo(data.VipCard, data.VipLevel, data.Account, data.Icon, data.PassIcon);

            sexSp.spriteName = ResNameTool.GetSex((int)data.Sex);

            // WatchNum is filled into the same localized format text the other cards use.
            guanzhanNumLabel.text = LanguageManager.GetLanguage((int)DownTxtType.DTT_10000390,
                         data.WatchNum.ToString());
        }

    }
}
