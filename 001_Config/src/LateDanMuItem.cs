/*
 * Draws one chat bullet line from a Barrage message: the sender's sex icon, name and text, over a
 * background sized to the text. Clicking the background opens the sender's mini profile. The block
 * button opens a popup; accepting it and then a confirm box adds the sender to the ban list. Both
 * handlers read the message stored by SetInfo and do nothing when it or its Watcher is null.
 */
using UnityEngine;
using usercmd;
using System;

/// <summary>
/// 弹幕组件
/// </summary>

public class LateDanMuItem : BaseUIItem
{
    //头像
    public UISprite iconSp;
    public UILabel titleLabel;
    public UISprite bgSp;
    //黑名单按钮
    public GameObject addBlackBtn;

    //当前信息
    private Barrage currMsg;

    public override void Awake()
    {
        base.Awake();
        UIReference uiReference = GetComponent<UIReference>();
        if (uiReference != null)
        {
            iconSp = uiReference.Get<UISprite>(0);
            titleLabel = uiReference.Get<UILabel>(1);
            // The label grows in height with the text. The background, pivoted at its top left, is
            // later sized from the label, so it grows downward.
            titleLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            titleLabel.spacingY = 4;
            bgSp = uiReference.Get<UISprite>(2);
            bgSp.pivot = UIWidget.Pivot.TopLeft;
            addBlackBtn = uiReference.ObjectList[3];
            addBlackBtn.AddComponent<MyUIButtonListener>().onClick = AddBlackHandler;

            bgSp.gameObject.AddComponent<MyUIButtonListener>().onClick = MainClick;
        }
    }

    //设置数据
    public void SetInfo(usercmd.Barrage msg)
    {
        currMsg = msg;
        if (msg != null && msg.Watcher != null)
        {
            // VIP status needs both a card and a level. VIP names get their colouring from
            // GameUtils; other names get an NGUI colour tag around the name only.
            bool isHaveVip = msg.Watcher.VipCard != 0 && msg.Watcher.VipLevel != 0;
            if (isHaveVip)
            {
                titleLabel.text = msg.Watcher.NickName + ":" + msg.Content;

                GameUtils.SetDanMuVipColor(isHaveVip, titleLabel, Color.white, UILabel.Effect.None);
            }
            else
            {
                titleLabel.text = "[00FF00]" + msg.Watcher.NickName + ":[-]" + msg.Content;
            }
            iconSp.spriteName = "Sex_" + msg.Watcher.Sex;
            // Adds 20 units of padding over the text, so a 56-high label gives a 76-high
            // background. The 400-wide collider keeps the whole line clickable.
            bgSp.height = titleLabel.height + 20;

            bgSp.GetComponent<BoxCollider>().size = new Vector3(400, bgSp.height);
        }
    }

    //点击事件
    public void MainClick(GameObject go)
    {
        if( currMsg != null && currMsg.Watcher != null)
        {
            PlayerMiniInfoUIPanel.Show(currMsg.Watcher.UID, null, null, true);
        }
    
    }

    private void AddBlackHandler(GameObject go)
    {
        if (currMsg != null && currMsg.Watcher != null)
        {
            string add_blackStr = LanguageManager.GetLanguage("1891");
            var uid = currMsg.Watcher.UID;
            Action clickFunc = delegate ()
            {
                // Trying to block oneself stops here with a message.
                if (LocalDataManager.ID == uid)
                {
                    PopMessageUIItem.Show(LanguageManager.GetLanguage(4049), PopMessageUIItem.PopType.Success);
                    return;
                }

                MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(1907), delegate ()
                {
                    // Adds the ban through NetworkUpdater, showing a success message on RetCode 0,
                    // and also sends an AddBanUser message with the same UID.
                    NetworkUpdater.instance.AddBanList(new Action<RetErrorMsg>((RetErrorMsg err) =>
                    {
                        if (err.RetCode == 0)
                        {
                            PopMessageUIItem.Show(LanguageManager.GetLanguage(242), PopMessageUIItem.PopType.Success);
                        }
                    }), uid);

                    AddBanUser msg = new AddBanUser();
                    msg.UID = uid;
                    NetManager.instance.Send((ushort)MsgType.AddBanUser, msg);
                });
            };

            // Converts the button's world position to UI units by subtracting UICenter's position
            // and dividing by the root's x scale. A fixed offset for the popup is then added.
            Vector3 vecPos = (addBlackBtn.transform.position - UICenter.instance.transform.position) / UIRoot.list[0].transform.localScale.x + new Vector3(89, 28, 0);
            OtherUIPanel.Show(vecPos, add_blackStr, clickFunc);
        }
    }

    //释放
    public void Dispose()
    {

    }
}
