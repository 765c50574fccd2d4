/*
 * Shows one popup where the player picks a new account name, checks it locally and sends it to the
 * server. Show builds the single instance from a prefab under the UI root when none is live. Awake
 * wires the close and confirm buttons and raises a shared creation counter. Open resets the input
 * and registers the submit handler again. Confirming runs CheckAccount, and QuickSetAccount is
 * called only when that passes; a zero return code closes the panel, shows a success message and
 * logs in again with the new name. Close destroys the object, so the next Show builds a fresh one.
 */
using System;
using UnityEngine;
using System.Collections;
using Object = UnityEngine.Object;
using usercmd;

/// <summary>
/// 快速修改玩家名界面
/// </summary>
public class QuickModifyUserNamePopPanel : BaseUIPopPanel
{
	#region 界面相关元素

    /// <summary>
    /// The single live panel. Close destroys its object, and Unity's overloaded null comparison
    /// then reports this field as null, which lets Init rebuild the panel.
    /// </summary>
    static QuickModifyUserNamePopPanel instance;
    public static QuickModifyUserNamePopPanel Instant
    {
        get { return instance; }
    }
	private UIReference bindingRef;

	//绑定账号
	UIInput bindingAccount;
    UILabel titleUserNameLabel;
	
	//提示
	UILabel usernameTip;

	#endregion

	private static void Init()
	{
        // A live instance is reused, so a second Show only calls Open again on the existing panel.
        if (instance == null)
		{
			GameObject go = ResManager.GetGameObj ("QuickModifyUserNamePopPanel");;
			go.transform.parent = UICenter.instance.Root;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
            instance = go.AddComponent<QuickModifyUserNamePopPanel>();
			LanguageManager.FilterUILable(go.transform);
		}
	}
	
	public static void Show()
	{
		Init ();
		instance.Open ();
	}

	public override void Awake ()
	{
		base.Awake ();

		// UIReference slots are positional: 0 close, 1 name input, 2 confirm, 3 error label, 5
		// title label. Reordering the prefab's list breaks these lookups.
		bindingRef = GetComponent<UIReference> ();
		
		//关闭界面
		bindingRef.ObjectList [0].AddComponent<MyUIButtonListener> ().onClick = CloseBindingBtn;

		//获取UI组件
		bindingAccount = bindingRef.ObjectList [1].GetComponent<UIInput> ();
		bindingRef.ObjectList [2].AddComponent<MyUIButtonListener> ().onClick = BindBtn;
		usernameTip = bindingRef.ObjectList [3].GetComponent<UILabel> ();
        titleUserNameLabel = bindingRef.ObjectList[5].GetComponent<UILabel>();
        // Counts panel creations, not opens, because Awake runs once per created object;
        // CloseBindingBtn reads this counter to decide whether closing is allowed.
        LocalDataManager.quickModifyNameCount++;

	}

	private void AccountSubmitComplete()
	{
		CheckAccount ();
	}
	/// <summary>
	/// Trims the input in place, then reports the first failing rule through usernameTip and
	/// returns false. Rules run in order: empty, length outside 4 to 14, all digits, unsafe text,
	/// filtered words. For example "12345" passes the length rule but stops at the all-digit rule.
	/// </summary>
	private bool CheckAccount()
	{
		//去除前后空格
		bindingAccount.value = UICenter.Trim (bindingAccount.value);

		//检查账号字符数
		int len = UICenter.GetStringCharLength (bindingAccount.value);
		
		if (len == 0)
		{
			//提示：玩家账号不能为空
			usernameTip.gameObject.SetActive (true);
			usernameTip.text = LanguageManager.GetLanguage ("1878");
			return false;
		} 
        else if (len > 14 || len < 4)
        {
            //玩家账号长度限制为4-14个字符
			usernameTip.gameObject.SetActive (true);
			usernameTip.text = LanguageManager.GetLanguage ("294");
			return false;
        }
		else if (QQMath.isAllNumber (bindingAccount.value)) 
		{
			//提示：账号不能全部为数字
			usernameTip.gameObject.SetActive (true);
			usernameTip.text = LanguageManager.GetLanguage ("1877");
            return false;
		}
        else if (!unsafeconfig.CheckTextSafe(bindingAccount.value))
        {
            //提示：账号包含非法字符
            usernameTip.gameObject.SetActive(true);
            usernameTip.text = LanguageManager.GetLanguage("246"); 
            return false;
		}
		else if (QQMath.isHaveFilterWord (bindingAccount.value)) 
        {
            //提示：账号包含敏感字符
            usernameTip.gameObject.SetActive(true);
			usernameTip.text = LanguageManager.GetLanguage ("1874");
            return false;
		}
		else
		{
			// Hiding the tip on success clears a message left by an earlier failed attempt.
			usernameTip.gameObject.SetActive (false);
			return true;
		}
	}
	
	public override void Open ()
	{
		base.Open ();
		
		//初始绑定账号框，显示绑定账号提示
		bindingAccount.value = string.Empty;
		// Clearing before adding keeps exactly one submit handler, since Open can run many times
		// on the same instance.
		bindingAccount.onSubmit.Clear ();
		bindingAccount.onSubmit.Add(new EventDelegate(AccountSubmitComplete));
		usernameTip.gameObject.SetActive (false);
        // The title is formatted with the account currently stored in LocalDataManager, not with
        // the typed name.
        titleUserNameLabel.text = LanguageManager.GetLanguage("1981", LocalDataManager.PlayerAccount);
	}

    private void CloseBindingBtn(GameObject go=null)
    {
        // Closing works only while the creation counter is below 3; with a start value of zero,
        // the button does nothing from the third creation on.
        if (LocalDataManager.quickModifyNameCount < 3)
        {
            Close();
        }
    }
	private void BindBtn(GameObject go)
	{
        if (!CheckAccount())
        {
            return;
        }
        
        // On a non-zero RetCode the callback does nothing, so the panel stays open with the typed
        // name.
        NetworkUpdater.instance.QuickSetAccount( (RetErrorMsg err) =>
        {
            if (err.RetCode == 0)
            {
                Close();
                //快速修改玩家名成功
                PopMessageUIItem.Show(LanguageManager.GetLanguage("242"), PopMessageUIItem.PopType.Success);
                // Logs in again with the new name and the stored password; OnLoginFinish records
                // the result only when there is no error and a login reply exists.
                NetworkUpdater.instance.HttpReqLogo(OnLoginFinish, bindingAccount.value, LocalDataManager.PlayerPassword);
            }
        }, bindingAccount.value);
    }

    private void OnLoginFinish(RetLoginMsg login, RetErrorMsg msg)
    {
        if (msg == null && login != null)
        {
            PlayerHandle.Instance.OnRecordIDAndAccountLogo(login, msg);
        }
    }

	IEnumerator HttpRequest(string head, Action ok, params object[] args)
	{
		string url = NetworkUpdater.AccountServer + head; 
		MForm form = new MForm(url);
		var argLen = args.Length / 2;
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
			var json = LitJson.JsonMapper.ToObject(www.text);
			var code = uint.Parse(json["Err"].ToString());
			if (code == 0)
			{
				if (ok != null)
				{
					ok();
				}	
				yield break;
			}
			RetErrorMsg msg = null;
			if (www.text.Contains("Params"))
			{
				msg = new RetErrorMsg();
				msg.RetCode = code;
				msg.Params = uint.Parse(json["Params"].ToString());
			}
			NetworkUpdater.ErrCodeTips(code, msg);

		}else
		{
			Debuger.Log("[请求返回]" + www.error);
		}
	}

	/// <summary>
	/// Replaces the base close with Destroy, so Awake runs again and raises the counter the next
	/// time Show creates the panel.
	/// </summary>
	public override void Close ()
	{
		Destroy(gameObject);
	}
}
