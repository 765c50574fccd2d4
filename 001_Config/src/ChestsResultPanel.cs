/*
 * Plays the chest-opening reward sequence and previews a chest's possible rewards. The Show
 * overload that takes a reward list stores it in GetList and rebuilds the grey preview list
 * through LeftRefresh. It then runs OpenRefresh: PlayOpen animates the first chest, and Refresh
 * shows the reward at index, updates stored counts and flies an effect to the matching preview
 * row. Each click on the mask runs MaskClick, which advances index and repeats PlayOpen1 then
 * Refresh until the list is used up and CloseUI runs. The isPlaying flag blocks clicks from the
 * start of an opening animation until Refresh finishes, and the static OverFollowDic carries
 * per-item overflow amounts that Refresh pays out as currency.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Config.ConfigObj;
using UnityEngine;

public class ChestsResultPanel : BaseUIPopPanel
{
	/// <summary>
	/// Set in Awake. The static Show methods and queued callbacks all go through it, and callbacks
	/// check it for null because the panel can be destroyed before they run.
	/// </summary>
	public static ChestsResultPanel Instance { get; private set; }

	/// <summary>
	/// True from the start of PlayOpen or PlayOpen1 until Refresh finishes showing a reward;
	/// MaskClick ignores clicks while it is set.
	/// </summary>
	public bool isPlaying { get; private set; }

	/// <summary>
	/// True while a panel exists and holds a non-empty reward list, which the list-taking Show
	/// overload provides.
	/// </summary>
	public static bool isOpening
	{
		get
		{
			return ChestsResultPanel.Instance != null && ChestsResultPanel.Instance.GetList != null && ChestsResultPanel.Instance.GetList.Count > 0;
		}
	}

	private Animator mAnimator;

	private UITexture RewardIcon;
	private UILabel RewardName;
	private UILabel RewardDes;
	private UILabel RewardNums;

	private UILabel LeftNums;

	private GameObject FxLoop;
	private GameObject FxOpen;

	private GameObject Type1Obj;
	private UILabel Type1Name;

	private UILabel Type1Num;
	private UILabel Type1Des;

	private UITexture Type1Icon;

	private GameObject Type2Obj;
	private UILabel Reward2Name;
	private UILabel Type2Num;
	private UISprite QualitySprite;

	private UILabel QualityLabel;
	private UILabel Type2Des;
	private UILabel Type2UpLable;

	private UISlider Type2NumSlider;
	private UISprite Type2Arrow;

	private GameObject Type3Obj;
	private UILabel Reward3Name;
	private UILabel Reward3State;
	private UISprite Quality3Sprite;

	private UILabel Quality3Label;
	private UILabel Reward3Des;

	private GameObject Reward3Fx;

	private UITexture ChestsUpIcon;
	private UITexture ChestsDownIcon;
	private UITexture ChestsIcon;

	private GameObject mRewardItem;

	private GameObject mRewardGroupItem;

	private Transform UnUseRoot;
	private Transform RewardRoot;

	private UIScrollView RewardScrollView;

	/// <summary>
	/// Local position of the first reward group in the preview list; later groups are placed below
	/// the previous one.
	/// </summary>
	private Vector3 StartPosi = new Vector3(0f, 206f, 0f);
	private TweenAlpha RewardTweenAlpha;

	private Transform FxGetTrans;

	private ChestsOpenPanel mChestsOpenPanel;

	/// <summary>
	/// Groups currently shown in the preview list, in layout order. LeftRefresh positions each new
	/// group under the last entry here, and Clean returns them all to UnUseRoot.
	/// </summary>
	private List<ChestsRewardGroupItem> ChestsRewardItems = null;
	/// <summary>
	/// Current reward as item id and count, read from GetList at index.
	/// </summary>
	private KeyValuePair<uint, uint> ItemInfo;
	private uint ChestsID;
	/// <summary>
	/// Rewards being revealed, one per click; may be a shuffled copy of the list passed to Show.
	/// </summary>
	private List<KeyValuePair<uint, uint>> GetList = null;
	private bool iszhen = false;
	/// <summary>
	/// Position in GetList of the reward on screen; reset to 0 by Show and advanced by MaskClick.
	/// </summary>
	private int index = 0;

	public GameObject HandGO;
	public GameObject DaXingYunFx;

	private UILabel MofawuTitle;
	private UILabel MofawuTitleTips;
	private GameObject NextBtnGO;
	private GameObject LastBtnGO;
	private GameObject CanUpFx;

	private uint ShopLevel;
	private uint SelectChestsID = 0;

	/// <summary>
	/// Registers the singleton and pulls every widget from the UIReference by slot number, so the
	/// slot order must match the prefab. Slot 0 is the mask whose click advances the reveal. The
	/// row and group templates get their item components here, so pooled copies made from them
	/// already carry them.
	/// </summary>
	public override void Awake()
	{
		ChestsResultPanel.Instance = this;
		this.curPanel = UIPopPanelType.ChestsResultPanel;
		base.Awake();
		this.ChestsRewardItems = new List<ChestsRewardGroupItem>();
		UIReference component = base.GetComponent<UIReference>();
		if (component != null)
		{
			component.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject obj)
			{
				base.StartCoroutine(this.MaskClick());
			};
			this.mAnimator = component.Get<Animator>(1);
			this.RewardIcon = component.Get<UITexture>(2);
			this.RewardName = component.Get<UILabel>(3);
			this.RewardDes = component.Get<UILabel>(4);
			this.RewardNums = component.Get<UILabel>(5);
			this.LeftNums = component.Get<UILabel>(6);
			this.FxLoop = component.ObjectList[7];
			this.FxOpen = component.ObjectList[8];
			this.Type1Obj = component.ObjectList[9];
			this.Type2Obj = component.ObjectList[10];
			this.FxGetTrans = component.ObjectList[11].transform;
			this.Type1Name = component.Get<UILabel>(12);
			this.Type1Num = component.Get<UILabel>(13);
			this.Type1Icon = component.Get<UITexture>(14);
			this.Type2Num = component.Get<UILabel>(15);
			this.Type2Arrow = component.Get<UISprite>(16);
			this.Type2NumSlider = component.Get<UISlider>(17);
			this.Reward2Name = component.Get<UILabel>(18);
			this.Type3Obj = component.ObjectList[19];
			this.Quality3Sprite = component.Get<UISprite>(20);
			this.Quality3Label = component.Get<UILabel>(21);
			this.ChestsUpIcon = component.Get<UITexture>(22);
			this.ChestsDownIcon = component.Get<UITexture>(23);
			this.ChestsIcon = component.Get<UITexture>(24);
			this.Reward3Name = component.Get<UILabel>(25);
			this.mRewardItem = component.ObjectList[26];
			this.mRewardItem.AddComponent<ChestsRewardItem>();
			this.mRewardGroupItem = component.ObjectList[27];
			this.mRewardGroupItem.AddComponent<ChestsRewardGroupItem>();
			this.UnUseRoot = component.ObjectList[28].transform;
			this.RewardRoot = component.ObjectList[29].transform;
			this.RewardScrollView = component.ObjectList[29].GetComponent<UIScrollView>();
			this.RewardTweenAlpha = component.ObjectList[29].GetComponent<TweenAlpha>();
			this.mChestsOpenPanel = component.ObjectList[30].AddComponent<ChestsOpenPanel>();
			this.Type2Des = component.Get<UILabel>(31);
			this.QualitySprite = component.Get<UISprite>(32);
			this.QualityLabel = component.Get<UILabel>(33);
			this.Reward3Des = component.Get<UILabel>(34);
			this.Reward3Fx = component.ObjectList[35];
			this.HandGO = component.ObjectList[36];
			this.Type2UpLable = component.ObjectList[37].GetComponent<UILabel>();
			this.DaXingYunFx = component.ObjectList[38];
			this.MofawuTitle = component.ObjectList[39].GetComponent<UILabel>();
			this.NextBtnGO = component.ObjectList[40];
			this.NextBtnGO.SetActive(false);
			this.LastBtnGO = component.ObjectList[41];
			this.LastBtnGO.SetActive(false);
			this.MofawuTitleTips = component.ObjectList[42].GetComponent<UILabel>();
			this.MofawuTitleTips.enabled = false;
			this.CanUpFx = component.ObjectList[43];
			this.CanUpFx.SetActive(false);
			this.Reward3State = component.ObjectList[44].GetComponent<UILabel>();
			this.Type1Des = component.ObjectList[45].GetComponent<UILabel>();
			this.MofawuTitle.text = LanguageManager.GetLanguage(4988, new object[0]);
		}
	}

	/// <summary>
	/// Hides the hand and closes the name panel and the shop box page while the result is on
	/// screen; Close reopens the shop box page.
	/// </summary>
	public override void Open()
	{
		base.Open();
		this.HandGO.SetActive(false);
		if (GameNameUIPanel.instance != null)
		{
			GameNameUIPanel.instance.Close();
		}
		if (ShopBoxUIPage.Instance != null)
		{
			ShopBoxUIPage.Instance.Close();
		}
	}

	/// <summary>
	/// Destroys the panel itself rather than hiding it, so the next Show builds a fresh one through
	/// UICenter. Overflow amounts are cleared here so they do not carry into the next opening.
	/// </summary>
	public override void Close()
	{
		base.Close();
		UnityEngine.Object.Destroy(base.gameObject);
		ChestsResultPanel.OverFollowDic.Clear();
		SoundManager.instance.PlayBack(SoundType.None);
		if (ShopBoxUIPage.Instance != null)
		{
			ShopBoxUIPage.Instance.ForceOpen();
			ShopBoxUIPage.Instance.ShowChestsHideEffect();
		}
		if (ChestsTeamBox.IsExist)
		{
			ChestsTeamBox.instance.Close();
		}
	}

	/// <summary>
	/// Preview path: sets the chest ids and shop level, then queues three steps. They hide the
	/// opening animator, rebuild the grey reward list and hand the shop data to the embedded open
	/// panel.
	/// </summary>
	public static void Show(int type, int chestsid, usercmd.RetBlackShopList Info)
	{
		if (Info == null)
		{
			return;
		}
		// The lines after this dereference Instance, so opening the pop panel has to run Awake and
		// set it.
		if (ChestsResultPanel.Instance == null)
		{
			UICenter.instance.OpenPopPanel(UIPopPanelType.ChestsResultPanel);
		}
		ChestsResultPanel.Instance.ChestsID = (uint)chestsid;
		ChestsResultPanel.Instance.SelectChestsID = ChestsResultPanel.Instance.ChestsID;
		ChestsResultPanel.Instance.ShopLevel = UINetData.Instance.ShopLevel;
		// Each queued step rechecks Instance because the panel may have been closed and destroyed
		// before the queue runs.
		Loom.QueueOnOneAction(delegate
		{
			if (ChestsResultPanel.Instance != null)
			{
				ChestsResultPanel.Instance.mAnimator.gameObject.SetActive(false);
			}
		}, false);
		Loom.QueueOnOneAction(delegate
		{
			if (ChestsResultPanel.Instance != null)
			{
				ChestsResultPanel.Instance.LeftRefresh(UINetData.Instance.ShopLevel);
			}
		}, false);
		Loom.QueueOnOneAction(delegate
		{
			if (ChestsResultPanel.Instance != null)
			{
				ChestsResultPanel.Instance.mChestsOpenPanel.Show(type, chestsid, Info);
			}
		}, false);
	}

	/// <summary>
	/// Same deferred preview sequence as the overload above, keyed by the box slot's Id instead of
	/// a shop chest id.
	/// </summary>
	public static void Show(usercmd.RetNewBoxList.BoxSlot Info)
	{
		if (Info == null)
		{
			return;
		}
		if (ChestsResultPanel.Instance == null)
		{
			UICenter.instance.OpenPopPanel(UIPopPanelType.ChestsResultPanel);
		}
		ChestsResultPanel.Instance.ChestsID = Info.Id;
		ChestsResultPanel.Instance.SelectChestsID = Info.Id;
		ChestsResultPanel.Instance.ShopLevel = UINetData.Instance.ShopLevel;
		Loom.QueueOnOneAction(delegate
		{
			if (ChestsResultPanel.Instance != null)
			{
				ChestsResultPanel.Instance.mAnimator.gameObject.SetActive(false);
			}
		}, false);
		Loom.QueueOnOneAction(delegate
		{
			if (ChestsResultPanel.Instance != null)
			{
				ChestsResultPanel.Instance.LeftRefresh(UINetData.Instance.ShopLevel);
			}
		}, false);
		Loom.QueueOnOneAction(delegate
		{
			if (ChestsResultPanel.Instance != null)
			{
				ChestsResultPanel.Instance.mChestsOpenPanel.Show(Info);
			}
		}, false);
	}

	/// <summary>
	/// Starts the reveal: hides the embedded open panel, stores the rewards, resets index, rebuilds
	/// the preview list for ChestsID and starts the opening coroutine. PlayOpen reads the entry at
	/// index 0, so the list needs at least one entry.
	/// </summary>
	public static void Show(uint ChestsID, List<KeyValuePair<uint, uint>> list, bool iszhen = false)
	{
		if (list == null)
		{
			return;
		}
		if (ChestsResultPanel.Instance == null)
		{
			UICenter.instance.OpenPopPanel(UIPopPanelType.ChestsResultPanel);
		}
		ChestsResultPanel.Instance.mChestsOpenPanel.Close();
		ChestsResultPanel.Instance.iszhen = iszhen;
		ChestsResultPanel.Instance.GetList = list;
		// About 35% of calls reveal the rewards in random order. OrderBy with random keys builds a
		// new list, so the caller's list keeps its order.
		if (UnityEngine.Random.Range(0f, 1f) < 0.35f)
		{
			UnityEngine.Debug.Log("宝箱奖励乱序");
			ChestsResultPanel.Instance.GetList = list.OrderBy((KeyValuePair<uint, uint> k) => UnityEngine.Random.Range(0f, 1f)).ToList();
		}
		ChestsResultPanel.Instance.ChestsID = ChestsID;
		ChestsResultPanel.Instance.index = 0;
		// ChestsID must be assigned before this, since LeftRefresh returns early on 0 and looks up
		// the preview groups by it.
		ChestsResultPanel.Instance.LeftRefresh(0u);
		ChestsResultPanel.Instance.mAnimator.gameObject.SetActive(true);
		ChestsResultPanel.Instance.StartCoroutine(ChestsResultPanel.Instance.OpenRefresh());
	}

	/// <summary>
	/// Ends the reveal by asking UICenter for no pop panel and dropping the stored old shop data;
	/// if the name panel is current, it rechecks its chest state.
	/// </summary>
	private void CloseUI()
	{
		UICenter.instance.OpenPopPanel(UIPopPanelType.None);
		UINetData.Instance.WidgetOldShop = null;
		if (UICenter.instance.CurUIPanel == UIPanelType.GameName)
		{
			BaseGameNameUIPanel.instance.CheckChestsState();
		}
	}

	/// <summary>
	/// Loads the chest texture plus its "_down" and "_up" variants from the config icon path, and
	/// hides the lucky effect and hand before the opening animation.
	/// </summary>
	private void RefreshChests()
	{
		ShopConfig equip = ShopConfig.getEquip((int)this.ChestsID);
		this.ChestsIcon.mainTexture = ResManager.GetResouse<Texture2D>(equip.Icon, null);
		this.ChestsDownIcon.mainTexture = ResManager.GetResouse<Texture2D>(equip.Icon + "_down", null);
		this.ChestsUpIcon.mainTexture = ResManager.GetResouse<Texture2D>(equip.Icon + "_up", null);
		this.DaXingYunFx.SetActive(false);
		this.HandGO.SetActive(false);
	}

	/// <summary>
	/// Returns the tens digit of id: for 1234, 1234 % 100 is 34 and 34 / 10 is 3.
	/// </summary>
	private static uint getlevel(uint id)
	{
		return id % 100u / 10u;
	}

	/// <summary>
	/// Rebuilds the preview list from PreviewConfig's title groups. Each group keeps the ids that
	/// pass ShopUIPanel.CheckShow or are force-shown, groups left empty are skipped, and the rest
	/// are stacked vertically, all greyed out. Groups come from the UnUseRoot pool when possible
	/// and from the template otherwise.
	/// </summary>
	private void LeftRefresh(uint shoplevel = 0u)
	{
		if (this.ChestsID == 0u)
		{
			return;
		}
		this.Clean();
		// Replays the list fade-in from its start on each rebuild.
		if (this.RewardTweenAlpha != null)
		{
			this.RewardTweenAlpha.ResetToBeginning();
			this.RewardTweenAlpha.Play(true);
		}
		List<TitleIDList> titleIDList = PreviewConfig.GetTitleIDList((int)this.ChestsID);
		List<int> forceShowList = PreviewConfig.GetForceShowList((int)this.ChestsID);
		int shownChestsID = (int)this.ChestsID;
		if (titleIDList != null)
		{
			List<int> list = new List<int>();
			foreach (TitleIDList group in titleIDList)
			{
				// Stops building, without resetting the scroll view, if the panel is gone or the
				// chest id has changed.
				if (ChestsResultPanel.Instance == null || shownChestsID != (int)this.ChestsID)
				{
					return;
				}
				list.Clear();
				foreach (int current in group.IDList)
				{
					if (ShopUIPanel.CheckShow(ShopConfig.getEquip(current)) || (forceShowList != null && forceShowList.Contains(current)))
					{
						list.Add(current);
					}
				}
				if (list.Count == 0)
				{
					continue;
				}
				string text = LanguageManager.GetLanguage(group.TitleID, new object[0]);
				ChestsRewardGroupItem chestsRewardGroupItem = CommonUtil.GetItemFromUnUse<ChestsRewardGroupItem>(this.RewardRoot, this.UnUseRoot, string.Empty);
				if (chestsRewardGroupItem == null)
				{
					chestsRewardGroupItem = NGUITools.AddChild(this.RewardRoot.gameObject, this.mRewardGroupItem).GetComponent<ChestsRewardGroupItem>();
				}
				if (this.ChestsRewardItems.Count > 0)
				{
					ChestsRewardGroupItem lastGroup = this.ChestsRewardItems[this.ChestsRewardItems.Count - 1];
					Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(lastGroup.transform, lastGroup.transform);
					Vector3 localPosition = lastGroup.transform.localPosition;
					// Places the group 20 units below the bottom edge of the previous one. With
					// the previous group at y 206 and bounds centre -100, height 200, the new y is
					// 206 - 100 - 100 - 20 = -14.
					chestsRewardGroupItem.transform.localPosition = new Vector3(0f, localPosition.y + bounds.center.y - bounds.size.y * 0.5f - 20f, 0f);
				}
				else
				{
					chestsRewardGroupItem.transform.localPosition = this.StartPosi;
				}
				chestsRewardGroupItem.SetInfo(this.mRewardItem, this.UnUseRoot, list, text);
				chestsRewardGroupItem.SetGray(true);
				// A pooled group may already be in the list, so it is only appended once.
				if (chestsRewardGroupItem != null && !this.ChestsRewardItems.Contains(chestsRewardGroupItem))
				{
					this.ChestsRewardItems.Add(chestsRewardGroupItem);
				}
			}
		}
		// Scrolls back to the top after the groups change.
		this.RewardScrollView.ResetPosition();
	}

	/// <summary>
	/// Returns every group to the pool and clears the static id-to-row lookup, so
	/// GetChestsRewardItem cannot return rows from the previous list.
	/// </summary>
	private void Clean()
	{
		for (int i = 0; i < this.ChestsRewardItems.Count; i++)
		{
			this.ChestsRewardItems[i].Clean();
			CommonUtil.RemoveToUnUse(this.ChestsRewardItems[i], this.UnUseRoot);
		}
		this.ChestsRewardItems.Clear();
		ChestsRewardGroupItem.ChestsRewardItemDic.Clear();
	}

	/// <summary>
	/// First reveal: sets the chest textures, waits for the whole opening animation, then shows the
	/// first reward.
	/// </summary>
	private IEnumerator OpenRefresh()
	{
		this.RefreshChests();
		yield return base.StartCoroutine(this.PlayOpen());
		base.StartCoroutine(this.Refresh());
		yield break;
	}

	/// <summary>
	/// Overflow amounts per item id, read by Refresh and cleared in Close.
	/// </summary>
	public static Dictionary<uint, uint> OverFollowDic = new Dictionary<uint, uint>();

	/// <summary>
	/// Keeps the first non-zero amount per id; later calls for the same id and zero amounts are
	/// ignored.
	/// </summary>
	public static void AddOverFollow(uint id, uint num)
	{
		if (!ChestsResultPanel.OverFollowDic.ContainsKey(id) && num > 0u)
		{
			ChestsResultPanel.OverFollowDic.Add(id, num);
		}
	}

	/// <summary>
	/// Shows the reward at index. It writes the new count back through SetMyWidgetOldCount before
	/// animating, so a later reward of the same item starts from the updated count. EquipType 1
	/// rolls a plain count, 2 to 4 show the item card, and 7 and 13 show progress toward a compose
	/// target or a plain count. Any overflow is then shown as extra currency, and isPlaying is
	/// cleared only at the end.
	/// </summary>
	private IEnumerator Refresh()
	{
		// Past the end of the list the reveal is over, so the panel is closed instead.
		if (this.GetList == null || this.index >= this.GetList.Count)
		{
			this.CloseUI();
		}
		else
		{
			this.ItemInfo = this.GetList[this.index];
			ShopConfig config = ShopConfig.getEquip((int)this.ItemInfo.Key);
			this.RewardName.text = LanguageManager.GetLanguage(config.Name, new object[0]);
			this.RewardNums.text = "+" + this.ItemInfo.Value;
			// Rewards still to come after this one: with 5 rewards and index 0 it shows 4.
			this.LeftNums.text = (this.GetList.Count - this.index - 1).ToString();
			int overflow = 0;
			uint oldcount = UINetData.Instance.GetMyWidgetOldCount((int)this.ItemInfo.Key);
			uint newcount = oldcount + this.ItemInfo.Value;
			int formula = 0;
			int addvalue = (int)this.ItemInfo.Value;
			UINetData.Instance.SetMyWidgetOldCount((int)this.ItemInfo.Key, newcount);
			ChestsRewardItem Item = ChestsRewardGroupItem.GetChestsRewardItem(config.Id);
			// Discards a lookup result whose id does not match, so only a row for this exact item
			// receives the flight.
			if (Item != null && Item.id != config.Id)
			{
				Item = null;
			}
			// An EquipType 2 item with no row in the preview list gets its own pop-up after 0.3
			// seconds.
			if (Item == null && config.EquipType == 2)
			{
				int id = config.Id;
				Loom.QueueOnMainThread(delegate
				{
					RewardGuangHuanPop.Show(id);
				}, 0.3f);
			}
			if (Item != null)
			{
				// Works out how far the scroll view must move so the row sits between y -270 and
				// 147 in its clipped space, after dividing out the UI root scale.
				Vector3 pos = Item.transform.position - this.RewardScrollView.transform.position;
				Vector3 localScale = UIRoot.list[0].transform.localScale;
				pos /= localScale.x;
				pos.x = 0f;
				pos.z = 0f;
				pos.y -= this.RewardScrollView.panel.clipOffset.y;
				// Outside that band the offset is the distance back to the edge: a row at -400
				// gives 130, and one at 200 gives -53. Inside the band no scrolling is needed.
				if (pos.y < -270f)
				{
					pos.y = -270f - pos.y;
				}
				else if (pos.y > 147f)
				{
					pos.y = 147f - pos.y;
				}
				else
				{
					pos.y = 0f;
				}
				if (pos.y != 0f)
				{
					base.StartCoroutine(AccUtils.MoveTo(this.RewardScrollView, pos, 0.3f));
				}
				// HandGO reads as null once the panel is destroyed, which stops the flight after
				// Close. The lambda captures addvalue and formula as variables, so SetCount
				// receives the values the switch below assigns.
				Loom.QueueOnOneAction(delegate()
				{
					if (this.HandGO == null)
					{
						return;
					}
					this.FxGetTrans.gameObject.SetActive(true);
					SoundManager.instance.PlayEvent("BaoXiang_Fly", false, 1f);
					base.StartCoroutine(AccUtils.MoveTo(this.FxGetTrans, this.RewardIcon.transform.position, Item.transform, 0.8f, delegate
					{
						this.FxGetTrans.gameObject.SetActive(false);
						Item.SetCount(addvalue, formula);
					}, false));
				}, false);
			}
			switch (config.EquipType)
			{
			// Plain resource: rolls the count label from old to new after 0.6 seconds.
			case 1:
				SoundManager.instance.PlayEvent("BaoXiang_ZiYuan", true, 1f);
				this.Type1Obj.SetActive(true);
				this.Type1Name.color = GameData.Green;
				this.Type1Name.text = LanguageManager.GetLanguage(4749, new object[]
				{
					LanguageManager.GetLanguage(config.Name, new object[0])
				});
				this.Type1Icon.mainTexture = ResManager.GetResouse<Texture2D>(ShopConfig.getIcon(config.Id), null);
				this.Type1Des.text = string.Empty;
				this.RewardIcon.mainTexture = ResManager.GetResouse<Texture2D>(ShopConfig.getIcon(config.Id), null);
				this.RewardIcon.width = 128;
				this.RewardIcon.height = 128;
				this.RewardIcon.transform.localPosition = new Vector3(0f, 19f, 0f);
				this.Type1Num.text = oldcount.ToString();
				yield return new WaitForSeconds(0.6f);
				base.StartCoroutine(CommonUtil.RollNumLableAni(this.Type1Num, oldcount, newcount));
				break;
			// Item cards: formula becomes 1 for the row update. Type 3 uses the small 128 icon,
			// and types 2 and 4 the large 215 one.
			case 2:
			case 3:
			case 4:
				formula = 1;
				SoundManager.instance.PlayEvent("BaoXiang_Perfect", true, 1f);
				this.Type3Obj.SetActive(true);
				if (ChestsResultPanel.OverFollowDic.ContainsKey((uint)config.Id))
				{
					overflow = (int)ChestsResultPanel.OverFollowDic[(uint)config.Id];
				}
				this.Reward3State.enabled = (overflow > 0);
				this.Reward3Name.text = LanguageManager.GetLanguage(config.Name, new object[0]);
				if (config.EquipType != 3)
				{
					this.RewardIcon.width = 215;
					this.RewardIcon.height = 215;
					this.RewardIcon.transform.localPosition = Vector3.zero;
				}
				else
				{
					this.RewardIcon.width = 128;
					this.RewardIcon.height = 128;
					this.RewardIcon.transform.localPosition = new Vector3(0f, 19f, 0f);
				}
				this.RewardIcon.mainTexture = ResManager.GetResouse<Texture2D>(ShopConfig.getIcon(config.Id), null);
				// The description entry follows the type: 2 gives 4180, 3 gives 4181 and 4 gives
				// 4182.
				string language = LanguageManager.GetLanguage(config.EquipType + 4180 - 2, new object[0]);
				this.Reward3Des.text = language;
				this.Type1Des.text = language;
				this.QualitySprite.enabled = false;
				this.QualityLabel.text = string.Empty;
				this.Quality3Sprite.enabled = false;
				this.Quality3Label.text = string.Empty;
				this.Reward3Name.transform.localPosition = new Vector3(30f, 107f, 0f);
				yield return new WaitForSeconds(0.5f);
				this.Reward3Fx.SetActive(true);
				break;
			// Pieces toward a composed item. targetid is the item they build toward, found from
			// the owned source items when the config lists any and from ShopConfig otherwise; have
			// tells whether a source item is owned.
			case 7:
			case 13:
				SoundManager.instance.PlayEvent("BaoXiang_DaoJu", true, 1f);
				this.Reward2Name.text = LanguageManager.GetLanguage(config.Name, new object[0]);
				language = ((config.EquipType != 7) ? LanguageManager.GetLanguage(7989, new object[0]) : LanguageManager.GetLanguage(4850, new object[0]));
				this.RewardDes.text = language;
				this.Type1Des.text = language;
				this.RewardIcon.mainTexture = ResManager.GetResouse<Texture2D>(ShopConfig.getIcon(config.Id), null);
				int targetid = 0;
				int curid = 0;
				bool have = false;
				if (config.SourceItem.Count > 0)
				{
					UINetData.Instance.GetWidgetLevel(config.SourceItem, ref curid, ref targetid, ref have);
				}
				else
				{
					targetid = ShopConfig.GetCanToComposeID(config.Id, true);
				}
				if (config.EquipType == 13)
				{
					this.RewardIcon.width = 215;
					this.RewardIcon.height = 215;
					this.RewardIcon.transform.localPosition = Vector3.zero;
					if (have)
					{
						// Shows the last digit of curid; for example, 5023 gives 3.
						this.Type2Des.text = LanguageManager.GetLanguage(1757, new object[]
						{
							curid % 10
						});
					}
					else
					{
						this.Type2Des.text = LanguageManager.GetLanguage(4990, new object[0]);
					}
					// Type 13 shows a 3D model instead of a texture. The model is loaded 0.2
					// seconds later under RewardIcon and destroyed by MaskClick on the next click.
					this.RewardIcon.mainTexture = null;
					Loom.QueueOnMainThread(delegate()
					{
						int canToComposeID = ShopConfig.GetCanToComposeID(config.Id, true);
						ShopConfig equip = ShopConfig.getEquip(canToComposeID);
						// Uses the compose target's icon path unless its last digit is 0 or 1, in
						// which case it uses the next id's: 3401 uses 3402's icon, and 3403 uses
						// its own.
						string path = (equip.Id % 10 > 1) ? equip.Icon : ShopConfig.getEquip(equip.Id + 1).Icon;
						this.curEffectGo = ResManager.GetGameObj(path, null);
						this.curEffectGo.transform.parent = this.RewardIcon.transform;
						this.curEffectGo.transform.localPosition = Vector3.zero - Vector3.forward * 15f;
						this.curEffectGo.transform.localScale = Vector3.one * 100f;
						this.curEffectGo.transform.localRotation = Quaternion.identity;
						UICenter.ChangeLayer(this.curEffectGo, LayerMask.NameToLayer("UI"));
						UICenter.ResetShader(this.curEffectGo);
					}, 0.2f);
				}
				else
				{
					this.RewardIcon.width = 128;
					this.RewardIcon.height = 128;
					this.RewardIcon.transform.localPosition = new Vector3(0f, 19f, 0f);
					this.Type2Des.text = LanguageManager.GetLanguage(4990, new object[0]);
				}
				ShopConfig target = ShopConfig.getEquip(targetid);
				if (ChestsResultPanel.OverFollowDic.ContainsKey((uint)config.Id))
				{
					overflow = (int)ChestsResultPanel.OverFollowDic[(uint)config.Id];
				}
				// Overflow tints the upgrade label red with its own text; otherwise the label is
				// green. Either way it stays hidden until the slider animation finishes.
				if (overflow > 0)
				{
					this.Type2UpLable.text = LanguageManager.GetLanguage(7995, new object[0]);
					this.Type2UpLable.color = new Color(1f, 0.043137256f, 0.11372549f);
				}
				else
				{
					this.Type2UpLable.color = new Color(0.10980392f, 0.69803923f, 0f);
				}
				this.Type2UpLable.enabled = false;
				this.CanUpFx.SetActive(false);
				this.QualitySprite.enabled = false;
				this.QualityLabel.text = string.Empty;
				this.Reward2Name.transform.localPosition = new Vector3(30f, 107f, 0f);
				// formula is how many of this piece the target needs, or 0 if the target's formula
				// does not list it.
				formula = ((!target.AllFormulaDic.ContainsKey(config.Id)) ? 0 : target.AllFormulaDic[config.Id]);
				if (formula > 0)
				{
					this.Type2Obj.SetActive(true);
					this.Type2NumSlider.gameObject.SetActive(true);
					this.Type2Num.text = newcount + "/" + formula;
					// The row is updated to the total held rather than the amount added.
					addvalue = (int)newcount;
					float upvalue = ShopUIPanel.CheckOldDeepComposePercent(targetid);
					// When the target can be made, the label text depends on whether the target
					// id's last digit is above 1.
					if (upvalue >= 1f)
					{
						if (targetid % 10 > 1)
						{
							this.Type2UpLable.text = LanguageManager.GetLanguage(4754, new object[0]);
						}
						else
						{
							this.Type2UpLable.text = LanguageManager.GetLanguage(4748, new object[0]);
						}
					}
					else
					{
						this.Type2UpLable.text = string.Empty;
					}
					base.StartCoroutine(CommonUtil.RollNumLableAnimation(this.Type2Num, oldcount, newcount, string.Empty, "/" + formula, null));
					// Progress sprites use the first pair while the count is below formula and the
					// second once it has reached it. They are set from the old count before the
					// slider runs and from the new count after.
					if ((long)oldcount < formula)
					{
						(this.Type2NumSlider.foregroundWidget as UISprite).spriteName = "jljingdu_2";
						this.Type2Arrow.spriteName = "jljingdu_3";
					}
					else
					{
						(this.Type2NumSlider.foregroundWidget as UISprite).spriteName = "jljingdu_4";
						this.Type2Arrow.spriteName = "jljingdu_6";
					}
					// Waits for the slider to finish. Its callback shows the upgrade label and,
					// when the target can be made, the upgrade effect.
					yield return base.StartCoroutine(CommonUtil.RollSliderAnimation(this.Type2NumSlider, (float)this.ItemInfo.Value, (float)oldcount, (float)formula, delegate
					{
						this.Type2UpLable.enabled = true;
						if (upvalue >= 1f)
						{
							this.CanUpFx.SetActive(true);
						}
					}));
					if ((long)newcount < formula)
					{
						(this.Type2NumSlider.foregroundWidget as UISprite).spriteName = "jljingdu_2";
						this.Type2Arrow.spriteName = "jljingdu_3";
					}
					else
					{
						(this.Type2NumSlider.foregroundWidget as UISprite).spriteName = "jljingdu_4";
						this.Type2Arrow.spriteName = "jljingdu_6";
					}
				}
				else
				{
					// With no formula entry, the piece is shown like a plain resource.
					this.Type1Obj.SetActive(true);
					this.Type1Name.color = GameData.Green;
					this.Type1Name.text = LanguageManager.GetLanguage(4749, new object[]
					{
						LanguageManager.GetLanguage(config.Name, new object[0])
					});
					this.Type1Icon.mainTexture = ResManager.GetResouse<Texture2D>(ShopConfig.getIcon(config.Id), null);
					this.Type1Num.text = oldcount.ToString();
					yield return new WaitForSeconds(0.6f);
					base.StartCoroutine(CommonUtil.RollNumLableAni(this.Type1Num, oldcount, newcount));
				}
				break;
			}
			// Overflow is paid as currency: after 2 seconds the card is replaced by the currency
			// view for config id 1000 + RMoneyType (3 gives 1003). The stored count for that
			// currency is then raised by the overflow and rolled up.
			if (overflow > 0)
			{
				yield return new WaitForSeconds(2f);
				SoundManager.instance.PlayEvent("BaoXiang_ZiYuan", true, 1f);
				this.Type1Obj.SetActive(true);
				this.Type2Obj.SetActive(false);
				this.Type3Obj.SetActive(false);
				config = ShopConfig.getEquip(1000 + config.RMoneyType);
				this.Type1Name.text = LanguageManager.GetLanguage(8075, new object[]
				{
					LanguageManager.GetLanguage(config.Name, new object[0]),
					overflow
				});
				this.Type1Name.color = Color.gray;
				this.Type1Icon.mainTexture = ResManager.GetResouse<Texture2D>(config.Icon, null);
				oldcount = UINetData.Instance.GetMyWidgetOldCount(config.Id);
				newcount = (uint)((long)oldcount + (long)overflow);
				UINetData.Instance.SetMyWidgetOldCount(config.Id, newcount);
				yield return base.StartCoroutine(CommonUtil.RollNumLableAni(this.Type1Num, oldcount, newcount));
			}
			// Re-enables mask clicks only after everything above, including any overflow roll, has
			// finished.
			this.isPlaying = false;
		}
		yield break;
	}

	/// <summary>
	/// Opening animation for the first reward, at least 1.5 seconds long. When the reward count is
	/// above the item's Lucky value, the animator is frozen while the lucky effect plays for 1.8
	/// seconds. It ends by starting the looped background sound, picked by iszhen, and the loop
	/// effect.
	/// </summary>
	private IEnumerator PlayOpen()
	{
		this.ItemInfo = this.GetList[this.index];
		this.isPlaying = true;
		SoundManager.instance.PlayEvent("BaoXiang_Jump", true, 1f);
		this.mAnimator.Play("Open_BaoXiang");
		yield return new WaitForSeconds(0.5f);
		SoundManager.instance.PlayEvent("BaoXiang_Open", true, 1f);
		yield return new WaitForSeconds(0.5f);
		this.haveLucky = false;
		this.LeftNums.text = (this.GetList.Count - this.index - 1).ToString();
		if ((long)this.ItemInfo.Value > ShopConfig.getEquip((int)this.ItemInfo.Key).Lucky)
		{
			SoundManager.instance.PlayEvent("BaoXiang_GoodLuck", true, 1f);
			this.mAnimator.speed = 0f;
			this.DaXingYunFx.SetActive(true);
			yield return new WaitForSeconds(1.8f);
			this.DaXingYunFx.SetActive(false);
			this.mAnimator.speed = 1f;
			this.haveLucky = true;
		}
		SoundManager.instance.PlayEvent("BaoXiang_FanPai", true, 1f);
		yield return new WaitForSeconds(0.5f);
		if (this.iszhen)
		{
			SoundManager.instance.PlayBack("BaoXiang_KuBa_Loop");
		}
		else
		{
			SoundManager.instance.PlayBack("BaoXiang_Open_Loop");
		}
		this.FxLoop.SetActive(true);
		this.FxOpen.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Set when the most recent opening played the lucky effect.
	/// </summary>
	private bool haveLucky = false;

	/// <summary>
	/// Shorter opening for each later reward, started from MaskClick. It uses the same lucky check
	/// but has no jump sound and does not change the background loop.
	/// </summary>
	private IEnumerator PlayOpen1()
	{
		this.ItemInfo = this.GetList[this.index];
		this.isPlaying = true;
		SoundManager.instance.PlayEvent("BaoXiang_Open", true, 1f);
		// If the animator is already in this state, deactivating and reactivating its object
		// resets it so the clip plays from the start again.
		if (!this.mAnimator.GetCurrentAnimatorStateInfo(0).IsName("Open_BaoXiang_1"))
		{
			this.mAnimator.Play("Open_BaoXiang_1");
		}
		else
		{
			this.mAnimator.gameObject.SetActive(false);
			this.mAnimator.gameObject.SetActive(true);
			this.mAnimator.Play("Open_BaoXiang_1");
		}
		this.haveLucky = false;
		if ((long)this.ItemInfo.Value > ShopConfig.getEquip((int)this.ItemInfo.Key).Lucky)
		{
			SoundManager.instance.PlayEvent("BaoXiang_GoodLuck", true, 1f);
			this.mAnimator.speed = 0f;
			this.DaXingYunFx.SetActive(true);
			yield return new WaitForSeconds(1.8f);
			this.DaXingYunFx.SetActive(false);
			this.mAnimator.speed = 1f;
			this.haveLucky = true;
		}
		yield return new WaitForSeconds(0.5f);
		SoundManager.instance.PlayEvent("BaoXiang_FanPai", true, 1f);
		yield break;
	}

	/// <summary>
	/// Advances to the next reward on a mask click; clicks are ignored during an animation or
	/// before any list is set. With 3 rewards, clicks move index to 1 and then to 2, where the loop
	/// effect is turned off for the last reward. The third click closes the panel.
	/// </summary>
	private IEnumerator MaskClick()
	{
		if (this.isPlaying || this.GetList == null)
		{
			yield break;
		}
		this.index++;
		if (this.index == this.GetList.Count - 1)
		{
			this.FxLoop.SetActive(false);
		}
		if (this.GetList.Count - this.index <= 0)
		{
			this.CloseUI();
			yield break;
		}
		// Removes the type 13 model left by Refresh before clearing the reward views.
		if (this.curEffectGo != null)
		{
			UnityEngine.Object.Destroy(this.curEffectGo);
		}
		this.Reward3Fx.SetActive(false);
		this.Type1Obj.SetActive(false);
		this.Type2Obj.SetActive(false);
		this.Type3Obj.SetActive(false);
		this.DaXingYunFx.SetActive(false);
		this.Reward3Fx.SetActive(false);
		this.RewardIcon.mainTexture = null;
		this.RewardNums.text = string.Empty;
		this.Type1Num.text = string.Empty;
		// The next reward's Refresh starts only after the opening animation completes.
		yield return base.StartCoroutine(this.PlayOpen1());
		base.StartCoroutine(this.Refresh());
		yield break;
	}

	/// <summary>
	/// Model created for a type 13 reward, destroyed on the next click.
	/// </summary>
	private GameObject curEffectGo;
}
