/*
 * Resets an account password through phone verification. The user enters a new password, an
 * 11-character phone number and a code. The get-code button requests an auth code and, once the
 * server reports success, starts a 62-second cooldown that the button shows as a countdown. Submit
 * checks the inputs and sends the MD5 of the password; on success it copies the account and the
 * plain password into ChangeNamePopPanel and calls its Finish. sendTime is shared by Open, the
 * send handler and the countdown coroutine, so the cooldown carries over when the panel is closed
 * and reopened.
 */
using UnityEngine;
using System.Collections;
using usercmd;
using System;

public class FindPasswordPopPanel : BaseUIPopPanel
{
	private UIReference bindingRef;

	private UIPlayTween bindingPlayTween;

	private UIInput bindingPassword;

	private UIInput bindingPhoneNum;

	private UIInput bindingCode;

	private UISprite getcodeSprite;

	private UILabel getcodelable;

	/// <summary>
	/// Starting at -100 makes Time.time - sendTime exceed 62 from the first frame, so neither Open
	/// nor the first send sees a cooldown.
	/// </summary>
	private float sendTime = -100f;

	private string returnAccount = string.Empty;

	public override void Awake()
	{
		base.Awake();
		this.bindingRef = base.GetComponent<UIReference>();
		this.bindingPlayTween = base.GetComponent<UIPlayTween>();
		this.bindingRef.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = new MyUIButtonListener.VoidDelegate(this.CloseBindingBtn);
		this.bindingRef.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = new MyUIButtonListener.VoidDelegate(this.CloseBindingBtn);
		this.bindingPassword = this.bindingRef.ObjectList[2].GetComponent<UIInput>();
		this.bindingPhoneNum = this.bindingRef.ObjectList[3].GetComponent<UIInput>();
		this.bindingCode = this.bindingRef.ObjectList[4].GetComponent<UIInput>();
		this.bindingRef.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = new MyUIButtonListener.VoidDelegate(this.SendToPhoneBtn);
		this.bindingRef.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = new MyUIButtonListener.VoidDelegate(this.BindBtn);
		this.getcodeSprite = this.bindingRef.ObjectList[5].GetComponent<UISprite>();
		this.getcodelable = this.bindingRef.ObjectList[8].GetComponent<UILabel>();
	}

	public override void Open()
	{
		base.Open();
		this.bindingPassword.value = string.Empty;
		this.bindingCode.value = string.Empty;
		this.bindingPhoneNum.value = string.Empty;
		this.getcodeSprite.spriteName = "bg_yuanlv";
		this.getcodelable.text = LanguageManager.GetLanguage("1606", new object[0]);
		// Reopening within 62 seconds of the last successful send resumes the countdown.
		// StopAllCoroutines runs first so that two countdowns never write the same label.
		if (Time.time - this.sendTime <= 62f)
		{
			base.StopAllCoroutines();
			base.StartCoroutine(this.showdelaygetcode(this.getcodeSprite, this.getcodelable));
		}
	}

	private void CloseBindingBtn(GameObject go)
	{
		ChangeNamePopPanel.type = ChangeNamePopPanel.ChangeType.ChangeAccount;
		UICenter.instance.OpenPopPanel(UIPopPanelType.ChangeName);
	}

	private void SendToPhoneBtn(GameObject go)
	{
		string value = this.bindingPhoneNum.value;
		// The length must be exactly 11. A correct-length press during the cooldown falls through
		// and does nothing.
		if (value.Length == 11)
		{
			if (Time.time - this.sendTime > 62f)
			{
				NetworkUpdater.instance.ReqAuthCode(delegate(RetErrorMsg err)
				{
					// Success here means a non-null err with RetCode 0. sendTime is only updated
					// in that case, so a failed request does not start the cooldown.
					if (err != null && err.RetCode == 0u)
					{
						Debuger.Log("已发送", new object[0]);
						PopMessageUIItem.Show(LanguageManager.GetLanguage("1625", new object[0]), PopMessageUIItem.PopType.Success, false);
						this.sendTime = Time.time;
						base.StopAllCoroutines();
						base.StartCoroutine(this.showdelaygetcode(this.getcodeSprite, this.getcodelable));
					}
				}, NetworkUpdater.instance.GetDeviceInfo(), value);
				return;
			}
		}
		else
		{
			PopMessageUIItem.Show(LanguageManager.GetLanguage("1622", new object[0]), PopMessageUIItem.PopType.Success, false);
		}
	}

	private void BindBtn(GameObject go)
	{
		// The trimmed password is written back before the check. The same trimmed value is then
		// hashed for the server and copied into the login panel.
		this.bindingPassword.value = UICenter.Trim(this.bindingPassword.value, true);
		if (!UICenter.CheckPassword(string.Empty, this.bindingPassword.value))
		{
			return;
		}
		if (this.bindingPhoneNum.value.Length != 11)
		{
			PopMessageUIItem.Show(LanguageManager.GetLanguage("1622", new object[0]), PopMessageUIItem.PopType.Success, false);
			return;
		}
		// The code needs at least 6 characters; longer codes pass this check.
		if (this.bindingCode.value.Length < 6)
		{
			PopMessageUIItem.Show(LanguageManager.GetLanguage("1619", new object[0]), PopMessageUIItem.PopType.Success, false);
			return;
		}
		// The server receives only SecretInfo.ToMd5 of the password, while the plain value goes
		// into ChangeNamePopPanel.inputPassword. The callback acts only when err is null and info
		// is non-null.
		NetworkUpdater.instance.ReqResetPassword(delegate(RetResetPassword info, RetErrorMsg err)
		{
			if (err == null && info != null)
			{
				PopMessageUIItem.Show(LanguageManager.GetLanguage("242", new object[0]), PopMessageUIItem.PopType.Success, false);
				ChangeNamePopPanel.instance.inputName.value = info.Account;
				ChangeNamePopPanel.instance.inputPassword.value = this.bindingPassword.value;
				ChangeNamePopPanel.instance.Finish();
			}
		}, NetworkUpdater.instance.GetDeviceInfo(), this.bindingPhoneNum.value, this.bindingCode.value, SecretInfo.ToMd5(this.bindingPassword.value));
	}

	/// <summary>
	/// Builds a form from args taken as name/value pairs, so args.Length / 2 fields are added and a
	/// trailing odd argument is ignored (5 args give 2 fields). Err 0 invokes ok. Other codes go to
	/// ErrCodeTips, with a RetErrorMsg only when the raw text contains "Params". A transport error
	/// is only logged.
	/// </summary>
	private IEnumerator HttpRequest(string head, Action ok, params object[] args)
	{
		string url = NetworkUpdater.AccountServer + head;
		MForm form = new MForm(url);
		int argLen = args.Length / 2;
		for (int i = 0; i < argLen; i++)
		{
			form.AddField(args[i * 2].ToString(), args[i * 2 + 1].ToString());
		}
		WWW www = new WWW(form.ToUString());
		Debuger.Log("[请求]" + www.url, new object[0]);
		yield return www;
		if (www.error == null && www.text != null)
		{
			Debuger.Log("[请求返回]" + www.text, new object[0]);
			LitJson.JsonData json = LitJson.JsonMapper.ToObject(www.text);
			uint code = uint.Parse(json["Err"].ToString());
			// Only the "/rstpswd" request stores the returned Account field in returnAccount.
			if (head == "/rstpswd")
			{
				this.returnAccount = json["Account"].ToString();
			}
			uint num = code;
			if (num == 0u)
			{
				if (ok != null)
				{
					ok();
				}
			}
			else
			{
				RetErrorMsg msg = null;
				if (www.text.Contains("Params"))
				{
					msg = new RetErrorMsg();
					msg.RetCode = code;
					msg.Params = uint.Parse(json["Params"].ToString());
				}
				NetworkUpdater.ErrCodeTips(code, msg);
			}
		}
		else
		{
			Debuger.Log("[请求返回]" + www.error, new object[0]);
		}
		yield break;
	}

	/// <summary>
	/// Remaining time is 62 - (Time.time - sendTime), and the loop subtracts one per one-second
	/// wait. The label recomputes from the clock and scales by 0.96. For example, if the code was
	/// sent at t=10 and the panel opened at t=20, the loop runs 52 times and the first label shows
	/// (int)(52*0.96) = 49.
	/// </summary>
	private IEnumerator showdelaygetcode(UISprite back, UILabel lable)
	{
		back.spriteName = "zd_kaishi";
		float time = 62f - Time.time + this.sendTime;
		while (time > 0f)
		{
			lable.text = LanguageManager.GetLanguage("1621", new object[]
			{
				(int)((62f - Time.time + this.sendTime) * 0.96f)
			});
			yield return new WaitForSeconds(1f);
			time--;
		}
		back.spriteName = "bg_yuanlv";
		lable.text = LanguageManager.GetLanguage("1606", new object[0]);
		yield break;
	}
}
