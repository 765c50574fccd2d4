/*
 * Shows the player's level and experience gain after a match, plus a coin gain. Show stores the
 * old and new level and experience, writes the new level into curSnsUsrInfo, then opens. Open
 * draws the old state and, after 0.3 seconds, starts coroutine tweens for the counters, the slider
 * and the effects. A level-up plays as a chain of delayed steps: fill the bar, empty it, switch
 * the level badge, then refill it to the new share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 在结算中加入个人等级展示
/// </summary>
public class GameResultPlayerLevelPop : BasePanel
{
    static GameResultPlayerLevelPop instance;


    usercmd.SLevelInfo Info;
    int Count;
    int OldLevel;
    int OldExp;

    int NewLevel;
    int NewExp;
    int AddExp;
    RoomType roomType;

    UITexture Icon;
    PlayerLevelItem Level;
    UISlider ExpSlider;
    UILabel ExpAdd;
    UILabel CaiDouAdd;
    GameObject ShengjiFx;
    GameObject JingyanFx;
    GameObject ExpAddFx;
    GameObject CaiDouAddFx;
    UILabel CaiDouLabel;

    private static void Init()
    {
        if (instance == null)
        {
            var panel = ResManager.GetGameObj("GameResultPlayerLevelPop");
            panel.transform.parent = UICenter.instance.Root;
            panel.transform.localPosition = Vector3.zero;
            panel.transform.localScale = Vector3.one;
            instance = panel.AddComponent<GameResultPlayerLevelPop>();
            LanguageManager.FilterUILable(panel.transform);
        }
    }
    public static void Show(usercmd.SLevelInfo info, int count)

    {
        // The server record maps directly onto the plain overload, with Exp used as the amount
        // gained.
        Show((int)info.OldLevel, (int)info.OldExp, (int)info.NewLevel, (int)info.NewExp, (int)info.Exp, count);
    }
    public static void Show(int oldlevel, int oldexp, int newlevel, int newexp, int addexp, int count)

    {

        Init();
        instance.OldLevel = oldlevel;
        instance.OldExp = oldexp;
        instance.NewLevel = newlevel;
        instance.NewExp = newexp;
        instance.AddExp = addexp;
        instance.Count = count;
        UINetData.Instance.curSnsUsrInfo.Level = (uint)newlevel;
        instance.Open();

    }
    public override void Awake()
    {
        base.Awake();

        UIReference r = GetComponent<UIReference>();

        if (r != null)
        {
            Icon = r.ObjectList[0].GetComponent<UITexture>();
            Level = r.ObjectList[1].AddComponent<PlayerLevelItem>();
            ExpSlider = r.ObjectList[2].GetComponent<UISlider>();
            ExpAdd = r.ObjectList[3].GetComponent<UILabel>();
            CaiDouAdd = r.ObjectList[4].GetComponent<UILabel>();
            r.ObjectList[5].AddComponent<MyUIButtonListener>().onClick = CloseButton;
            r.ObjectList[10].AddComponent<MyUIButtonListener>().onClick = CloseButton;

            ShengjiFx = r.ObjectList[6];
            JingyanFx = r.ObjectList[7];
            ExpAddFx = r.ObjectList[8];
            CaiDouAddFx = r.ObjectList[9];


            // All four effects start hidden and only the tweens in Open switch them on; the two
            // level effects also get a render queue adjustment.
            UICenter.AddRenderQueue(ShengjiFx);
            UICenter.AddRenderQueue(JingyanFx);
            UICenter.ResetShader(ShengjiFx);
            UICenter.ResetShader(JingyanFx);
            UICenter.ResetShader(ExpAddFx);
            UICenter.ResetShader(CaiDouAddFx);

            ShengjiFx.SetActive(false);
            JingyanFx.SetActive(false);
            ExpAddFx.SetActive(false);
            CaiDouAddFx.SetActive(false);
            CaiDouLabel = r.ObjectList[11].GetComponent<UILabel>();
        }
    }

    public override void Open()
    {
        curTempPanel = this;

        base.Open();

        var info = UINetData.Instance.SelfPlayerDetailInfo;
        // The icon source is NewIcon if set, else PassIcon, else the numeric Icon turned into a
        // string.
        string url = !string.IsNullOrEmpty(info.NewIcon) ? info.NewIcon : !string.IsNullOrEmpty(info.PassIcon) ? info.PassIcon : info.Icon.ToString();
        DXLoad.instance.DownLoadTexture(url, (tex) => { Icon.mainTexture = tex; });
        Level.SetInfo(OldLevel);
        CaiDouLabel.text = LanguageManager.GetLanguage(184);
        CaiDouAdd.text = "+0";
        ExpAdd.text = "+0";
        // The bar starts at the old experience as a share of the old level's capacity.
        ExpSlider.value = OldExp / Config.ConfigObj.PlayerLevelConfig.GetCapacity(OldLevel);

        Loom.QueueOnMainThread(() =>
        {

            // This step runs later than Open, so it stops if curUIPanel is gone or the panel is no
            // longer active.
            if (curUIPanel == null) return;
            if (instance == null || instance.gameObject.activeInHierarchy == false) return;

            StartCoroutine(tweenValue(CaiDouAdd, 0, Count, 1));
            StartCoroutine(tweenActive(CaiDouAddFx, 1));

            // At the same level there is one 1-second fill from the old share to the new one, and
            // the gain effects show only when AddExp is not zero.
            if (OldLevel == NewLevel)
            {
                StartCoroutine(tweenSlider(OldExp / Config.ConfigObj.PlayerLevelConfig.GetCapacity(OldLevel), NewExp / Config.ConfigObj.PlayerLevelConfig.GetCapacity(NewLevel), 1));
                StartCoroutine(tweenValue(ExpAdd, 0, AddExp, 1));
                if (AddExp != 0)
                {
                    StartCoroutine(tweenActive(ExpAddFx, 1));
                    StartCoroutine(tweenActive(JingyanFx, 1));
                }
            }
            else
            {
                JingyanFx.SetActive(true);

                // On a level-up, the bar fills to full and the counter runs to the old level's
                // capacity over 0.55 seconds before the later steps take over.
                Coroutine sliderCo = StartCoroutine(tweenSlider(OldExp / Config.ConfigObj.PlayerLevelConfig.GetCapacity(OldLevel), 1, 0.55f));
                Coroutine expCo = StartCoroutine(tweenValue(ExpAdd, 0, (int)Config.ConfigObj.PlayerLevelConfig.GetCapacity(OldLevel), 0.55f));

                Loom.QueueOnMainThread(() =>
                {
                    if (curUIPanel == null) return;
                    ShengjiFx.SetActive(true);
                }, 0.5f);

                // At 0.55 the first tweens are stopped and the bar is emptied, ready to refill at
                // the new level.
                Loom.QueueOnMainThread(() =>
                {
                    if (curUIPanel == null) return;
                    StopCoroutine(sliderCo);
                    StopCoroutine(expCo);
                    ExpSlider.value = 0;
                }, 0.55f);

                Loom.QueueOnMainThread(() =>
                {
                    if (curUIPanel == null) return;
                    Level.SetInfo(NewLevel);
                }, 0.7f);

                // From 0.75 the bar refills from empty to the new share over 1.2 seconds while the
                // counter runs from AddExp - NewExp up to AddExp; with AddExp 120 and NewExp 30 it
                // counts from 90 to 120.
                Loom.QueueOnMainThread(() =>
                {
                    if (curUIPanel == null) return;
                    StopCoroutine(sliderCo);
                    StopCoroutine(expCo);
                    StartCoroutine(tweenSlider(0, NewExp / Config.ConfigObj.PlayerLevelConfig.GetCapacity(NewLevel), 1.2f));
                    StartCoroutine(tweenValue(ExpAdd, AddExp - NewExp, AddExp, 1.2f));
                    StartCoroutine(tweenActive(JingyanFx, 1.2f));
                }, 0.75f);
            }
        }, 0.3f);
    }


    /// <summary>
    /// Any close, not only the buttons, destroys the panel and moves the result sequence on.
    /// </summary>
    public override void Close()
    {
        base.Close();
        Destroy(gameObject);
        PlayerManager.instance.GameOverPop();
    }

    public void CloseButton(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Lerps the slider by the share of totaltime that has elapsed, once per frame.
    /// </summary>
    IEnumerator tweenSlider(float old, float now, float totaltime)
    {
        float time = totaltime;
        while (time > 0)
        {
            ExpSlider.value = Mathf.Lerp(old, now, 1 - time / totaltime);
            time -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Keeps obj active for totaltime seconds, then hides it.
    /// </summary>
    IEnumerator tweenActive(GameObject obj, float totaltime)
    {
        float time = totaltime;
        obj.SetActive(true);
        while (time > 0)
        {
            time -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        obj.SetActive(false);
    }

    /// <summary>
    /// Shows the integer part of the lerp each frame, so 0 to 50 over 1 second shows +25 halfway.
    /// It sets the exact end value afterwards because the loop can stop short of it.
    /// </summary>
    IEnumerator tweenValue(UILabel Label, int start, int end, float totaltime)
    {
        float time = totaltime;
        while (time > 0)
        {
            Label.text = "+" + ((int)Mathf.Lerp(start, end, 1 - time / totaltime));
            time -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        Label.text = "+" + end;
    }
}
