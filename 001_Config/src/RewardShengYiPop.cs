/*
 * Shows a progress popup for the item that an ID can be composed into, with a title, an effect
 * object, five star sprites, a progress bar and a hint label. Open finds the target rank from
 * ShopConfig and draws the bar 0.1 short of the real percent. About 0.3 s later it animates that
 * last step up to the real value while the number label rolls alongside. Close ignores clicks
 * within 0.7 s of opening, then destroys the object.
 */
using UnityEngine;
using Config;
using Config.ConfigObj;
using System.Collections.Generic;

public class RewardShengYiPop : BaseUIPopPanel {

    private static RewardShengYiPop instance;
    private int ID;
    UILabel Title;
    Transform Root;
    UISlider ProgressSlider;
    UILabel ProgressLable;
    List<UISprite> Stars = new List<UISprite>();
    UILabel CanUpLable;
    GameObject curEffectGo;

    private float opentime;

    private static void Init()
    {
        if (instance == null)
        {
            GameObject temp = ResManager.GetGameObj("RewardShengYiPop");
            temp.transform.parent = UICenter.instance.Root2;
            temp.transform.localPosition = Vector3.forward * -100;
            temp.transform.localScale = Vector3.one;
            instance = temp.AddComponent<RewardShengYiPop>();
            LanguageManager.FilterUILable(temp.transform);
        }
    }

    public static void Show(int id)
    {
        Init();
        instance.ID = id;
        instance.Open();
    }
    public override void Awake() {
        base.Awake();

        var re = GetComponent<UIReference>();
        if (re != null)
        {
            Title = re.ObjectList[0].GetComponent<UILabel>();
            Root = re.ObjectList[1].transform;
            re.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = go =>
            {
                Close();
            };
            // Slots 3 to 7 give exactly five stars; slot 8 is the percent label, 9 the slider and
            // 10 the hint label.
            for (int i = 3; i < 8; i++)
            {
                Stars.Add(re.ObjectList[i].GetComponent<UISprite>());
            }
            ProgressSlider = re.ObjectList[9].GetComponent<UISlider>();
            ProgressLable = re.ObjectList[8].GetComponent<UILabel>();

            CanUpLable = re.ObjectList[10].GetComponent<UILabel>();
        }

	}

    public override void Open()
    {
        base.Open();
        SoundManager.instance.PlayEvent("UIS_LevelUpOpen");
        opentime = Time.time;
        curPopTempPanel = this;
        int currank = Config.ConfigObj.ShopConfig.GetCanToComposeID(ID);
        Config.ConfigObj.ShopConfig sc = Config.ConfigObj.ShopConfig.getEquip(currank);
        Title.text = LanguageManager.GetLanguage(7957, LanguageManager.GetLanguage(sc.Name));
        curEffectGo = ResManager.GetGameObj(sc.Icon);
        curEffectGo.transform.parent = Root;
        curEffectGo.transform.localPosition = Vector3.zero;
        curEffectGo.transform.localScale = Vector3.one * 1280;
        UICenter.ChangeLayer(curEffectGo, LayerMask.NameToLayer("UI"));
        UICenter.ResetShader(curEffectGo);
        UICenter.AddRenderQueue(curEffectGo);
        float percent = ShopUIPanel.CheckDeepComposePercent(currank);
        // Example: a percent of 0.65 starts the bar at 0.55 and the label at 55, then animates up
        // by 0.1 to 65; a percent of 0.05 starts at 0 and animates by 0.05.
        ProgressSlider.value = Mathf.Clamp(percent - 0.1f, 0, 1);
        float ValueAdd = Mathf.Min(percent, 0.1F);
        ProgressLable.text = LanguageManager.GetLanguage(1730, (int)((percent - ValueAdd) * 100));
        // Kept hidden until the slider animation's callback enables it.
        CanUpLable.enabled = false;
        Loom.QueueOnMainThread(() =>
        {
            // The delayed callback skips both animations if the panel is no longer active by then.
            if (ProgressSlider != null && this.gameObject.activeInHierarchy)
            {
                StartCoroutine(CommonUtil.RollSliderAnimation(ProgressSlider, ValueAdd, ProgressSlider.value, 1, () =>
                {
                    CanUpLable.enabled = true;
                }));

                StartCoroutine(CommonUtil.RollNumLableAnimation(ProgressLable, (uint)((percent - ValueAdd) * 100), (uint)(percent * 100), LanguageManager.GetLanguage(4990), "%"));
            }

        }, 0.3f);
        int count = 6;
        int thisR = currank % 10;
        // With five stars and count 6, this gives cur = 2 - 2 = 0 and end = 5, so all five stars
        // are shown.
        int cur = Stars.Count / 2 - (count - 1) / 2;
        int end = cur + count - 1;
        for (int i = 0; i < Stars.Count; i++)
        {
            if (i >= cur && i < end)
            {
                Stars[i].enabled = true;
                // The last digit of the rank sets how many stars use "xing_2": rank 13 gives thisR
                // = 3, so stars 0 and 1 get it and the rest get "xing_1".
                Stars[i].spriteName = (i - cur) < thisR - 1 ? "xing_2" : "xing_1";
            }
            else
            {
                Stars[i].enabled = false;
            }
        }
        // The hint text is set only at full progress, using 4754 when the rank's last digit is
        // above 1 and 4748 otherwise; below full progress it is empty.
        if (percent >= 1)
        {
            if (currank % 10 > 1)
            {
                CanUpLable.text = LanguageManager.GetLanguage(4754);
            }
            else
            {
                CanUpLable.text = LanguageManager.GetLanguage(4748);
            }
        }
        else
        {
            CanUpLable.text = string.Empty;
        }
    }

    public override void Close()
    {
        if (Time.time - opentime > 0.7f)
        {
            base.Close();
            Destroy(gameObject);
        }
    }

}
