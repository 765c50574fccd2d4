/*
 * Sets a new password once UICenter.CheckPassword passes. The stored old hash and the MD5 of the
 * new text go to AccoptChangePasswd, and a RetCode 0 reply starts a fresh login with the account
 * and the plain new password. The success tip comes from tipNumber, which ChangeTitle changes when
 * RegisterPassword1PopPanel opens this panel.
 */
using System;
using UnityEngine;

public class RegisterPassword2PopPanel : BaseUIPopPanel
{
    private UIInput passwordInput;
    private UILabel passwordTitleLabel;
    private UILabel passwordTitle2Label;

    /// <summary>
    /// Assigned in Awake; RegisterPassword1PopPanel uses it to call ChangeTitle.
    /// </summary>
    public static RegisterPassword2PopPanel Instance;
    /// <summary>
    /// 4402 by default; after ChangeTitle it stays 4400 for the life of this instance.
    /// </summary>
    int tipNumber = 4402;
    public override void Awake()
    {
        base.Awake();
        Instance = this;
        base.curPanel = UIPopPanelType.RegisterPassword2PopPanel;
        UIReference reference = base.GetComponent<UIReference>();
        if (reference != null)
        {
            reference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (UnityEngine.GameObject go) => { 
                UICenter.instance.OpenPopPanel(UIPopPanelType.None); 
            };
            passwordInput = reference.ObjectList[2].GetComponent<UIInput>();
            Action<usercmd.RetErrorMsg> ok = err =>
            {
                if (err.RetCode == 0)
                {
                    NetworkUpdater.instance.HttpReqLogo(OnLoginFinish, LocalDataManager.PlayerAccount, passwordInput.value, 0, true);
                }
            };
			reference.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = (UnityEngine.GameObject go) => {
                if (!UICenter.CheckPassword(LocalDataManager.PlayerAccount, passwordInput.value))
                { return; }
                // The old password is sent as already stored; only the new one is hashed here.
                NetworkUpdater.instance.AccoptChangePasswd(ok, LocalDataManager.PlayerPassword, SecretInfo.ToMd5(passwordInput.value));
            };
            passwordTitleLabel = reference.ObjectList[4].GetComponent<UILabel>();
            passwordTitle2Label = reference.ObjectList[5].GetComponent<UILabel>();
        }
    }
	
	public void ChangeTitle()
	{
        if (passwordTitleLabel != null)
        {
            passwordTitleLabel.text = LanguageManager.GetLanguage(4397);
        }
        if (passwordTitle2Label != null)
        {
            passwordTitle2Label.text = LanguageManager.GetLanguage(1623);
        }
        tipNumber = 4400;
	}

    public void OnLoginFinish(usercmd.RetLoginMsg login, usercmd.RetErrorMsg msg)
    {
        // A failed login leaves the panel open with no message. On success the popup closes before
        // the login is recorded and the tip is shown.
        if (msg == null && login != null)
        {
            UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            PlayerHandle.Instance.OnRecordIDAndAccount(login, msg);
            msg = new usercmd.RetErrorMsg();
            msg.RetCode = 0;
            PopMessageUIItem.Show(LanguageManager.GetLanguage(tipNumber), PopMessageUIItem.PopType.Success, false);
            if (GameSettingPopPanel.Instant != null)
            {
                GameSettingPopPanel.Instant.TitleClick1(null);
            }
        }
    }
    public override void Start()
    {
        base.Start();
    }
    public override void Open()
    {
        base.Open();
    }
    public override void Close()
    {
        base.Close();
    }
}
