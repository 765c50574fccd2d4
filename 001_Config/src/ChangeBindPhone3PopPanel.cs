/*
 * Third step of changing a bound phone. It shows the new number chosen in
 * ChangeBindPhone2PopPanel, asks the server to send a code to it, and submits the typed code
 * together with the device info and the old code held by ChangeBindPhone1PopPanel. The send time
 * and the number it was sent for are static, so a 62-second cooldown keeps running across closing
 * and reopening for the same number. Switching to a different number resets the cooldown. The send
 * button, Open and the countdown coroutine all read sendTime.
 */
using UnityEngine;
using System.Collections;
using usercmd;

public class ChangeBindPhone3PopPanel : BaseUIPopPanel
{
    private UILabel phoneNumberLabel;
    private UISprite getcodeSprite;
    private UILabel getcodelable;
    private UIInput bindingCode;
    private UILabel bindTipLabel;

    /// <summary>
    /// Number the current cooldown belongs to; Open compares it with the number chosen in step two.
    /// </summary>
    private static string lastPhoneNum = string.Empty;

    /// <summary>
    /// Starting at -100 makes Time.time - sendTime exceed 62 from launch, so the first send is
    /// always allowed.
    /// </summary>
    private static float sendTime = -100f;

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.ChangeBindPhone3PopPanel;
        UIReference reference = GetComponent<UIReference>();
        if (reference != null)
        {
            // Prefab UIReference slots are read by fixed index; slot 1 is both the get-code button
            // and its background sprite.
            phoneNumberLabel = reference.ObjectList[0].GetComponent<UILabel>();
            reference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = SendToPhoneBtn;
            getcodeSprite = reference.ObjectList[1].GetComponent<UISprite>();
            getcodelable = reference.ObjectList[2].GetComponent<UILabel>();
            bindingCode = reference.ObjectList[3].GetComponent<UIInput>();
            bindTipLabel = reference.ObjectList[4].GetComponent<UILabel>();
            ///--------------------添加点击事件
            reference.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                ExitHandler();
            };
            reference.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                // Back button returns to the second step.
                UICenter.instance.OpenPopPanel(UIPopPanelType.ChangeBindPhone2PopPanel);
            };
            reference.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = BindPhoneBtn;
        }

    }
    //退出按钮
    private void ExitHandler()
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }
    public override void Start()
    {
        base.Start();


    }


    public override void Close()
    {
        base.Close();
    }


    public override void Open()
    {
        base.Open();
        // A different number from last time discards the previous cooldown.
        if (lastPhoneNum != ChangeBindPhone2PopPanel.bindingPhoneStr)
        {
            sendTime = -100f;
            lastPhoneNum = ChangeBindPhone2PopPanel.bindingPhoneStr;
        }
        this.phoneNumberLabel.text = ChangeBindPhone2PopPanel.bindingPhoneStr;
        this.getcodeSprite.spriteName = "bg_yuanlv";
        this.getcodelable.text = LanguageManager.GetLanguage("4395");
        // Example: a code sent at Time.time 100 and the panel reopened at 130 gives 30 <= 62, so
        // the countdown resumes with about 32 seconds left.
        if (Time.time - sendTime <= 62)
        {
            StopAllCoroutines();
            StartCoroutine(showdelaygetcode(getcodeSprite, getcodelable));
        }
        // SendToPhoneBtn checks the cooldown itself, so reopening within 62 seconds sends nothing
        // new.
        SendToPhoneBtn(null);
    }
    //发送验证码
    void SendToPhoneBtn(GameObject go)
    {
        // sendTime is only updated when the reply has RetCode 0, so after a failed request the
        // button works again at once.
        if (Time.time - sendTime > 62)
        {
            NetworkUpdater.instance.ChangetelAskSecondCode((err) =>
            {
                if (err.RetCode == 0)
                {
                    //发送成功
                    Debuger.Log("已发送");
                    PopMessageUIItem.Show( LanguageManager.GetLanguage("1625"), PopMessageUIItem.PopType.Success);
                    sendTime = Time.time;
                    // Stopping first keeps at most one countdown writing to the label.
                    StopAllCoroutines();
                    StartCoroutine(showdelaygetcode(getcodeSprite, getcodelable));
                }
            }, ChangeBindPhone2PopPanel.bindingPhoneStr);
        }
    }

    IEnumerator showdelaygetcode(UISprite back, UILabel lable)
    { //点击后倒计时
        back.spriteName = "zd_kaishi";
        // Remaining time comes from sendTime, not a fixed 62, so a resumed countdown starts from
        // the right point. The loop removes one per one-second wait, while the label recomputes
        // from the clock each tick, scaled by 0.96 and truncated (at a fresh send: 62 * 0.96 =
        // 59.52, shown as 59).
        float time = 62 - Time.time + sendTime;
        while (time > 0)
        {
            lable.text = LanguageManager.GetLanguage("1621",((int)((62 - Time.time + sendTime) * 0.96f)));
            yield return new WaitForSeconds(1);

            time--;
        }
        // Once the count reaches zero, the button look and the label are restored.
        back.spriteName = "bg_yuanlv";
        lable.text = LanguageManager.GetLanguage("4396");
    }

    void BindPhoneBtn(GameObject go)
    {
        // Only the length is checked; fewer than 6 characters shows a message and sends nothing.
        if (bindingCode.value.Length < 6)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1619"), PopMessageUIItem.PopType.Success);
            return;
        }

        // On success all popups are closed via OpenPopPanel(None); on a non-zero RetCode the panel
        // stays open.
        NetworkUpdater.instance.ChangetelChangeTelSecondCode((err) =>
        {
            if (err.RetCode == 0)
            {
                PopMessageUIItem.Show( LanguageManager.GetLanguage("4403"), PopMessageUIItem.PopType.Success);
                //成功跳转
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            }
        }, bindingCode.value, NetworkUpdater.instance.GetDeviceInfo(), ChangeBindPhone1PopPanel.oldCode);

    }
}
