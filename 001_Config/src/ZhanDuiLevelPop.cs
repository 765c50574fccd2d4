/*
 * Single-instance popup showing a team's grade and its cup progress toward the next grade, based
 * on ZhanDuiGradeConfig rows. Show builds the panel on first use, stores the grade, cups and
 * member values, and then opens it. Open fills in the labels and the slider, and Close destroys
 * the object so the next Show builds a new one.
 */
using System;
using Config.ConfigObj;
using UnityEngine;

public class ZhanDuiLevelPop : BasePanel
{
	private static ZhanDuiLevelPop instance;

	private UILabel ZhanDuiLevelLabel;

	private UILabel ZhanDuiLevelTexture;

	private UILabel Percent;

	private UILabel Des;

	private UISlider Slider;

	private int level;

	private int cups;

	private int member;

	private static void Init()
	{
		if (instance == null)
		{
			GameObject gameObj = ResManager.GetGameObj("ZhanDuiLevelPop");
			gameObj.transform.parent = UICenter.instance.Root;
			gameObj.transform.localPosition = Vector3.zero;
			gameObj.transform.localScale = Vector3.one;
			instance = gameObj.AddComponent<ZhanDuiLevelPop>();
			LanguageManager.FilterUILable(gameObj.transform);
		}
	}

	public static void Show(int level, int cups, int member)
	{
		Init();
		instance.level = level;
		instance.cups = cups;
		instance.member = member;
		instance.Open();
	}

	public override void Awake()
	{
		base.Awake();
		UIReference component = GetComponent<UIReference>();
		if ((UnityEngine.Object)component != (UnityEngine.Object)null)
		{
			ZhanDuiLevelLabel = component.ObjectList[1].GetComponent<UILabel>();
			ZhanDuiLevelTexture = component.ObjectList[0].GetComponent<UILabel>();
			Slider = component.ObjectList[2].GetComponent<UISlider>();
			Percent = component.ObjectList[3].GetComponent<UILabel>();
			Des = component.ObjectList[4].GetComponent<UILabel>();
			component.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = delegate
			{
				Close();
			};
			component.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = delegate
			{
				Close();
			};
		}
	}

	public override void Open()
	{
		base.Open();
		ZhanDuiLevelLabel.text = LanguageManager.GetLanguage(LanguageKey.ZhanDuiLevelTitle) + level;
		ZhanDuiLevelTexture.text = level.ToString();
		// Row level+1 holds the next grade's cup and member targets, while row level supplies the
		// current grade's cup floor used for the slider.
		ZhanDuiGradeConfig zhanDuiGradeConfig = ZhanDuiGradeConfig.Get(level + 1);
		Percent.text = cups + "/" + zhanDuiGradeConfig.Cups;
		// The description is shown only while level is below ZhanDuiGradeConfig.Count. Its number
		// is the next row's Member minus member.
		Des.enabled = (level < ZhanDuiGradeConfig.Count);
		Des.text = LanguageManager.GetLanguage(LanguageKey.ZhanDuiLevelDes, zhanDuiGradeConfig.Member - member);
		int cups2 = ZhanDuiGradeConfig.Get(level).Cups;
		// The slider shows the fraction of the way from the current grade's cup floor to the next
		// grade's target. With a floor of 100, a target of 300 and 200 cups, for example, it is
		// (200-100)/(300-100) = 0.5.
		Slider.value = (float)(cups - cups2) * 1f / (float)(zhanDuiGradeConfig.Cups - cups2);
	}

	public override void Close()
	{
		base.Close();
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
