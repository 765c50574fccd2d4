/*
 * Shows one watch-list card as one of three child layouts: a watched player, a hot player or
 * anchor, or a corp. Awake must run before either SetInfo overload, because it fetches the child
 * layouts from UIReference slots 0–2 and the watch button from slot 3. Each SetInfo stores its
 * data and the GuanZhanType, shows the matching child and hides the other two. The click handlers
 * later branch on that stored type. For a corp, they start watching a random member's UID through
 * NetworkUpdater; for players, they use the stored player's UID.
 */
using UnityEngine;
using usercmd;
using System;

public class GuanZhanContentItem : BaseUIItem
{
    #region 预设克隆用物体
    GameObject PlayerItem;
    /// <summary>
    /// Script added to the first child layout, the one SetInfo uses for WatchPlayer.
    /// </summary>
    GuanZhanPlayerItem PlayerItemScript;

    GameObject CorpItem;
    GuanZhanCorpItem CorpItemScript;

    GameObject HotPlayerItem;
    GuanZhanHotPlayerItem HotPlayerItemSript;

    #endregion
    #region 观战按钮
    GameObject guanzhanBtn;
    #endregion
    /// <summary>
    /// 观战高手数据
    /// </summary>
    WatchedPlayer watchedPlayer = null;
    /// <summary>
    /// Each SetInfo overload writes only one of these two fields, so data of the other kind can
    /// linger; the handlers read only the field that matches the stored type.
    /// </summary>
    PlayCorpInfo playCorpInfo = null;

    /// <summary>
    /// Stays None until a SetInfo call; in that state both handlers take their non-corp branch.
    /// </summary>
    GuanZhanPanel.GuanZhanType _currGuanZhanType;

    public GuanZhanContentItem()
        : base()
    { }
    public override void Awake()
    {
        // Without a UIReference no fields are filled, and any later SetInfo call fails on the null
        // children.
        UIReference r = GetComponent<UIReference>();
        if(r != null)
        {
            PlayerItem = r.ObjectList[0];
            // Activating before AddComponent lets Unity run the added script's Awake right away,
            // so its own labels are wired before SetInfo reaches it.
            PlayerItem.SetActive(true);
            PlayerItemScript = PlayerItem.AddComponent<GuanZhanPlayerItem>();

            CorpItem = r.ObjectList[1];
            CorpItem.SetActive(true);
            CorpItemScript = CorpItem.AddComponent<GuanZhanCorpItem>();

            HotPlayerItem = r.ObjectList[2];
            HotPlayerItem.SetActive(true);
            HotPlayerItemSript = HotPlayerItem.AddComponent<GuanZhanHotPlayerItem>();

            guanzhanBtn = r.ObjectList[3];
            guanzhanBtn.AddComponent<MyUIButtonListener>().onClick = GuanZhanHandler;
            // A tap anywhere on the card body goes to the info handler; the watch button has a
            // listener of its own.
            gameObject.AddComponent<MyUIButtonListener>().onClick = ShowInfoHandler;
        }
    }
    /// <summary>
    /// 观战按钮点击事件
    /// </summary>
    void GuanZhanHandler(GameObject go)
    {
        if(_currGuanZhanType == GuanZhanPanel.GuanZhanType.WatchCorp)
        {
            // A null corp or an empty member list does nothing.
            if(playCorpInfo != null && playCorpInfo.PlayerList.Count > 0)
            {
                UInt64 uid = 0;
                // The integer overload of Random.Range excludes the upper bound: with 3 members,
                // index is 0, 1 or 2.
                int index = UnityEngine.Random.Range(0, playCorpInfo.PlayerList.Count);
                if(index < playCorpInfo.PlayerList.Count)
                {
                    uid = playCorpInfo.PlayerList[index];
                }
                else
                {
                    uid = playCorpInfo.PlayerList[0];
                }
                NetworkUpdater.instance.LoginWatchFriend(uid);
            }
        }
        else
        {
            if(watchedPlayer != null)
            {
                NetworkUpdater.instance.LoginWatchFriend(watchedPlayer.UID);
            }
        }
    }
    /// <summary>
    /// 信息点击事件
    /// </summary>
    void ShowInfoHandler(GameObject go)
    {
        // For corps a tap on the card body does nothing.
        if(_currGuanZhanType == GuanZhanPanel.GuanZhanType.WatchCorp)
        {
            //公会暂时不用打开公会选中信息
        }
        else
        {
            if(watchedPlayer != null)
            {
                PlayerMiniInfoUIPanel.Show(watchedPlayer.UID, null, null, true);
            }
        }
    }

    public void SetInfo(WatchedPlayer data, GuanZhanPanel.GuanZhanType currGuanZhanType)
    {
        watchedPlayer = data;
        _currGuanZhanType = currGuanZhanType;
        // For WatchCorp or None only the data and type are stored; the visible child layouts are
        // left as they were.
        if(currGuanZhanType == GuanZhanPanel.GuanZhanType.WatchPlayer)
        {
            PlayerItem.SetActive(true);
            CorpItem.SetActive(false);
            HotPlayerItem.SetActive(false);
            PlayerItemScript.SetInfo(data);
        }
        else if(currGuanZhanType == GuanZhanPanel.GuanZhanType.WatchHotPlayer ||
            currGuanZhanType == GuanZhanPanel.GuanZhanType.WatchAnchor)
        {
            PlayerItem.SetActive(false);
            CorpItem.SetActive(false);
            HotPlayerItem.SetActive(true);
            HotPlayerItemSript.SetInfo(data);
        }
    }

    public void SetInfo(PlayCorpInfo data, GuanZhanPanel.GuanZhanType currGuanZhanType)
    {
        playCorpInfo = data;
        _currGuanZhanType = currGuanZhanType;
        // With any other type this overload only stores the data and type.
        if(currGuanZhanType == GuanZhanPanel.GuanZhanType.WatchCorp)
        {
            PlayerItem.SetActive(false);
            CorpItem.SetActive(true);
            HotPlayerItem.SetActive(false);
            CorpItemScript.SetInfo(data);
        }
    }
}
