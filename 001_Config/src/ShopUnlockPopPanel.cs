/*
 * Plays the unlock sequence after the shop level rises. Open queues every config of types 2, 3, 4
 * and 7, plus one config per Id / 10 group of type 11, whose ShopLevel equals the current shop
 * level and which ShopUIPanel.CheckShow accepts. It then shows the level banner. Each click on
 * BackBG runs whatever NextClick.onClick currently holds. At VIPConfig.openlevel the first click
 * runs KKBClick, which switches the banner and rebinds to PlayUnLock. Each PlayUnLock click shows
 * the next queued item, and an empty queue closes the popup.
 */
using UnityEngine;
using System.Collections;
using Config.ConfigObj;
using System.Collections.Generic;

public class ShopUnlockPopPanel : BaseUIPopPanel 
{



	UITexture Icon;                 //图片
	UILabel itemLabel;              //文本
	UITexture ShopSp;               //网格
	UILabel ShopNameLabel;          //网格名
	GameObject BackBG;

	GameObject UnlockItemGO;
	GameObject ShopLevelGO;
	UILabel FromShopLevel;

	GameObject KKBOpenGO;

	/// <summary>
	/// Filled by Open and drained one item per click by PlayUnLock.
	/// </summary>
	Queue<ShopConfig> unlockQuene = new Queue<ShopConfig>();
	MyUIButtonListener NextClick;
	public override void Awake()
	{
		base.Awake();
		UIReference UI = GetComponent<UIReference>();
		if (UI != null)
		{
			Icon = UI.ObjectList[0].GetComponent<UITexture>();
			itemLabel = UI.ObjectList[1].GetComponent<UILabel>();
			ShopSp = UI.ObjectList[2].GetComponent<UITexture>();
			ShopNameLabel = UI.ObjectList[3].GetComponent<UILabel>();
			BackBG = UI.ObjectList[4];
			NextClick = BackBG.AddComponent<MyUIButtonListener>();
			// Open rebinds this handler anyway, depending on the shop level.
			NextClick.onClick = PlayUnLock;

			UnlockItemGO = UI.ObjectList[5];
			UnlockItemGO.SetActive(false);
			ShopLevelGO = UI.ObjectList[6];
			ShopLevelGO.SetActive(false);
			FromShopLevel = UI.ObjectList[7].GetComponent<UILabel>();
			KKBOpenGO = UI.ObjectList[8];

		}
	}

	public override void Start()
	{
		base.Start();
		transform.parent = UICenter.instance.Root2;
		transform.localPosition = Vector3.zero;
	}

	public override void Open()
	{
		base.Open();
		SoundManager.instance.PlayEvent("MagicRoom_LevelUp_Open", true);
		List<ShopConfig> AllData = new List<ShopConfig>();
		Dictionary<int, ShopConfig> dic = ShopConfig.getDicByType(2);
		AllData.AddRange(dic.Values);
		dic = ShopConfig.getDicByType(3);
		AllData.AddRange(dic.Values);
		dic = ShopConfig.getDicByType(4);
		AllData.AddRange(dic.Values);
		dic = ShopConfig.getDicByType(7);
		AllData.AddRange(dic.Values);
		dic = ShopConfig.getDicByType(11);
		// Keeps only the first type 11 config met for each Id / 10. For example, 1201 and 1202
		// share key 120, so only one of them is queued.
		Dictionary<int, ShopConfig> tmpm = new Dictionary<int, ShopConfig>();
		foreach (ShopConfig sc in dic.Values)
		{
			int k = sc.Id / 10;
			if (!tmpm.ContainsKey(k))
			{
				tmpm.Add(k, sc);
			}
		}
		AllData.AddRange(tmpm.Values);

		foreach (ShopConfig sc in AllData)
		{
			if (sc.ShopLevel == UINetData.Instance.ShopLevel && ShopUIPanel.CheckShow(sc))
			{
				unlockQuene.Enqueue(sc);
				// The unlock sign is set once per queued item, and red points are refreshed once
				// after the loop.
				LocalDataManager.SetUnlockSign(sc.EquipType, 1);
			}
		}
		UINetData.Instance.UpdateShopRedPoint();

		// When this level matches VIPConfig.openlevel, the KKBOpenGO screen shows first and the
		// next click goes to KKBClick instead of PlayUnLock.
		if (UINetData.Instance.ShopLevel == VIPConfig.openlevel)
		{
			KKBOpenGO.SetActive(true);
			ShopLevelGO.SetActive(false);
			NextClick.onClick = KKBClick;
		}
		else
		{
			ShopLevelGO.SetActive(true);
			KKBOpenGO.SetActive(false);
			NextClick.onClick = PlayUnLock;
		}

		ShopNameLabel.text = LanguageManager.GetLanguage(4968, UINetData.Instance.ShopLevel);

		FromShopLevel.text = LanguageManager.GetLanguage(8001, UINetData.Instance.ShopLevel);

		// The texture name carries the level; level 3, for example, loads "mofawufangzi_3".
		ShopSp.mainTexture = ResManager.GetResouse<Texture2D>("mofawufangzi_" + UINetData.Instance.ShopLevel);

		if (ShopUIPanel.instance != null)
		{
			ShopUIPanel.instance.Mfwhand.SetActive(true);
		}
	}

	void KKBClick(GameObject go)
	{
		ShopLevelGO.SetActive(true);
		KKBOpenGO.SetActive(false);
		SoundManager.instance.PlayEvent("MagicRoom_LevelUp_Open", true);
		// Later clicks page through the unlock queue.
		NextClick.onClick = PlayUnLock;
	}

	void PlayUnLock(GameObject go)
	{
		// The level banner is hidden on every click, including the one that closes the popup.
		ShopLevelGO.SetActive(false);
		if (unlockQuene.Count > 0)
		{
			ShopConfig info = unlockQuene.Dequeue();
			if (info != null)
			{
				itemLabel.text = LanguageManager.GetLanguage(info.Name);
				switch (info.EquipType)
				{
					case 3:
					case 7:
						Icon.height = Icon.width = 190;
						Icon.mainTexture = ResManager.GetResouse<Texture2D>(info.Icon);
						// Types 3 and 7 use Icon; every other type uses IconI, and type 11 also
						// gets the circle shader.
						Icon.shader = Shader.Find("Unlit/Transparent Colored");
						break;
					case 11:
						Icon.height = Icon.width = 190;
						Icon.mainTexture = ResManager.GetResouse<Texture2D>(info.IconI);
						Icon.shader = Shader.Find("Unlit/Transparent Colored Circle");
						break;
					default:
						Icon.height = Icon.width = 190;
						Icon.mainTexture = ResManager.GetResouse<Texture2D>(info.IconI);
						Icon.shader = Shader.Find("Unlit/Transparent Colored");
						break;
				}
			}
			UnlockItemGO.SetActive(false);
			// Turning the item object off and on restarts whatever it runs when enabled, for each
			// item shown.
			UnlockItemGO.SetActive(true);
			SoundManager.instance.PlayEvent("Item_Unlock", true);
		}
		else
		{
			// With the queue empty, UICenter is asked to open UIPopPanelType.None, which ends the
			// sequence.
			UICenter.instance.OpenPopPanel(UIPopPanelType.None);
		}
	}



}
