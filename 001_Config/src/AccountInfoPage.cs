/*
 * Drives the personal account page. It fills sex, age, area, avatar frame and bind state from the
 * cached self detail info, lets the player edit and submit them, and manages a drop-down of saved
 * accounts and an inline phone-binding form. Awake resolves widgets by child path and by
 * UIReference index, then wires the buttons, and Open calls RefreshInfo to rebuild everything from
 * UINetData. Submitting, switching account or binding each end in a login request whose callback,
 * OnLoginFinish, fetches fresh detail info, caches it and calls RefreshInfo again, so the page
 * redraws only after the server answers. isMan and isDrawArea hold unsaved choices between
 * refreshes.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AccountInfoPage : BaseUIPanel
{
    /// <summary>
    /// The UIReference on this object; most widgets below are taken from its ObjectList by index,
    /// so the prefab's list order must match the indices used in this class.
    /// </summary>
    private UIReference r;
    private UISprite man;
    private UISprite woman;
    private UISprite drawArea;
    private UITexture Icon;
    private UISprite Country;
    private UILabel Local;
    private UIInput accountinput;
    private UISprite accountErr;
    private GameObject accountBack;
    private UIInput mailinput;
    private UISprite mailErr;
    private GameObject mailBack;
    private UIInput old;
    private UISprite oldErr;
    private UIInput password;
    private UISprite passwordErr;
    private UITexture BoxIcon;
    /// <summary>
    /// Bound to the Country sprite and Local label in AddScript; RefreshInfo renders location and
    /// position through it.
    /// </summary>
    private CountryAndCityItem countryCityItem = new CountryAndCityItem();
    /// <summary>
    /// Pending sex choice: true is sent as 0 and false as 1 by Finish, matching the info.Sex == 0
    /// test in RefreshInfo.
    /// </summary>
    private bool isMan = true;
    /// <summary>
    /// Pending show-area flag, sent as 1 or 0 by Finish.
    /// </summary>
    private bool isDrawArea = false;

    private UISprite AccountBack;
    private UIPlayTween AccountTween;
    private HistoryAccountItem AccountItem;
    /// <summary>
    /// Rows cloned by SetAccountPopList; emptied and refilled on every rebuild and scanned by
    /// SelectAccount to move the highlight.
    /// </summary>
    private List<HistoryAccountItem> AccountItems;
    private Transform ItemRoot;
    private UILabel AccountLabel;

    private UILabel changePasswordBtnLabel; //修改密码/修改二级密码按钮 文本

    public override void Awake()
    {
        base.Awake();
        // Static hook, so AccountInfoButton clicks reach whichever panel ran Awake last.
        AccountInfoButton.SelfPanel = this;
        AccountItems = new List<HistoryAccountItem>();
        // r must be assigned before AddScript and BindInit, which both read its ObjectList.
        r = GetComponent<UIReference>();
        AddScript();
        BindInit();
    }

    public void AddScript()
    {
        man = Get<UISprite>(Get("Man/Doom"));
        woman = Get<UISprite>(Get("Woman/Doom"));
        drawArea = Get<UISprite>(Get("DrawArea/Doom"));
        Local = Get<UILabel>(Get("Area/Local"));
        Country = Get<UISprite>(Get("Area/Country"));

        Icon = Get<UITexture>(Get("Icon"));
        accountinput = Get<UIInput>(Get("UserName"));
        accountErr = Get<UISprite>(Get("UserName/Err"));
        accountBack = Get("UserName/Sprite").gameObject;
        mailinput = Get<UIInput>(Get("Mail"));
        mailErr = Get<UISprite>(Get("Mail/Err"));
        mailBack = Get("Mail/Sprite").gameObject;
        password = Get<UIInput>(Get("Secret"));
        passwordErr = Get<UISprite>(Get("Secret/Err"));
        old = Get<UIInput>(Get("Old"));
        oldErr = Get<UISprite>(Get("Old/Err"));

        Add<AccountInfoButton>(Get("Sure")).Button = AccountInfoButton.ButtonType.Finish;
        Add<AccountInfoButton>(Get("Man")).Button = AccountInfoButton.ButtonType.Sex_Man;
        Add<AccountInfoButton>(Get("Woman")).Button = AccountInfoButton.ButtonType.Sex_Woman;
        Add<AccountInfoButton>(Get("DrawArea")).Button = AccountInfoButton.ButtonType.Draw_Area;
        Add<AccountInfoButton>(Get("changePhoneBtn")).Button = AccountInfoButton.ButtonType.Change_Phone;

        countryCityItem.Set(Country, Local);

        // Error markers start invisible; only showErrTip fades them in and out, and RefreshInfo
        // hides them again.
        accountErr.alpha = 0.0f;
        mailErr.alpha = 0.0f;
        passwordErr.alpha = 0.0f;
        oldErr.alpha = 0.0f;

        if (r != null)
        {
            BoxIcon = r.ObjectList[14].GetComponent<UITexture>();
        }
        // The object at index 16 becomes the row prototype that SetAccountPopList clones under
        // ItemRoot.
        AccountItem = r.ObjectList[16].AddComponent<HistoryAccountItem>();
        ItemRoot = r.ObjectList[17].transform;
        AccountBack = r.ObjectList[18].GetComponent<UISprite>();
        AccountLabel = r.ObjectList[19].GetComponent<UILabel>();
        AccountTween = r.ObjectList[10].GetComponent<UIPlayTween>();
        //登录成功事件
        ChangeNamePopPanel.OnOtherLoginFinishOk = OnLoginFinish;
        
        // The buttons at 22 and 23 belong to the bound group toggled by ShowBinded, so they are
        // visible only for bound accounts.
        r.ObjectList[22].AddComponent<MyUIButtonListener>().onClick = changeUserNameHandler;  //修改账号   
        r.ObjectList[23].AddComponent<MyUIButtonListener>().onClick = changePasswordHandler;  //修改/设置 密码

        changePasswordBtnLabel = r.ObjectList[24].GetComponent<UILabel>(); //修改密码/修改二级密码 按钮上的文本
    }

    
    private void changeUserNameHandler(GameObject go)
    {
        // Asks the server whether the account may be renamed, passing device info: code 0 opens
        // RegisterAccount2, 1 opens RegisterAccount1, and 2 reports the wait time built from
        // RemainTime; a null reply or any other code does nothing.
        NetworkUpdater.instance.AccoptAskChangeAccount((retAskChangeAcc, err) =>
        {
            if (retAskChangeAcc != null)
            {
                if (retAskChangeAcc.ErrorCode == 0)
                {
                    UICenter.instance.OpenPopPanel(UIPopPanelType.RegisterAccount2PopPanel);
                }
                else if (retAskChangeAcc.ErrorCode == 1)
                {
                    UICenter.instance.OpenPopPanel(UIPopPanelType.RegisterAccount1PopPanel);
                }
                else if (retAskChangeAcc.ErrorCode == 2)
                {
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("1969", QQMath.GetOneTime((uint)retAskChangeAcc.RemainTime)), PopMessageUIItem.PopType.Success);
                }
            }

        }, NetworkUpdater.instance.GetDeviceInfo());
    }

    private void changePasswordHandler(GameObject go)
    {
        // Same test RefreshInfo uses for the button caption, so the caption and the popup opened
        // stay in step.
        if (LocalDataManager.isFirstPassword(LocalDataManager.PlayerPassword))
        {
            UICenter.instance.OpenPopPanel(UIPopPanelType.RegisterPassword2PopPanel);
        }
        else
        {
            UICenter.instance.OpenPopPanel(UIPopPanelType.RegisterPassword1PopPanel);
        }
    }

    public override void Open()
    {
        base.Open();
        // Each open redraws from the cached detail info, discarding unsaved choices.
        RefreshInfo();
    }

    /// <summary>
    /// 刷新个人信息界面展示的数据
    /// Icon  InGameName Country Province
    /// </summary>
    public void RefreshInfo()
    {
        // accountErr stays null until AddScript has run, so this also skips a refresh before the
        // widgets exist; with no cached info nothing changes.
        if (UINetData.Instance.SelfPlayerDetailInfo != null && accountErr != null)
        {
            usercmd.RetDetailInfo info = UINetData.Instance.SelfPlayerDetailInfo;
            accountErr.alpha = 0.0f;
            mailErr.alpha = 0.0f;
            passwordErr.alpha = 0.0f;
            oldErr.alpha = 0.0f;

            WatchPersonInfoPage.SetIcon(info, Icon);
            countryCityItem.Rend(info.Location, info.Position);
            accountinput.value = info.Account;
            // The field gets a fixed eight-character filler, not the stored password.
            password.text = "00000000";
            old.value = info.Age + "";
            // Sex 0 means man; any other value selects woman.
            isMan = info.Sex == 0 ? true : false;
            isDrawArea = info.ShowPos;

            SetSex(isMan);
            DrawSprite(drawArea, isDrawArea);


            //BoxIcon
            if (BoxIcon != null)
            {
                // The frame is hidden when IconBox is 0; otherwise the id selects a circle icon
                // from HonorConfig.
                BoxIcon.enabled = (info.IconBox != 0);
                BoxIcon.mainTexture = ResManager.GetResouse<Texture2D>(Config.ConfigObj.HonorConfig.GetCircleIconByID((int)info.IconBox));
            }
            //绑定
            if (info.IsBind)
            {
                // The hide calls come before the show call because ObjectList[10] is in both the
                // bound and unbound groups; showing last leaves it visible in either branch. The
                // inline binding form is hidden in both branches.
                ShowNoBind(false);
                ShowBinding(false);
                ShowBinded(true);
            }
            else
            {
                ShowBinded(false);
                ShowBinding(false);
                ShowNoBind(true);
            }
            SetAccountPopList();

            PersonalCenterPanel.instance.RedInit();

            if (LocalDataManager.isFirstPassword(LocalDataManager.PlayerPassword))
            {
                changePasswordBtnLabel.text = LanguageManager.GetLanguage(4046);
            }
            else
            {
                changePasswordBtnLabel.text = LanguageManager.GetLanguage(1982);
            }
        }
    }


    private void SetAccountPopList()
    {
        // Old clones and list entries are removed first so rows never pile up across refreshes.
        QQMath.CleanChild(ItemRoot);
        AccountItems.Clear();

        AccountLabel.text = LocalDataManager.PlayerAccount;


        string[] items = LocalDataManager.GetAccountList();
        HistoryAccountItem item;

        // Entries are split on commas; the first part keys the dictionary, so a repeated first
        // part keeps only the last entry. Example: "a,b" gives key a with pair (b, empty), and
        // "a,b,c" gives (b, c).
        Dictionary<string, KeyValuePair<string, string>> cash = new Dictionary<string, KeyValuePair<string, string>>();
        foreach (string it in items)
        {
            if (string.IsNullOrEmpty(it)) continue;
            string[] arr = it.Split(',');
            cash[arr[0]] = new KeyValuePair<string, string>(arr[1], arr.Length > 2 ? arr[2] : string.Empty);
        }
        // The count uses the raw array, empty strings included; below five, a placeholder row is
        // added with an empty key and data "293", which SelectAccount treats as a request to open
        // ChangeName instead of logging in.
        if (items.Length < 5)
            cash[string.Empty] = new KeyValuePair<string, string>(LanguageManager.GetLanguage("293"), "293");

        int index = 0;
        foreach (var account in cash)
        {
            item = NGUITools.AddChild(ItemRoot.gameObject, AccountItem.gameObject).GetComponent<HistoryAccountItem>();
            item.gameObject.SetActive(true);
            // Rows stack downward 37 units apart: three entries sit at 0, -37 and -74, and the
            // backing sprite becomes 111 tall.
            item.transform.localPosition = new Vector3(0.0f, -37 * index, 0.0f);
            item.SetInfo(account.Key, account.Value.Key, account.Value.Value, SelectAccount, DeleteAccount);
            // Highlights the row whose second field equals the account currently shown in
            // AccountLabel.
            item.SetSelect(account.Value.Key == AccountLabel.text);
            AccountItems.Add(item);
            index++;
        }

        AccountBack.height = 37 * cash.Count;
    }

    private void SelectAccount(GameObject obj)
    {
        // The click may come from a child widget, so the row is found by walking up the parents;
        // clicks outside a row are ignored.
        HistoryAccountItem item = NGUITools.FindInParents<HistoryAccountItem>(obj);
        if (item == null)
            return;
        AccountLabel.text = item.key;

        foreach (HistoryAccountItem s in AccountItems)
        {
            s.SetSelect(s.key == item.key);
        }
        // Picking the current account only folds the list.
        if (!item.key.Equals(LocalDataManager.PlayerAccount))
        {
            if (!item.data.Equals("293"))
            {
                // Logs in with the row's stored key and data; OnLoginFinish then reloads the page.
                NetworkUpdater.instance.HttpReqLogo(this.OnLoginFinish, item.key, item.data,0,true);
            }
            else
            {
                ChangeNamePopPanel.type = ChangeNamePopPanel.ChangeType.ChangeAccount;
                UICenter.instance.OpenPopPanel(UIPopPanelType.ChangeName);
            }
            // Queued on the main thread so the label goes back to LocalDataManager.PlayerAccount
            // instead of the picked row.
            Loom.QueueOnMainThread(() =>
            {
                AccountLabel.text = LocalDataManager.PlayerAccount;
            });
        }
        // Plays the list tween in reverse to fold the drop-down.
        AccountTween.Play(false);
    }

    void DeleteAccount(GameObject obj)
    {
        HistoryAccountItem Item = NGUITools.FindInParents<HistoryAccountItem>(obj);
        if (Item == null)
            return;

        // Deletion waits for confirmation; on OK the stored entry is removed by id, key and data,
        // and the list is rebuilt, which can bring back the placeholder row.
        MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(4212, Item.key), () =>
        {
            LocalDataManager.DeletAccouont(Item.id, Item.key, Item.data);
            SetAccountPopList();
            PopMessageUIItem.Show(1829);
        }, null, false, LanguageManager.GetLanguage(1794));

        MessageBoxUIPanel.instance.SetOKButtonColor(false);
    }

    public void OnLoginFinish(usercmd.RetLoginMsg login, usercmd.RetErrorMsg msg)
    {
        // Only a reply with a login and no error proceeds; failures are ignored here.
        if (msg == null && login != null)
        {
            PlayerHandle.Instance.OnRecordIDAndAccount(login, msg);
            msg = new usercmd.RetErrorMsg();
            msg.RetCode = 0;
            // OnReqDetailSelf caches the new info and calls RefreshInfo, completing the refresh
            // cycle.
            NetworkUpdater.instance.HttpReqDetailInfoSelf(OnReqDetailSelf);
            PopMessageUIItem.Show(LanguageManager.GetLanguage("242"), PopMessageUIItem.PopType.Success);
        }
    }

    /// <summary>
    /// Set 性别
    /// </summary>
    private void SetSex(bool isMan)
    {
        DrawSprite(man, isMan);
        DrawSprite(woman, !isMan);
    }
    /// <summary>
    /// Set 勾
    /// </summary>
    private void DrawSprite(UISprite sprite, bool isDraw)
    {
        if (sprite == null)
        {
            return;
        }
        // An empty sprite name hides the check mark; a null sprite is skipped.
        sprite.spriteName = isDraw ? "duigou" : string.Empty;
    }

    /// <summary>
    /// 点击完成以后提交修改
    /// </summary>
    public void Finish()
    {
        int sex = isMan ? 0 : 1;
        int ispos = isDrawArea ? 1 : 0;
        accountinput.value = UICenter.Trim(accountinput.value);
        mailinput.value = UICenter.Trim(mailinput.value);
        old.value = UICenter.Trim(old.value);
        password.value = UICenter.Trim(password.value);

        //年龄检测
        int oldn = 0;
        // Age must be one to three characters and parse as an int: "25" passes, while "1000" and
        // "ab" fade in the red marker, show a message and send nothing.
        if (old.value.Length > 3 || old.value.Length < 1 || !int.TryParse(old.value, out oldn))
        {
            showErrTip(oldErr);
            PopMessageUIItem.Show(LanguageManager.GetLanguage("296"), PopMessageUIItem.PopType.Success);
            return;
        }

        // After the profile is saved, logs in again with the account field and stored password so
        // the reply runs through OnLoginFinish and redraws the page.
        Action<usercmd.RetErrorMsg> ac = (err) =>
        {
            if (err.RetCode == 0)
            {
                NetworkUpdater.instance.HttpReqLogo(this.OnLoginFinish, accountinput.value,LocalDataManager.PlayerPassword,0,true);
            }
        }; NetworkUpdater.instance.HttpFillInfo(ac, "s", sex, "n", old.value, "pos", ispos);
    }

    private void OnReqDetailSelf(usercmd.RetDetailInfo info, usercmd.RetErrorMsg msg)
    {
        // Only a clean reply updates the cache before the page is redrawn from it.
        if (msg == null && info != null)
        {
            UINetData.Instance.SelfPlayerDetailInfo = info;
            RefreshInfo();
        }
    }

    /// <summary>
    /// 选中开发城市
    /// </summary>
    public void DrawArea()
    {
        // Toggled locally; the value reaches the server only through Finish.
        isDrawArea = !isDrawArea;
        DrawSprite(drawArea, isDrawArea);
    }
    /// <summary>
    /// 选择 女性
    /// </summary>
    public void SelectWoman()
    {
        isMan = false;
        SetSex(isMan);
    }
    /// <summary>
    /// 性别选中
    /// </summary>
    public void SelectMan()
    {
        isMan = true;
        SetSex(isMan);
    }

    /// <summary>
    /// 修改绑定手机号
    /// </summary>
    public void ChangeBindPhone()
    {
        UICenter.instance.OpenPopPanel(UIPopPanelType.ChangeBindPhone1PopPanel);
    }

    #region Binding
    void showErrTip(UISprite err)
    {
        // Each call starts its own fade, so repeated calls on one sprite run side by side.
        StartCoroutine(delayShowErrTip(err));
    }
    /// <summary>
    /// Fades alpha up over about one second, then down over about one second, stepping once per
    /// frame by Time.deltaTime.
    /// </summary>
    IEnumerator delayShowErrTip(UISprite err)
    {
        float time = 1.0f;
        //显示
        while (time > 0)
        {
            // time runs from 1 toward 0, so alpha rises from 0 toward 1.
            err.alpha = 1.0f - time;
            yield return new WaitForEndOfFrame();
            time -= Time.deltaTime;
        }
        //隐藏
        while (time < 1.0f)
        {
            // time climbs back toward 1, taking alpha down toward 0.
            err.alpha = 1.0f - time;
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
    }

    private void ShowBinded(bool show)
    {
        if (r != null)
        {
            // Bound state: toggles a fixed set of entries, including the list tween object at 10
            // and the rename and password buttons at 22 and 23.
            r.ObjectList[1].SetActive(show);
            r.ObjectList[2].SetActive(show);
            r.ObjectList[4].SetActive(show);
            r.ObjectList[5].SetActive(show);
            r.ObjectList[6].SetActive(show);
            r.ObjectList[7].SetActive(show);
            r.ObjectList[10].SetActive(show);
            r.ObjectList[20].SetActive(show);
            r.ObjectList[21].SetActive(show);
            r.ObjectList[22].SetActive(show);
            r.ObjectList[23].SetActive(show);
        }
    }


    private void ShowNoBind(bool show)
    {
        if (r != null)
        {
            // Index 10 is shared with ShowBinded, so the call order in RefreshInfo decides its
            // final state.
            r.ObjectList[10].SetActive(show);
            r.ObjectList[11].SetActive(show);
        }
    }

    private void ShowBinding(bool show)
    {
        if (r != null)
        {
            // Index 12 is the inline binding form set up in BindInit.
            r.ObjectList[12].SetActive(show);
        }
    }

    UIReference bindingRef;
    UIPlayTween bindingPlayTween;
    UIInput bindingAccount;
    UIInput bindingPassword;
    UIInput bindingPhoneNum;
    UIInput bindingCode;
    UISprite getcodeSprite;
    UILabel getcodelable;
    static System.Action<usercmd.RetAskChangeAcc, usercmd.RetErrorMsg> pj;

    private void BindInit()
    {
        if (r != null)
        {
            // The form has its own UIReference, indexed separately from r.
            bindingRef = r.ObjectList[12].GetComponent<UIReference>();
            bindingPlayTween = r.ObjectList[12].GetComponent<UIPlayTween>();
            r.ObjectList[13].AddComponent<MyUIButtonListener>().onClick = OpenBindingBtn;

            // Two controls close the form; closing reruns RefreshInfo, which hides it again
            // through ShowBinding(false).
            bindingRef.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = CloseBindingBtn;
            bindingRef.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = CloseBindingBtn;

            bindingAccount = bindingRef.ObjectList[1].GetComponent<UIInput>();
            bindingPassword = bindingRef.ObjectList[2].GetComponent<UIInput>();
            bindingPhoneNum = bindingRef.ObjectList[3].GetComponent<UIInput>();
            bindingCode = bindingRef.ObjectList[4].GetComponent<UIInput>();
            bindingRef.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = SendToPhoneBtn;
            bindingRef.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = BindBtn;
            getcodeSprite = bindingRef.ObjectList[5].GetComponent<UISprite>();
            getcodelable = bindingRef.ObjectList[8].GetComponent<UILabel>();
        }
    }

    private void OpenBindingBtn(GameObject go)
    {
        // The bind entry button opens a popup rather than showing the inline form.
        UICenter.instance.OpenPopPanel(UIPopPanelType.RegisterPhone1PopPanel);
    }

    private void CloseBindingBtn(GameObject go)
    {
        RefreshInfo();
    }
    /// <summary>
    /// Starts at -100 so the first request passes the 62-second check even at Time.time 0.
    /// </summary>
    float sendTime = -100f;
    private void SendToPhoneBtn(GameObject go)
    {
        string phone = bindingPhoneNum.value;
        // Only an 11-character input is sent; any other length shows a message instead.
        if (phone.Length == 11)
        {
            Action<usercmd.RetErrorMsg> ac = (err) =>
            {
                if (err != null && err.RetCode == 0)
                {
                    Debuger.Log("已发送");
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("1625"), PopMessageUIItem.PopType.Success);
                    sendTime = Time.time;
                    // StopAllCoroutines also ends any running error-marker fade on this panel
                    // before the countdown starts.
                    StopAllCoroutines();
                    StartCoroutine(showdelaygetcode(getcodeSprite, getcodelable));

                }
            }; if (Time.time - sendTime > 62f)
            {
                // Sent only when more than 62 seconds have passed since the last successful send;
                // presses during the countdown do nothing.
                NetworkUpdater.instance.GetAuthCode(ac, phone);
            }
            else
            {
                //倒计时未结束
            }
        }
        else
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1622"), PopMessageUIItem.PopType.Success);
        }
    }

    private void BindBtn(GameObject go)
    {
        // Checks run in order and the first failure returns with its message: name length 4 to 14
        // by GetStringCharLength, not all digits, CheckTextSafe, no filter words, CheckPassword,
        // an 11-character phone and a code of at least 6 characters.
        bindingAccount.value = UICenter.Trim(bindingAccount.value);
        bindingPassword.value = UICenter.Trim(bindingPassword.value);

        int nameLen = UICenter.GetStringCharLength(bindingAccount.value);

        if (nameLen == 0)
        {
            //昵称为空
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1878"), PopMessageUIItem.PopType.Success);
            return;
        }
        else if (nameLen > 14 || nameLen < 4)
        {
            //昵称长度不合法
            PopMessageUIItem.Show(LanguageManager.GetLanguage("294"), PopMessageUIItem.PopType.Success);
            return;
        }
        else if (QQMath.isAllNumber(bindingAccount.value))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1877"), PopMessageUIItem.PopType.Success);
            return;
        }
        else if (!unsafeconfig.CheckTextSafe(bindingAccount.value))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("246"), PopMessageUIItem.PopType.Success);
            return;
        }
        else if (QQMath.isHaveFilterWord(bindingAccount.value))
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1874"), PopMessageUIItem.PopType.Success);
            return;
        }
        else if (!UICenter.CheckPassword(bindingAccount.value, bindingPassword.value))
        {
            return;
        }
        if (bindingPhoneNum.value.Length != 11)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1622"), PopMessageUIItem.PopType.Success);
            return;
        }
        else if (bindingCode.value.Length < 6)
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1619"), PopMessageUIItem.PopType.Success);
            return;
        }

        Action<usercmd.RetErrorMsg> ac = (err) =>
        {
            if (err.RetCode == 0)
            {
                // Logs in again with the same MD5 value sent to BindTel, so OnLoginFinish redraws
                // the page in the bound state.
                NetworkUpdater.instance.HttpReqLogo(OnLoginFinish, bindingAccount.value, SecretInfo.ToMd5(bindingPassword.value),0,true);

            }
        }; string rootStr = NetworkUpdater.instance.GetIsJailBreak();
        // The password goes out as SecretInfo.ToMd5 of the input, along with the GetIsJailBreak
        // string.
        NetworkUpdater.instance.BindTel(ac, bindingAccount.value, SecretInfo.ToMd5(bindingPassword.value), bindingPhoneNum.value, bindingCode.value,rootStr);

    }
    /// <summary>
    /// Counts down once per second from the time left since sendTime; right after a send about 62
    /// ticks run and the first label shows (int)(62 × 0.96) = 59. The button sprite changes while
    /// counting and is switched back, with a new label, at the end.
    /// </summary>
    IEnumerator showdelaygetcode(UISprite back, UILabel lable)
    {
        back.spriteName = "zd_kaishi";
        // Time left is 62 minus the seconds elapsed since sendTime.
        float time = (62f - Time.time + sendTime);
        while (time > 0)
        {
            lable.text = LanguageManager.GetLanguage("1621", (int)((62f - Time.time + sendTime) * 0.96f));
            yield return new WaitForSeconds(1);
            time--;
        }
        back.spriteName = "bg_yuanlv";
        lable.text = LanguageManager.GetLanguage("1606");
    }
    #endregion
}
