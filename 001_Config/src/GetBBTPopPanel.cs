/*
 * Shows a three-tab popup in which each tab label toggles one content object. Open always selects
 * tab 1, whose content appears only after the server returns the EMoney state. Tab 2 gets a red
 * dot while CheckWeixinReward(1) is false and is hidden when the "WeiXinAward" config key is "0".
 * Tab 3 is visible only when its config check and CheckWeixinOpen(2) both pass. Instant is set in
 * Awake.
 */
using UnityEngine;
using usercmd;

public class GetBBTPopPanel : BaseUIPopPanel
{
	private UILabel Tab_1;

	private UILabel Tab_2;

	private UILabel Tab_3;

	private GameObject Content_1;

	private GameObject Content_2;

	private GameObject Content_3;

	private GameObject Tab2Red;

	public static GetBBTPopPanel Instant;

	private GameObject curTab;

	public override void Awake()
	{
		base.Awake();
		GetBBTPopPanel.Instant = this;
		base.transform.localPosition = new Vector3(0f, 0f, -100f);
		UIReference component = base.GetComponent<UIReference>();
		if (component != null)
		{
			component.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
			{
				UICenter.instance.OpenPopPanel(UIPopPanelType.None);
			};
			component.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
			{
				UICenter.instance.OpenPopPanel(UIPopPanelType.None);
			};
			this.Tab_1 = component.ObjectList[2].GetComponent<UILabel>();
			this.Tab_1.gameObject.AddComponent<MyUIButtonListener>().onClick = new MyUIButtonListener.VoidDelegate(this.RefreshTop);
			this.Tab_2 = component.ObjectList[3].GetComponent<UILabel>();
			this.Tab_2.gameObject.AddComponent<MyUIButtonListener>().onClick = new MyUIButtonListener.VoidDelegate(this.RefreshTop);
			this.Tab_3 = component.ObjectList[8].GetComponent<UILabel>();
			this.Tab_3.gameObject.AddComponent<MyUIButtonListener>().onClick = new MyUIButtonListener.VoidDelegate(this.RefreshTop);
			this.Content_1 = component.ObjectList[4];
			// Each content object is activated before its component is added, so the added
			// component's Awake runs at once rather than at some later activation.
			this.Content_1.SetActive(true);
			this.Content_1.AddComponent<ShareCoinPopTip>();
			this.Content_2 = component.ObjectList[5];
			this.Content_2.SetActive(true);
			this.Content_2.AddComponent<WeixinRewardPopPanel>();
			this.Tab2Red = component.ObjectList[6];
			// The red dot starts hidden; Open sets its real state.
			this.Tab2Red.SetActive(false);
			this.Content_3 = component.ObjectList[7];
			this.Content_3.SetActive(true);
			this.Content_3.AddComponent<Weixin2RewardPopPanel>();
		}
	}

	public override void Open()
	{
		base.Open();
		this.RefreshTop(this.Tab_1.gameObject);
		if (!UINetData.Instance.CheckWeixinReward(1))
		{
			this.Tab2Red.SetActive(true);
		}
		else
		{
			this.Tab2Red.SetActive(false);
		}
		// Tab 2 is hidden only when the config entry exists with key "0". Nothing here makes it
		// active again.
		if (Config.ConfigManager.Instance.GetGameConfig("WeiXinAward") != null && Config.ConfigManager.Instance.GetGameConfig("WeiXinAward").Key == "0")
		{
			this.Tab_2.gameObject.SetActive(false);
		}
		this.Tab_3.gameObject.SetActive(Config.ConfigObj.GameConfig.Check("IsWeiXinAwardOpen", 1) && UINetData.Instance.CheckWeixinOpen(2));
	}

	private void RefreshTop(GameObject go)
	{
		// Every label is reset to its plain text before the chosen one is wrapped in NGUI
		// underline markup, so repeated clicks never nest "[u]" tags.
		this.Tab_1.text = LanguageManager.GetLanguage(758, new object[0]);
		this.Tab_2.text = LanguageManager.GetLanguage(4071, new object[0]);
		this.Tab_3.text = LanguageManager.GetLanguage(8056, new object[0]);
		this.Content_1.SetActive(false);
		this.Content_2.SetActive(false);
		this.Content_3.SetActive(false);
		go.GetComponent<UILabel>().text = "[u]" + go.GetComponent<UILabel>().text + "[-]";
		// curTab lets the asynchronous EMoney callback tell whether tab 1 is still selected when
		// the reply arrives.
		this.curTab = go;
		if (go == this.Tab_1.gameObject)
		{
			// If the reply has no state, Content_1 stays hidden. Otherwise the state is stored for
			// ShareCoinPopTip first, so its Open can read it.
			NetworkUpdater.instance.RetEMoneyState(delegate(RetEMoneyState state, RetErrorMsg msg)
			{
				if (state != null)
				{
					ShareCoinPopTip.curEMoneyState = state;
					if (this.Content_1 != null && this.Tab_1.gameObject == this.curTab)
					{
						this.Content_1.SetActive(true);
						if (this.Content_1.GetComponent<ShareCoinPopTip>() != null)
						{
							this.Content_1.GetComponent<ShareCoinPopTip>().Open();
						}
					}
				}
			});
		}
		else if (go == this.Tab_2.gameObject)
		{
			if (this.Content_2 != null)
			{
				this.Content_2.SetActive(true);
			}
		}
		else if (go == this.Tab_3.gameObject && this.Content_3 != null)
		{
			this.Content_3.SetActive(true);
		}
	}
}
