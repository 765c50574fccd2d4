/*
 * Runs the first step of account registration and works like the recovery code panel. The bound
 * phone number is shown, a code can be requested at most once per 62 seconds through
 * AccoptAskTelCode, and a typed code of at least 6 characters is checked with AccoptSubmitTelCode.
 * Acceptance opens RegisterAccount2PopPanel; unlike the recovery panel, this one does not keep the
 * code.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RegisterAccount1PopPanel : BaseUIPopPanel
{
    private UILabel phoneNumberLabel;
    private UISprite getcodeSprite;
    private UILabel getcodelable;
    private UIInput bindingCode;
    private UISprite BindBtnSp;

    /// <summary>
    /// Static per class, so this throttle is separate from ForgetPassword1PopPanel's. The -100
    /// start lets the first request through, because Time.time - sendTime begins at 100 or more.
    /// </summary>
    static float sendTime = -100;
    public override void Awake()
    {
        base.Awake();
        base.curPanel = UIPopPanelType.RegisterAccount1PopPanel;
        UIReference reference = base.GetComponent<UIReference>();
        if (reference != null)
        {
            // Slots 0 to 5 map, in order, to the phone label, code button, its label, code input,
            // close button and confirm button.
            phoneNumberLabel = reference.ObjectList[0].GetComponent<UILabel>();
            reference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = SendToPhoneBtn;
            getcodeSprite = reference.ObjectList[1].GetComponent<UISprite>();
            getcodelable = reference.ObjectList[2].GetComponent<UILabel>();
            bindingCode = reference.ObjectList[3].GetComponent<UIInput>();
            reference.ObjectList[4].AddComponent<MyUIButtonListener>().onClick =
                (UnityEngine.GameObject go) => { ExitHandler(); };
            BindBtnSp = reference.ObjectList[5].GetComponent<UISprite>();
            reference.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = BindPhoneBtn;

        }
    }
    void ExitHandler()
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }
    public override void Start()
    {
        base.Start();
    }

    public override void Open()
    {
        base.Open();
        getcodeSprite.spriteName = "bg_yuanlv";
        getcodelable.text = LanguageManager.GetLanguage("4395");
        // Reopening inside the window resumes the countdown from the static sendTime instead of
        // keeping the reset state set just above.
        if (Time.time - sendTime <= 62)
        {
            StopAllCoroutines();
            StartCoroutine(showdelaygetcode(getcodeSprite, getcodelable));
        }
        NetworkUpdater.instance.ChangetelAskTel((usercmd.UserTel tel, usercmd.RetErrorMsg err) =>
        {
            if (err == null)
            {
                phoneNumberLabel.text = tel.Tel;
            }
        });
        AddNextStep();
        BindBtnSp.spriteName = "zd_kaishi";
    }

    void AddNextStep()
    {
        // Cleared before adding, so reopening the panel leaves one handler rather than several.
        bindingCode.onChange.Clear();
        bindingCode.onChange.Add(new EventDelegate(new EventDelegate.Callback(() =>
        {
            if (bindingCode.value.Length > 0)
            {
                BindBtnSp.spriteName = "bg_yuanlv";
            }
            else
            {
                BindBtnSp.spriteName = "zd_kaishi";
            }
        })));
    }

    public override void Close()
    {
        base.Close();
    }
    private void BindPhoneBtn(GameObject go)
    {
        if (bindingCode.value.Length == 0)
        {
            return;
        }
        // Codes shorter than 6 characters show message 1619; empty input returns with no message.
        if (bindingCode.value.Length < 6)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1619"), PopMessageUIItem.PopType.Success, false);
            return;
        }
        NetworkUpdater.instance.AccoptSubmitTelCode(err =>
        {
            if (err.RetCode == 0)
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.RegisterAccount2PopPanel);
            }
        }, NetworkUpdater.instance.GetDeviceInfo(), bindingCode.value);

    }

    private void SendToPhoneBtn(GameObject go)
    {
        // Taps are dropped until 62 seconds have passed. Only a RetCode 0 reply updates sendTime
        // and starts the countdown.
        if (Time.time - sendTime > 62)
        {
            NetworkUpdater.instance.AccoptAskTelCode(err =>
            {
                if (err.RetCode == 0)
                {
                    Debuger.Log("已发送");
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("1625"), PopMessageUIItem.PopType.Success, false);
                    sendTime = Time.time;
                    StopAllCoroutines();
                    StartCoroutine(showdelaygetcode(getcodeSprite, getcodelable));
                }
            });
        }
    }

    IEnumerator showdelaygetcode(UISprite back, UILabel lable)
    {
        back.spriteName = "zd_kaishi";
        // Seconds left in the window; the loop ends after that many one-second waits. Example: 10
        // seconds after sending, time is 52 and the label shows (int)(52*.96)=49.
        float time = 62 - Time.time + sendTime;
        while (time > 0)
        {
            lable.text = LanguageManager.GetLanguage("1621", (int)((62 - Time.time + sendTime) * .96));
            yield return new WaitForSeconds(1);
            time--;
        }
        back.spriteName = "bg_yuanlv";
        lable.text = LanguageManager.GetLanguage("4396");
    }
}
