/*
 * Second step of phone binding: it shows the number chosen in
 * RegisterPhone1PopPanel.bindingPhoneStr, requests a verification code for that number, and binds
 * the phone once the user types the code. Code requests are rate-limited by the static
 * lastPhoneNum and sendTime, which outlive any one panel, so reopening within 62 seconds of a
 * successful request resumes the countdown instead of sending again. Open resets that limit when
 * the number has changed and then calls SendToPhoneBtn itself, so a code is requested on open. A
 * successful bind triggers a login with a freshly generated password, and OnLoginFinish closes the
 * popup and hooks a profile refresh.
 */
using UnityEngine;

public class RegisterPhone2PopPanel : BaseUIPopPanel
{
    private UILabel phoneNumberLabel;

    private UISprite getcodeSprite;
    private UILabel getcodelable;
    private UIInput bindingCode;

    private UILabel bindTipLabel;
    private static string lastPhoneNum = string.Empty; //最后一次发送验证码的电话号码
    /// <summary>
    /// Starting at -100 makes Time.time - sendTime exceed 62 from the first frame (at Time.time 0
    /// the difference is 100), so the first request goes through.
    /// </summary>
    private static float sendTime = -100f; //最后一次发送验证码的时间

    public override void Awake()
    {
        base.Awake();

        curPanel = UIPopPanelType.RegisterPhone2PopPanel;

        // Controls come from UIReference.ObjectList by index: 0 number label, 1 send button (also
        // its sprite), 2 its caption, 3 code input, 4 tip label, 5 exit, 6 back to step one, 7
        // bind; the prefab must keep this order.
        var pf = base.GetComponent<UIReference>();
        if (pf != null)
        {
            phoneNumberLabel = pf.ObjectList[0].GetComponent<UILabel>();
            pf.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = this.SendToPhoneBtn;
            getcodeSprite = pf.ObjectList[1].GetComponent<UISprite>();
            getcodelable = pf.ObjectList[2].GetComponent<UILabel>();
            bindingCode = pf.ObjectList[3].GetComponent<UIInput>();
            bindTipLabel = pf.ObjectList[4].GetComponent<UILabel>();
            pf.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go) { ExitHandler(); };
            pf.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.RegisterPhone1PopPanel);
            };
            pf.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = this.BindPhoneBtn;
        }
    }

    #region Event

    private void ExitHandler()
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }

    #endregion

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

        // A number different from the last one a code went to clears the cooldown, so the new
        // number can get a code at once.
        if (lastPhoneNum != RegisterPhone1PopPanel.bindingPhoneStr)
        {
            sendTime = -100f;
            lastPhoneNum = RegisterPhone1PopPanel.bindingPhoneStr;
        }

        phoneNumberLabel.text = RegisterPhone1PopPanel.bindingPhoneStr;

        getcodeSprite.spriteName = "bg_yuanlv";
        getcodelable.text = LanguageManager.GetLanguage("4395");
        // Still inside the 62-second window: restart the countdown so the button shows the time
        // left; the SendToPhoneBtn call below then does nothing.
        if (Time.time - sendTime <= 62)
        {
            base.StopAllCoroutines();
            base.StartCoroutine(showdelaygetcode(getcodeSprite, getcodelable));
        }
        // SendToPhoneBtn ignores its argument, so null is fine here; this requests a code on every
        // open outside the cooldown.
        SendToPhoneBtn(null);
    }

    private void SendToPhoneBtn(GameObject go)
    {
        if (Time.time - sendTime > 62)
        {
            //发送验证资料
            NetworkUpdater.instance.AccoptAskBindCode(err =>
            {
                // Only a RetCode of 0 records sendTime and starts the countdown, so a failed
                // request leaves the button ready for an immediate retry.
                if (err.RetCode == 0u)
                {
                    Debuger.Log("已发送");
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("1625"), PopMessageUIItem.PopType.Success);
                    sendTime = Time.time;
                    // Stopping all coroutines first keeps a single countdown running on this
                    // panel.
                    base.StopAllCoroutines();
                    base.StartCoroutine(showdelaygetcode(getcodeSprite, getcodelable));
                }
            }, RegisterPhone1PopPanel.bindingPhoneStr);
        }
    }

    /// <summary>
    /// 发送验证码UI动画
    /// </summary>
    /// <returns></returns>
    private System.Collections.IEnumerator showdelaygetcode(UISprite back, UILabel lable)
    {
        back.spriteName = "zd_kaishi";
        // Remaining seconds = 62 - (Time.time - sendTime): sent at 10 and now 20 gives 52, so the
        // loop ticks about 52 times, once per second.
        float time = 62 - Time.time + sendTime;
        while (time > 0)
        {
            // The shown number is recomputed from Time.time each tick and scaled by 0.96 before
            // truncation: 52 seconds left shows 49 (52 × 0.96 = 49.92).
            lable.text = LanguageManager.GetLanguage("1621", new object[] { (int)((62 - Time.time + sendTime) * 0.96f) });
            yield return new WaitForSeconds(1);
            time -= 1;
        }
        back.spriteName = "bg_yuanlv";
        lable.text = LanguageManager.GetLanguage("4396");
    }

    /// <summary>
    /// 执行绑定
    /// </summary>
    /// <param name="go"></param>
    void BindPhoneBtn(GameObject go)
    {
        // Fewer than six characters stops here with a message and sends no request.
        if (bindingCode.value.Length < 6)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1619"), PopMessageUIItem.PopType.Success);
            return;
        }

        #region 临时使用-移除密码
        // Builds a one-off password: milliseconds since 1970-01-01 (both times local) followed by
        // the random number, hashed twice with SecretInfo.ToMd5 and cut to 24 characters.
        System.DateTime startTime = System.DateTime.Parse("1970-1-1");
        System.DateTime nowTime = System.DateTime.Now;
        byte[] rndBytes = new byte[4];
        using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
        {
            rng.GetBytes(rndBytes);
        }
        // ToUInt32 % 899999 lies in 0..899998, so rndNumber is always six digits, 100000..999998.
        int rndNumber = 100000 + (int)(System.BitConverter.ToUInt32(rndBytes, 0) % 899999u);
        string passwordStr = nowTime.Subtract(startTime).TotalMilliseconds.ToString() + rndNumber;
        passwordStr = SecretInfo.ToMd5(SecretInfo.ToMd5(passwordStr)).Substring(0, 24);
        #endregion

        // The bind request carries the code, device info, number and ToMd5 of passwordStr; on
        // RetCode 0 the raw 24-character passwordStr is used with LocalDataManager.PlayerAccount
        // to log in, with OnLoginFinish as the callback.
        NetworkUpdater.instance.AccoptBindTel(err =>
        {
            if (err != null)
            {
                if (err.RetCode == 0u)
                {
                    #region 临时登陆方式
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("4404"), PopMessageUIItem.PopType.Success);
                    NetworkUpdater.instance.HttpReqLogo(OnLoginFinish, LocalDataManager.PlayerAccount, passwordStr, 0, true);
                    #endregion
                }
            }
        }, bindingCode.value, NetworkUpdater.instance.GetDeviceInfo(), RegisterPhone1PopPanel.bindingPhoneStr, SecretInfo.ToMd5(passwordStr));
    }

    void OnLoginFinish(usercmd.RetLoginMsg login, usercmd.RetErrorMsg msg)
    {
        // Runs only for a login reply with no error message; otherwise nothing happens and the
        // popup stays open.
        if (msg == null && login != null)
        {
            PlayerHandle.Instance.OnRecordIDAndAccountLogo(login, msg);
            LocalDataManager.AddFirstPassword(LocalDataManager.PlayerPassword);
            UICenter.instance.OpenPopPanel(UIPopPanelType.None);

            // Assigning replaces any earlier OnSelfDetailInfo handler; when detail info arrives it
            // refreshes the name panel and the settings panel, each only if it currently exists.
            UINetData.Instance.OnSelfDetailInfo = () =>
            {
                if (BaseGameNameUIPanel.instance != null)
                {
                    BaseGameNameUIPanel.instance.PlayerInfo(UINetData.Instance.SelfPlayerDetailInfo);
                }
                if (GameSettingPopPanel.Instant != null)
                {
                    GameSettingPopPanel.Instant.TitleClick1(null);
                }
            };
        }
    }
}
