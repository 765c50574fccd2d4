/*
 * Lets the user pick a new account name. The name is trimmed and checked locally, then the server
 * reports whether it is taken. A taken name reveals a hidden block with two suggested names that
 * can be tapped into the input. A free name asks for confirmation, changes the account, then logs
 * in again with the new name and the stored password. A successful login closes the popup and
 * updates the cached player account.
 */
using System;
using UnityEngine;

public class RegisterAccount2PopPanel : BaseUIPopPanel
{
    private UIInput accountInput;
    private GameObject tuijianObj;
    private UILabel tuijian1Label;
    private UILabel tuijian2Label;

    public override void Awake()
    {
        base.Awake();
        base.curPanel = UIPopPanelType.RegisterAccount2PopPanel;
        UIReference reference = base.GetComponent<UIReference>();
        if (reference != null)
        {
            reference.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (UnityEngine.GameObject go) => {
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            };
            accountInput = reference.ObjectList[2].GetComponent<UIInput>();

            tuijianObj = reference.ObjectList[3];
            // The suggestion block stays hidden until the server reports a taken name.
            tuijianObj.SetActive(false);
            tuijian1Label = reference.ObjectList[5].GetComponent<UILabel>();
            // Both suggestion labels share UseAccountName, which copies the tapped label's text
            // into the input.
            tuijian1Label.gameObject.AddComponent<MyUIButtonListener>().onClick = UseAccountName;
            tuijian2Label = reference.ObjectList[6].GetComponent<UILabel>();
            tuijian2Label.gameObject.AddComponent<MyUIButtonListener>().onClick = UseAccountName;

            reference.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = SureHandler;
        }
    }

    void UseAccountName(UnityEngine.GameObject go)
    {
        if (go != null)
        {
            accountInput.value = go.GetComponent<UILabel>().text;
        }
    }
    void SureHandler(UnityEngine.GameObject go)
    {
        // The trimmed result is written back, so the checks, the request and the later login all
        // use the same name.
        accountInput.value = UICenter.Trim(accountInput.value,true);
        // Checks run in order and stop at the first failure: empty shows 1878, a length outside 4
        // to 14 shows 294, all digits shows 1877, a failed unsafeconfig check shows 246, and a
        // filter word shows 1874. Example: a name that GetStringCharLength counts as 2 stops at
        // 294.
        int len = UICenter.GetStringCharLength(accountInput.value);
        if (len == 0)
        {
            PopMessageUIItem.Show(1878);
            return;
        }
        if (len > 14 || len < 4)
        {
            PopMessageUIItem.Show(294);
            return;
        }
        if (QQMath.isAllNumber(accountInput.value))
        {
            PopMessageUIItem.Show(1877);
            return;
        }
        if (!unsafeconfig.CheckTextSafe(accountInput.value))
        {
            PopMessageUIItem.Show(246);
            return;
        }
        if (QQMath.isHaveFilterWord(accountInput.value))
        {
            PopMessageUIItem.Show(1874);
            return;
        }

        NetworkUpdater.instance.AccoptCheckAccount((usercmd.CheckAccountRet checkAccountRet, usercmd.RetErrorMsg err) =>
        {
            if (err == null && checkAccountRet != null)
            {
                if (checkAccountRet.Exist == true)
                {
                    if (tuijianObj != null)
                    {
                        tuijianObj.SetActive(true);
                    }
                    // Suggestions are filled only when at least two names come back; otherwise the
                    // labels keep their previous text.
                    if (checkAccountRet.Name != null && checkAccountRet.Name.Count >= 2)
                    {
                        tuijian1Label.text = checkAccountRet.Name[0];
                        tuijian2Label.text = checkAccountRet.Name[1];
                    }
                }
                else
                {
                    string title = LanguageManager.GetLanguage(8055, accountInput.value);
                    MessageBoxUIPanel.instance.Open(title, () =>
                    {
                        NetworkUpdater.instance.AccoptChangeAccount((usercmd.RetErrorMsg errInfo) =>
                        {
                            if (errInfo != null && errInfo.RetCode == 0)
                            {
                                PopMessageUIItem.Show(LanguageManager.GetLanguage("4405"), PopMessageUIItem.PopType.Success, false);
                                // Logs in with the new name and LocalDataManager.PlayerPassword.
                                // OnLoginFinish acts only on a reply without an error.
                                NetworkUpdater.instance.HttpReqLogo(OnLoginFinish, accountInput.value, LocalDataManager.PlayerPassword, 0, true);
                            }
                        }, accountInput.value, NetworkUpdater.instance.GetDeviceInfo());
                    }, null);
                }
            }
        }, accountInput.value);
    }


    private void OnLoginFinish(usercmd.RetLoginMsg login, usercmd.RetErrorMsg msg)
    {
        if (msg == null && login != null)
        {
            PlayerHandle.Instance.OnRecordIDAndAccountLogo(login, msg);
            UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            if (UINetData.Instance.SelfPlayerDetailInfo != null)
            {
                // Keeps the cached detail info in step with the name just chosen.
                UINetData.Instance.SelfPlayerDetailInfo.Account = accountInput.value;
            }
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
