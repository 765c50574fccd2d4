/*
 * Single-instance popup that shows one team notice, choosing a section by type: type 2 shows a
 * player's icon, account and level from JSON fields, type 3 shows the team logo, frame and name,
 * and type 4 adds the team grade. Show builds the panel from the prefab on first use, stores the
 * team, type, JSON and callback, and then opens it. Close destroys the panel's GameObject and then
 * runs the callback, which lets callers chain one notice after another.
 */
using System;
using LitJson;
using UnityEngine;
using usercmd;

public class ZhanDuiInfoTips : BasePanel
{
	/// <summary>
	/// Destroyed in Close; Unity's null comparison then reports it as null, so Init builds a new
	/// panel.
	/// </summary>
	private static ZhanDuiInfoTips instance;

	/// <summary>
	/// Runs after the panel closes and may be null; ZhanDuiInfoPage passes HandleTips here to show
	/// the next queued tip.
	/// </summary>
	private Action OnOk;

	private GameObject GradeUpGO;

	private UITexture GradeZhanduiICon;

	private UITexture GradeZhanduiBox;

	private UILabel GradeZhanduiName;

	private UILabel GradeLevel;

	private GameObject LevelUpGO;

	private UITexture LevelZhanduiICon;

	private UITexture LevelZhanduiBox;

	private UILabel LevelZhanduiName;

	private GameObject JoinGO;

	private LevelItem Level;

	private UITexture PlayerIcon;

	private UILabel JName;

	private CorpInfo CurCorpInfo;

	private int CurType;

	private JsonData CurJson;

	private static void Init()
	{
		if (instance == null)
		{
			GameObject gameObj = ResManager.GetGameObj("ZhanDuiInfoTips");
			gameObj.transform.parent = UICenter.instance.Root;
			gameObj.transform.localPosition = Vector3.zero;
			gameObj.transform.localScale = Vector3.one;
			instance = gameObj.AddComponent<ZhanDuiInfoTips>();
			LanguageManager.FilterUILable(gameObj.transform);
		}
	}

	public static void Show(CorpInfo corpinfo, int type, JsonData jd, Action onok)
	{
		Init();
		instance.OnOk = onok;
		instance.CurCorpInfo = corpinfo;
		instance.CurType = type;
		instance.CurJson = jd;
		instance.Open();
	}

	public override void Awake()
	{
		base.Awake();
		UIReference component = GetComponent<UIReference>();
		if ((UnityEngine.Object)component != (UnityEngine.Object)null)
		{
			// Index 12 is the close button, and indices 0 to 2 are the three section roots.
			component.ObjectList[12].AddComponent<MyUIButtonListener>().onClick = delegate
			{
				Close();
			};
			GradeUpGO = component.ObjectList[0];
			LevelUpGO = component.ObjectList[1];
			JoinGO = component.ObjectList[2];
			GradeZhanduiICon = component.ObjectList[3].GetComponent<UITexture>();
			GradeZhanduiBox = component.ObjectList[4].GetComponent<UITexture>();
			GradeZhanduiName = component.ObjectList[5].GetComponent<UILabel>();
			LevelZhanduiICon = component.ObjectList[6].GetComponent<UITexture>();
			LevelZhanduiBox = component.ObjectList[7].GetComponent<UITexture>();
			LevelZhanduiName = component.ObjectList[8].GetComponent<UILabel>();
			Level = component.ObjectList[9].AddComponent<LevelItem>();
			PlayerIcon = component.ObjectList[10].GetComponent<UITexture>();
			JName = component.ObjectList[11].GetComponent<UILabel>();
			GradeLevel = component.ObjectList[13].GetComponent<UILabel>();
		}
	}

	public override void Open()
	{
		base.Open();
		BasePanel.curPopTempPanel = this;
		// Only the section for the current type is activated. Each Show works on a new panel
		// because Close destroys the old one. Types other than 2, 3 and 4 show no section.
		switch (CurType)
		{
		case 2:
			JoinGO.SetActive(true);
			// Each field is read through ToString and parsed with int.Parse, so the tip JSON must
			// hold these keys with numeric values.
			DXLoad.instance.DownLoadIcon(int.Parse(CurJson["Icon"].ToString()), CurJson["PassIcon"].ToString(), delegate(Texture2D tex)
			{
				PlayerIcon.mainTexture = tex;
			});
			JName.text = CurJson["Account"].ToString();
			Level.SetInfo(int.Parse(CurJson["Level"].ToString()), int.Parse(CurJson["Scores"].ToString()));
			Level.SetCenter(0);
			break;
		case 3:
			LevelUpGO.SetActive(true);
			DXLoad.instance.DownLoadZhanDuiIcon(CurCorpInfo.ClassicLogo, CurCorpInfo.Logo, delegate(Texture2D tex)
			{
				LevelZhanduiICon.mainTexture = tex;
			});
			LevelZhanduiBox.mainTexture = ResManager.GetResouse<Texture2D>("zdbox_" + CurCorpInfo.Level);
			LevelZhanduiName.text = UICenter.Trim(CurCorpInfo.Name, true);
			break;
		case 4:
			GradeUpGO.SetActive(true);
			DXLoad.instance.DownLoadZhanDuiIcon(CurCorpInfo.ClassicLogo, CurCorpInfo.Logo, delegate(Texture2D tex)
			{
				GradeZhanduiICon.mainTexture = tex;
			});
			GradeZhanduiBox.mainTexture = ResManager.GetResouse<Texture2D>("zdbox_" + CurCorpInfo.Level);
			GradeZhanduiName.text = UICenter.Trim(CurCorpInfo.Name, true);
			GradeLevel.text = CurCorpInfo.Grade.ToString();
			break;
		}
	}

	public override void Close()
	{
		base.Close();
		// OnOk runs after the object has been destroyed and after base.Close.
		UnityEngine.Object.Destroy(base.gameObject);
		if (OnOk != null)
		{
			OnOk();
		}
	}
}
