/*
 * A pop panel that changes the account name, checked against a phone number and a verification
 * code. CheckAccount validates the typed name and shows the first failing reason in a tip label.
 * SendToPhoneBtn requests a code, with a 62-second cooldown kept in sendTime, and showdelaygetcode
 * shows a countdown on the button while it runs. BindBtn checks all three inputs and asks for
 * confirmation. It then calls ResetAccount and logs in again with the new name and the stored
 * password, and OnLoginFinish pushes the result into cached player data. HttpRequest is a general
 * coroutine that posts key/value pairs to the account server and routes the "Err" code.
 */
using UnityEngine;
using System.Collections;
using usercmd;

public class ModifyUserNamePopPanel : BaseUIPopPanel
{
    private UIReference bindingRef;
    private UIPlayTween bindingPlayTween;

    private UIInput bindingAccount;
    private UIInput bindingPhoneNum;
    private UIInput bindingCode;
    private UISprite getcodeSprite;
    private UILabel getcodelable;
    private UILabel usernameTip;

    /// <summary>
    /// Set to the time of the last successful code request. Starting at -100 means that at startup
    /// Time.time - sendTime is already at least 100, which is more than 62, so no countdown runs on
    /// the first open.
    /// </summary>
    private float sendTime = -100;

    public override void Awake()
    {
        base.Awake();
        bindingRef = GetComponent<UIReference>();
        bindingPlayTween = GetComponent<UIPlayTween>();
        bindingRef.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = CloseBindingBtn;
        bindingRef.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = CloseBindingBtn;

        bindingAccount = bindingRef.ObjectList[1].GetComponent<UIInput>();
        bindingPhoneNum = bindingRef.ObjectList[3].GetComponent<UIInput>();
        bindingCode = bindingRef.ObjectList[4].GetComponent<UIInput>();
        bindingRef.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = SendToPhoneBtn;
        bindingRef.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = BindBtn;

        getcodeSprite = bindingRef.ObjectList[5].GetComponent<UISprite>();
        getcodelable = bindingRef.ObjectList[8].GetComponent<UILabel>();
        usernameTip = bindingRef.ObjectList[9].GetComponent<UILabel>();

    }
    void AccountSubmitComplete()
    {
        CheckAccount();
    }

    /// <summary>
    /// Trims the name in the input field itself, then checks it in order: empty (1878), length
    /// outside 4 to 14 (294), digits only (1877), unsafe text (246), filtered word (1874). The
    /// first check that fails sets the tip and returns false, and the tip is hidden only when every
    /// check passes.
    /// </summary>
    bool CheckAccount()
    {
        bindingAccount.value = UICenter.Trim(bindingAccount.value, true);
        int wordNumber = UICenter.GetStringCharLength(bindingAccount.value);
        if (wordNumber == 0)
        {
            usernameTip.gameObject.SetActive(true);
            usernameTip.text = LanguageManager.GetLanguage("1878");
            return false;
        }
        if (wordNumber > 14 || wordNumber < 4)
        {
            usernameTip.gameObject.SetActive(true);
            usernameTip.text = LanguageManager.GetLanguage("294");
            return false;
        }

        if (QQMath.isAllNumber(bindingAccount.value))
        {
            usernameTip.gameObject.SetActive(true);
            usernameTip.text = LanguageManager.GetLanguage("1877");
            return false;
        }
        if (!unsafeconfig.CheckTextSafe(bindingAccount.value))
        {
            usernameTip.gameObject.SetActive(true);
            usernameTip.text = LanguageManager.GetLanguage("246");
            return false;
        }
        if (QQMath.isHaveFilterWord(bindingAccount.value))
        {
            usernameTip.gameObject.SetActive(true);
            usernameTip.text = LanguageManager.GetLanguage("1874");
            return false;
        }
        usernameTip.gameObject.SetActive(false);
        return true;
    }

    public override void Open()
    {
        base.Open();
        bindingAccount.value = string.Empty;
        bindingCode.value = string.Empty;
        bindingPhoneNum.value = string.Empty;
        getcodeSprite.spriteName = "bg_yuanlv";
        getcodelable.text = LanguageManager.GetLanguage("1606");
        // The cooldown outlives Open because sendTime is a field, so reopening within 62 seconds
        // of a send restarts the countdown for the remaining time.
        if (Time.time - sendTime <= 62f)
        {
            StopAllCoroutines();
            StartCoroutine(showdelaygetcode(getcodeSprite, getcodelable));
        }
        // Clearing before adding keeps repeated Open calls from stacking several submit handlers.
        bindingAccount.onSubmit.Clear();
        bindingAccount.onSubmit.Add(new EventDelegate(AccountSubmitComplete));
        usernameTip.gameObject.SetActive(false);
    }

    void CloseBindingBtn(GameObject go = null)
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }


    void SendToPhoneBtn(GameObject go)
    {
        string phone = bindingPhoneNum.value;
        // Accepts only a phone string of exactly 11 characters. A request made during the cooldown
        // is ignored with no message.
        if (phone.Length == 11)
        {
            if (Time.time - sendTime > 62f)
            {
                NetworkUpdater.instance.AuthCodeNew(delegate (usercmd.RetErrorMsg err)
                {
                    if (err.RetCode == 0)
                    {
                        Debuger.Log("已发送");
                        PopMessageUIItem.Show(LanguageManager.GetLanguage("1625"), PopMessageUIItem.PopType.Success);
                        // The cooldown starts only when the server reports success, so a failed
                        // request can be tried again at once.
                        sendTime = Time.time;
                        StopAllCoroutines();
                        StartCoroutine(showdelaygetcode(getcodeSprite, getcodelable));
                    }
                },phone);
            }
        }
        else
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1622"), PopMessageUIItem.PopType.Success);
        }
    }


    void BindBtn(GameObject go)
    {
        if (!CheckAccount())
        {
            return;
        }
        // Checks run in order (name, 11-character phone, code of at least 6 characters) and stop
        // at the first failure.
        if (bindingPhoneNum.value.Length != 11)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1622"), PopMessageUIItem.PopType.Success);
            return;
        }
        if (bindingCode.value.Length < 6)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1619"), PopMessageUIItem.PopType.Success);
            return;
        }

        MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(4339,bindingAccount.value),
        () =>
        {
            NetworkUpdater.instance.ResetAccount(delegate (usercmd.RetErrorMsg err)
            {
                if (err.RetCode == 0)
                {
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("242"), PopMessageUIItem.PopType.Success);
                    // Logs in again with the new unescaped account name and the saved password;
                    // the ResetAccount call below receives the name URL-escaped.
                    NetworkUpdater.instance.HttpReqLogo(this.OnLoginFinish, bindingAccount.value, LocalDataManager.PlayerPassword, 0, true);
                }
            }, System.Uri.EscapeDataString(bindingAccount.value), bindingPhoneNum.value, bindingCode.value);
        });

    }

    /// <summary>
    /// Works only when there is no error and a login message exists. It records the login, closes
    /// the panel, writes the new account into the cached player info and refreshes the
    /// personal-center page when those objects exist.
    /// </summary>
    void OnLoginFinish(RetLoginMsg login, RetErrorMsg msg)
    {
        if (msg == null && login != null)
        {
            PlayerHandle.Instance.OnRecordIDAndAccountLogo(login, msg);
            CloseBindingBtn();
            if (UINetData.Instance.SelfPlayerDetailInfo != null)
            {
                UINetData.Instance.SelfPlayerDetailInfo.Account = bindingAccount.value;
            }
            if (PersonalCenterPanel.instance != null && PersonalCenterPanel.instance.PerInfoPage != null)
            {
                PersonalCenterPanel.instance.PerInfoPage.RefreshUI();
            }
        }
    }

    /// <summary>
    /// args alternate key and value, and an odd last argument is dropped because argLen is Length /
    /// 2; five args give two fields. A zero "Err" code runs ok, and any other code goes to
    /// ErrCodeTips.
    /// </summary>
    IEnumerator HttpRequest(string head, System.Action ok, params object[] args)
    {
        //请求
        string url = string.Empty;
        url = NetworkUpdater.AccountServer + head;

        MForm form = new MForm(url);
        int argLen = args.Length / 2;

        for (int i = 0; i < argLen; i++)
        {
            form.AddField(args[i * 2].ToString(), args[i * 2 + 1].ToString());
        }
        WWW www = new WWW(form.ToUString());
        Debuger.Log("[请求]" + www.url);

        yield return www;
        if (www.error == null && www.text != null)
        {
            Debuger.Log("[请求返回]" + www.text);

            LitJson.JsonData json = LitJson.JsonMapper.ToObject(www.text);
            uint code = uint.Parse(json["Err"].ToString());

            switch (code)
            {
                case 0:
                    if (ok != null)
                    {
                        ok();
                    }
                    break;
                default:
                    RetErrorMsg msg = null;
                    // Checks the raw response text for "Params"; when it is absent, ErrCodeTips
                    // receives a null message.
                    if (www.text.Contains("Params"))
                    {
                        msg = new RetErrorMsg();
                        msg.RetCode = code;
                        msg.Params = uint.Parse(json["Params"].ToString());
                    }
                    NetworkUpdater.ErrCodeTips(code, msg);
                    break;
            }
        }
        else
        {
            Debuger.Log("[请求返回]" + www.error);
        }
    }

    /// <summary>
    /// Switches the button to its countdown look and loops once per second while time, the seconds
    /// left in the 62-second window, stays above zero.
    /// </summary>
    IEnumerator showdelaygetcode(UISprite back, UILabel lable)
    {
        back.spriteName = "zd_kaishi";
        // Remaining seconds = 62 - (Time.time - sendTime); a code sent 2 seconds ago gives 60.
        float time = 62f - Time.time + sendTime;
        while (time > 0)
        {
            // Shows the remaining seconds scaled by 0.96 and truncated, so 60 seconds left
            // displays as 57.
            lable.text = LanguageManager.GetLanguage("1621", (int)((62f - Time.time + sendTime) * 0.96f));
            yield return new WaitForSeconds(1f);
            time--;
        }
        back.spriteName = "bg_yuanlv";
        lable.text = LanguageManager.GetLanguage("1606");
    }
}
