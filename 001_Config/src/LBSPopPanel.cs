/*
 * Provides a location picker popup built lazily as a singleton. Show loads the prefab under
 * UICenter's root, Open adds the two sentinel rows, and Start requests the first page of points of
 * interest. UpdataInfo turns "name*address" strings into rows stacked 68 units apart, with the end
 * button, which fetches the next page, kept 54 units below the last row. A name with an empty
 * address relabels the show-position row instead of adding one. Close destroys the object, and a
 * destroyed Unity object compares equal to null, so the next Show builds a fresh panel.
 */
using UnityEngine;
using System.Collections.Generic;
using usercmd;

public class LBSPopPanel : BaseUIPopPanel
{
	public static LBSPopPanel Instant
	{
		get
		{
			return LBSPopPanel.instance;
		}
	}

	private static void Init()
	{
		if (LBSPopPanel.instance == null)
		{
			GameObject gameObject = ResManager.GetGameObj("LBSPopPanel", null);
			gameObject.transform.parent = UICenter.instance.Root;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			LBSPopPanel.instance = gameObject.AddComponent<LBSPopPanel>();
			LanguageManager.FilterUILable(gameObject.transform);
		}
	}

	public static void Show()
	{
		LBSPopPanel.Init();
		LBSPopPanel.instance.Open();
	}

	public override void Awake()
	{
		base.Awake();
		base.curPanel = UIPopPanelType.LBSPopPanel;
		UIReference component = base.GetComponent<UIReference>();
		if (component != null)
		{
			this.Item = component.ObjectList[0];
			this.Item.AddComponent<LBSPopItem>();
			this.Item.SetActive(false);
			// lastY starts 70 above the template, so with the template at y 0 the first row lands
			// at 2 and the second at -66.
			this.lastY = this.Item.transform.localPosition.y + 70f;
			this.EndBtn = component.ObjectList[1];
			this.EndBtn.AddComponent<MyUIButtonListener>().onClick = new MyUIButtonListener.VoidDelegate(this.EndClick);
			this.ScrollView = component.ObjectList[2].GetComponent<UIScrollView>();
			component.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = new MyUIButtonListener.VoidDelegate(this.CloseClick);
			component.ObjectList[4].AddComponent<MyUIButtonListener>().onClick = new MyUIButtonListener.VoidDelegate(this.CloseClick);
		}
		if (Config.ConfigManager.Instance.GetGameConfig("GPSTypes") != null)
		{
			this.poiTypes = Config.ConfigManager.Instance.GetGameConfig("GPSTypes").Key;
		}
	}

	public void UpdataInfo(string[] locationList)
	{
		for (int i = 0; i < locationList.Length; i++)
		{
			string[] array = locationList[i].Split(new char[]
			{
				'*'
			});
			// Split always returns an array, so strings without '*' give one element and are
			// skipped.
			if (array != null && array.Length >= 2)
			{
				string placeName = array[0];
				string address = array[1];
				// Such an entry renames the SHOW_POS row, after which that row serves as the
				// province entry that GetProvince finds.
				if (address == string.Empty && placeName != LBSPopPanel.NO_SHOW_POS && placeName != LBSPopPanel.SHOW_POS)
				{
					LBSPopItem showPosItem = this.GetShowPosItem();
					if (showPosItem != null)
					{
						showPosItem.SetInfo(placeName, address);
					}
				}
				else
				{
					GameObject go = Object.Instantiate(this.Item) as GameObject;
					go.transform.parent = this.Item.transform.parent;
					go.transform.localScale = Vector3.one;
					go.transform.localPosition = Vector3.up * (this.lastY - 68f);
					this.lastY = go.transform.localPosition.y;
					go.SetActive(true);
					LBSPopItem item = go.GetComponent<LBSPopItem>();
					item.SetInfo(placeName, address);
					this.ItemLists.Add(item);
				}
			}
		}
		this.EndBtn.transform.localPosition = new Vector3(this.EndBtn.transform.localPosition.x, this.lastY - 54f, this.EndBtn.transform.localPosition.z);
	}

	public override void Open()
	{
		base.Open();
		// Each sentinel with "*" splits into its name and an empty address; being sentinels, they
		// take the branch that creates new rows.
		string[] locationList = new string[]
		{
			LBSPopPanel.NO_SHOW_POS + "*",
			LBSPopPanel.SHOW_POS + "*"
		};
		this.UpdataInfo(locationList);
	}

	public override void Start()
	{
		base.Start();
		this.GetPoiLocation();
	}

	public override void Close()
	{
		base.Close();
		this.ItemLists = null;
		Object.Destroy(base.gameObject);
	}

	public void CloseClick(GameObject go)
	{
		this.Close();
	}

	public void EndClick(GameObject go)
	{
		this.GetPoiLocation();
	}

	public void GetPoiLocation()
	{
		// Fewer than 3 rows restarts at page 1. Otherwise pages advance, and since the check is
		// currPage < maxPage, at most pages 1 through 9 are requested. After Close, ItemLists is
		// null and the reset is skipped. The waiting indicator is shown here, but the results are
		// not handled in this class.
		if (this.ItemLists != null && this.ItemLists.Count < 3)
		{
			this.currPage = 1;
		}
		if (this.currPage < this.maxPage)
		{
			UICenter.instance.ShowHideWaiting(true);
			NetworkUpdater.instance.GetPoiSearch(this.currPage, this.showNum, this.poiTypes);
			this.currPage++;
		}
	}

	/// <summary>
	/// Returns the first non-sentinel row with an empty address, which is the SHOW_POS row after
	/// UpdataInfo renames it, or an empty string when there is none.
	/// </summary>
	public string GetProvince()
	{
		foreach (LBSPopItem lbspopItem in this.ItemLists)
		{
			if (lbspopItem.nameStr != LBSPopPanel.NO_SHOW_POS && lbspopItem.nameStr != LBSPopPanel.SHOW_POS && lbspopItem.locationStr == string.Empty)
			{
				return lbspopItem.nameStr;
			}
		}
		return string.Empty;
	}

	public LBSPopItem GetShowPosItem()
	{
		foreach (LBSPopItem lbspopItem in this.ItemLists)
		{
			// Once that row has been renamed, this search no longer finds it and returns null, so
			// later such entries are dropped.
			if (lbspopItem.nameStr == LBSPopPanel.SHOW_POS)
			{
				return lbspopItem;
			}
		}
		return null;
	}

	private static LBSPopPanel instance;

	public UIScrollView ScrollView;

	public GameObject Item;

	public GameObject EndBtn;

	private float lastY;

	private int currPage = 1;

	private int showNum = 10;

	private int maxPage = 10;

	private string poiTypes = string.Empty;

	private List<LBSPopItem> ItemLists = new List<LBSPopItem>();

	public static string NO_SHOW_POS = "noShowPos";

	public static string SHOW_POS = "ShowPos";
}
