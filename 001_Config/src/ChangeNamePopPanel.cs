/*
 * Login pop-up. Awake wires four ChangeNumButtons, with this panel as their shared target. Finish
 * rejects an empty account or password after UICenter.Trim, and Login sends them through
 * HttpReqLogo. The reply goes to OnOtherLoginFinishOk when one is set, otherwise to PlayerHandle.
 * The pop-up closes only when there is no error and a login record came back.
 */
using System;
using UnityEngine;
using usercmd;

// The account login / switch dialog: account and password, guest login, find password.
public class ChangeNamePopPanel : BaseUIPopPanel
{
    public enum ChangeType
    {
        ChangeAccount,
    }

    /// <summary>
    /// Points to the last panel that ran Awake.
    /// </summary>
    public static ChangeNamePopPanel instance;
    public static ChangeType type = ChangeType.ChangeAccount;
    /// <summary>
    /// ClosePanel clears this flag whenever the pop-up closes through it.
    /// </summary>
    public static bool ForceOpen;
    /// <summary>
    /// Prefills the account field on every Open, while the password field is always emptied.
    /// </summary>
    public static string InputNameString = string.Empty;
    // 设置页等自己处理登录结果，否则交给PlayerHandle
    public static Action<RetLoginMsg, RetErrorMsg> OnOtherLoginFinishOk;

    public UIInput inputName;
    public UIInput inputPassword;

    public override void Awake()
    {
        base.Awake();
        instance = this;
        curPanel = UIPopPanelType.ChangeName;
        // This is the static target of every ChangeNumButton, so it must be set before any of them
        // is clicked.
        ChangeNumButton.SelfPanel = this;
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            inputName = r.ObjectList[0].GetComponent<UIInput>();
            inputPassword = r.ObjectList[1].GetComponent<UIInput>();
            Add<ChangeNumButton>(r.ObjectList[2]).Button = ChangeNumButton.ButtonType.Close;
            Add<ChangeNumButton>(r.ObjectList[3]).Button = ChangeNumButton.ButtonType.Finish;
            Add<ChangeNumButton>(r.ObjectList[4]).Button = ChangeNumButton.ButtonType.Visitor;
            Add<ChangeNumButton>(r.ObjectList[5]).Button = ChangeNumButton.ButtonType.FindPassword;
        }
    }

    public override void Open()
    {
        base.Open();
        inputName.value = InputNameString;
        inputPassword.value = string.Empty;
    }

    public void ClosePanel()
    {
        ForceOpen = false;
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }

    public void Finish()
    {
        string account = UICenter.Trim(inputName.value, true);
        string password = UICenter.Trim(inputPassword.value, true);
        if (account.Length == 0)
        {
            PopMessageUIItem.Show(1878);
            return;
        }
        if (password.Length == 0)
        {
            PopMessageUIItem.Show(271);
            return;
        }
        // The last argument is 0 here; Visitor passes 1 with an empty account and password.
        Login(account, password, 0);
    }

    // 游客: 不带账号登录，服务器新建账号
    public void Visitor()
    {
        Login(string.Empty, string.Empty, 1);
    }

    public void FindPassword()
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.FindPasswordPopPanel);
    }

    void Login(string account, string password, int newAccount)
    {
        NetworkUpdater.instance.HttpReqLogo((login, err) =>
        {
            if (OnOtherLoginFinishOk != null)
            {
                OnOtherLoginFinishOk(login, err);
            }
            else
            {
                PlayerHandle.Instance.OnRecordIDAndAccount(login, err);
            }
            if (err == null && login != null)
            {
                ClosePanel();
            }
        }, account, password, newAccount);
    }
}
