/*
 * Ticket shop screen. Initialize lists every type-10 ShopConfig entry as a cloned node under a
 * grid. A node calls Confirm to open a confirmation box with the price. Confirming calls Request,
 * which buys the ticket, reloads the ticket list, updates the cached counts and rebuilds the list.
 * isRequestOk is false while a purchase is in flight and becomes true again on failure or when the
 * rebuild completes.
 */
using System;
using System.Collections.Generic;
using Config.ConfigObj;
using UnityEngine;
using usercmd;

public class TicketUIPanel : BaseUIPanel
{
	//奖券列表根节点
	private Transform m_transRoot;

	//list项
	private Transform m_transPrototype;

	private UIScrollView m_uiScrollView;

	//底部点击购买后会出现弹窗，确定界面，
	private Transform m_transConfirm;

	public static TicketUIPanel instance;

	private UIReference uiR;

	public UITicketNode m_currentNode;
	private UILabel m_lbConfirm;

	//动画控制
	private UIPlayTween mPlayTween;
	//券数量
	public UILabel TicketLabel;
	//贝贝特数量
	public UILabel BBtLable;

	public bool isRequestOk = true;
	public override void Awake()
	{
		base.Awake();
		curPanel = UIPanelType.TicketPanel;
		instance = this;
		uiR = GetComponent<UIReference>();
		MyUIButtonListener.Get(uiR.ObjectList[0]).onClick += OnReturnClick;
		m_transRoot = uiR.ObjectList[1].transform;
		m_transPrototype = uiR.ObjectList[2].transform;
		m_uiScrollView = uiR.ObjectList[3].GetComponent<UIScrollView>();
		m_transConfirm = uiR.ObjectList[4].transform;
		MyUIButtonListener.Get(uiR.ObjectList[5]).onClick += OnConfirmBGClick;
		MyUIButtonListener.Get(uiR.ObjectList[6]).onClick += OnConfirmClick;
		m_lbConfirm = uiR.ObjectList[7].GetComponent<UILabel>();
		TicketLabel = uiR.ObjectList[9].GetComponent<UILabel>();
		BBtLable = uiR.ObjectList[8].GetComponent<UILabel>();
		mPlayTween = transform.GetComponent<UIPlayTween>();
		//贝贝特按钮
		uiR.ObjectList[10].SetActive (!GameData.IsWaiWangbobbeta);
		uiR.ObjectList [10].AddComponent<MyUIButtonListener> ().onClick = delegate(GameObject go) {
			//打开提示界面
			UICenter.instance.OpenPopPanel (UIPopPanelType.GetBBTPopPanel);
		};
	}

	public override void Open()
	{
		base.Open();
		//动画播放
		mPlayTween.resetOnPlay = true;
		mPlayTween.Play(true);
		Initialize();
	}

	public void Initialize()
	{
		if (m_transRoot == null)
		{
			return;
		}
		isRequestOk = true;
		TicketLabel.text = UINetData.Instance.TicketCount.ToString();
		BBtLable.text = UINetData.Instance.BBtCount.ToString();
		// Old nodes are destroyed before new ones are added, so repeated calls do not stack
		// duplicate entries.
		for (int i = 0, icnt = m_transRoot.childCount; i < icnt; ++i)
		{
			UnityEngine.Object.Destroy(m_transRoot.GetChild(i).gameObject);
		}
		Dictionary<int, ShopConfig> dict = ShopConfig.getDicByType(10);
		List<ShopConfig> shoplist = new List<ShopConfig>();
		foreach (KeyValuePair<int, ShopConfig> item in dict)
		{
			shoplist.Add(item.Value);
		}

		for (int i = 0; i < shoplist.Count; i++)
		{
			GameObject go = UnityEngine.Object.Instantiate(m_transPrototype.gameObject) as GameObject;
			go.SetActive(true);

			Transform trans = go.transform;
			// Each clone is parented under the list root and keeps the prototype's scale, so the
			// grid lays it out like the original.
			trans.parent = m_transRoot;
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = m_transPrototype.localScale;
			UITicketNode le = go.AddComponent<UITicketNode>();
			le.Initialize(shoplist[i]);
		}

		// The grid is repositioned and the scroll view reset after all nodes are added, so the
		// list starts at the top.
		m_transRoot.GetComponent<UIGrid>().repositionNow = true;
		m_uiScrollView.ResetPosition();
	}

	private void OnReturnClick(GameObject go)
	{
		UICenter.instance.ChangePanel(UIPanelType.GameName);
		//开始玩按钮回来
		Loom.QueueOnMainThread(() => {
			UICenter.instance.OpenPopPanel(UIPopPanelType.FlashStart);
		}, 0.3f);
	}

	public void Confirm(UITicketNode node)
	{
		// The selected node is stored because Request reads its config Id when the player
		// confirms.
		m_currentNode = node;
		m_transConfirm.gameObject.SetActive(true);
		int moneyType = m_currentNode.Conf.MoneyType;
		// Money type 3 prefixes "￥" and adds no unit. For example, Money 6 shows "￥6" with an
		// empty unit. Types 1 and 2 use text 184 and 756, and any other type uses text 4750.
		m_lbConfirm.text = string.Format(LanguageManager.GetLanguage("1707"),
			(moneyType == 3 ? "￥" : string.Empty) + m_currentNode.Conf.Money,
			(moneyType == 3 ? string.Empty :
			moneyType == 1 ? LanguageManager.GetLanguage("184") :
			moneyType == 2 ? LanguageManager.GetLanguage("756") :
			LanguageManager.GetLanguage("4750")),
			m_currentNode.Conf.PurchaseNum);
	}

	void OnConfirmBGClick(GameObject go)
	{
		m_transConfirm.gameObject.SetActive(false);
	}
	//确认购买
	void OnConfirmClick(GameObject go)
	{
		Request();
	}

	public void CloseConfirm()
	{
		if (m_transConfirm == null)
		{
			return;
		}
		m_transConfirm.gameObject.SetActive(false);
	}

	//请求是否同意购买
	public void Request(bool isfree=false, int usediyongquan = 0)
	{
		isRequestOk = false;
		NetworkUpdater.instance.BuyTicket((RetErrorMsg msg) =>{
			CloseConfirm();
			if (msg.RetCode == 0) {
				NetworkUpdater.instance.RetTicketList((retticketlist, b) => {
					if (b == null && retticketlist != null) {
						// isfree chooses between success text 4163 and 4186.
						string str = LanguageManager.GetLanguage(isfree ? 4163 : 4186);
						PopMessageUIItem.Show(str, PopMessageUIItem.PopType.Success, false);
						//刷新
						FlashStartUIPopPanel.instance.ListItems = retticketlist;
						UINetData.Instance.TicketCount = (int)retticketlist.TicketNum;
						UINetData.Instance.BBtCount = (int)retticketlist.EMoney;
						UINetData.Instance.DiYongQuanCount = (int)retticketlist.ECoupon;
						// Initialize rebuilds the list and sets isRequestOk back to true.
						Initialize();
					}
				});
			}
			else {
				isRequestOk = true;
			}
		}, m_currentNode.Conf.Id, usediyongquan);
	}
}
