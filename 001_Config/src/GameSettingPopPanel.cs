/*
 * Hosts the two-tab settings popup as a single instance, built lazily from the GameSettingPopPanel
 * prefab under the UI root. Show does nothing until the player's detail info is loaded. Open then
 * picks a tab from the static openSettingType. Each tab click underlines its title, swaps the
 * content objects, and queues the tab component to be added once and opened. Close destroys the
 * whole object, so the next Show builds it again, and it resets openSettingType to None.
 */
using System;
using UnityEngine;

public class GameSettingPopPanel : BaseUIPopPanel
{
	public enum OpenSettingType
	{
		None,
		InGame
	}

	/// <summary>
	/// Set by callers before Show. Close resets it to None, so it applies to a single opening.
	/// </summary>
	public static OpenSettingType openSettingType;

	public GameObject CloseBG;

	public GameObject CloseBtn;

	public UILabel Title_1;

	public UILabel Title_2;

	public GameObject Content_1;

	public GameObject Content_2;

	private static GameSettingPopPanel instance = null;

	public static GameSettingPopPanel Instant => instance;

	private static void Init()
	{
		// Under Unity's equality a destroyed instance compares equal to null, so after Close this
		// builds the panel again.
		if (instance == null)
		{
			GameObject gameObj = ResManager.GetGameObj("GameSettingPopPanel");
			gameObj.transform.parent = UICenter.instance.Root;
			gameObj.transform.localPosition = Vector3.zero;
			gameObj.transform.localScale = Vector3.one;
			instance = gameObj.AddComponent<GameSettingPopPanel>();
			LanguageManager.FilterUILable(gameObj.transform);
		}
	}

	public static void Show()
	{
		if (UINetData.Instance.SelfPlayerDetailInfo != null)
		{
			Init();
			instance.Open();
		}
	}

	public static void Hide()
	{
		if (instance != null)
		{
			instance.Close();
		}
	}

	public override void Awake()
	{
		base.Awake();
		UIReference uIReference = GetComponent<UIReference>();
		// Without a UIReference the fields stay unset and no buttons are wired.
		if (!(uIReference != null))
		{
			return;
		}
		CloseBG = uIReference.ObjectList[0];
		CloseBG.AddComponent<MyUIButtonListener>().onClick = delegate
		{
			Close();
		};
		CloseBtn = uIReference.ObjectList[1];
		CloseBtn.AddComponent<MyUIButtonListener>().onClick = delegate
		{
			Close();
		};
		Title_1 = uIReference.ObjectList[2].GetComponent<UILabel>();
		Title_1.gameObject.AddComponent<MyUIButtonListener>().onClick = TitleClick1;
		Title_2 = uIReference.ObjectList[3].GetComponent<UILabel>();
		Title_2.gameObject.AddComponent<MyUIButtonListener>().onClick = TitleClick2;
		Content_1 = uIReference.ObjectList[4];
		Content_2 = uIReference.ObjectList[5];
	}

	public override void Open()
	{
		base.Open();
		if (openSettingType == OpenSettingType.None)
		{
			TitleClick1(null);
		}
		else if (openSettingType == OpenSettingType.InGame)
		{
			Title_1.gameObject.SetActive(false);
			Title_2.transform.localPosition = Title_1.transform.localPosition;
			TitleClick2(null);
		}
	}

	public override void Close()
	{
		base.Close();
		UnityEngine.Object.Destroy(base.gameObject);
		// For in-game opens, the in-game panel runs InitSkill again after the window goes away.
		if (openSettingType == OpenSettingType.InGame && PlayerInGameUIPanel.instance != null)
		{
			PlayerInGameUIPanel.instance.InitSkill();
		}
		openSettingType = OpenSettingType.None;
	}

	public void TitleClick1(GameObject go)
	{
		// The [u] tags are NGUI underline markup that marks the active tab.
		Title_1.text = string.Format("[u]{0}[/u]", LanguageManager.GetLanguage(4705));
		Title_2.text = LanguageManager.GetLanguage(788);
		Content_1.SetActive(true);
		Content_2.SetActive(false);
		// The component is added only on the first visit to this tab and reused afterwards; Open
		// runs every time the tab is chosen.
		Loom.QueueOnOneAction(delegate
		{
			GameSettingAccountPanel gameSettingAccountPanel = Content_1.GetComponent<GameSettingAccountPanel>();
			if (gameSettingAccountPanel == null)
			{
				gameSettingAccountPanel = Content_1.AddComponent<GameSettingAccountPanel>();
			}
			gameSettingAccountPanel.Open();
		});
	}

	public void TitleClick2(GameObject go)
	{
		Title_1.text = LanguageManager.GetLanguage(4705);
		Title_2.text = string.Format("[u]{0}[/u]", LanguageManager.GetLanguage(788));
		Content_1.SetActive(false);
		Content_2.SetActive(true);
		Loom.QueueOnOneAction(delegate
		{
			GameSettingSystemPanel gameSettingSystemPanel = Content_2.GetComponent<GameSettingSystemPanel>();
			if (gameSettingSystemPanel == null)
			{
				gameSettingSystemPanel = Content_2.AddComponent<GameSettingSystemPanel>();
			}
			gameSettingSystemPanel.Open();
		});
	}
}
