/*
 * Level-reward popup that animates an experience gain and, when the level went up, follows with a
 * level-up screen. The state field drives two phases: in state 1 Open slides Root1 in, tweens the
 * slider and the "+N" counter, and schedules timed steps through Loom; in state 2 it shows Root2
 * with the new level and fades out. Close decides the sequence: after state 1 with NewLevel above
 * OldLevel it switches to state 2 and calls Open again, otherwise it runs OverAction and destroys
 * the object. OldLevel, OldExp, NewLevel, NewExp and AddExp are the inputs that Open and Close
 * both read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using usercmd;

/// <summary>
/// 升级领取经验Pop
/// </summary>
public class RewardExpPop : BasePanel
{
    private static RewardExpPop instance;

    /// <summary>
    /// 领取经验数量
    /// </summary>
    public UILabel ExpLabel;
    /// <summary>
    /// 等级
    /// </summary>
    public UITexture Level;
    /// <summary>
    /// 最大等级
    /// </summary>
    public UITexture LevelBox;
    /// <summary>
    /// 等级数量
    /// </summary>
    public UILabel LevelNum;
    /// <summary>
    /// 经验条
    /// </summary>
    public UISlider ExpSlider;

    /// <summary>
    /// 第一步Tween根节点
    /// </summary>
    public GameObject Root1;
    /// <summary>
    /// 第二步Tween根节点
    /// </summary>
    public GameObject Root2;
    /// <summary>
    /// 新等级
    /// </summary>
    public UITexture Level2;
    /// <summary>
    /// 新等级数量
    /// </summary>
    public UILabel Level2Num;

    /// <summary>
    /// 升级特效
    /// </summary>
    public GameObject ShengjiFx;
    /// <summary>
    /// 获得经验特效
    /// </summary>
    public GameObject JingyanFx;

    /// <summary>
    /// 结束回调
    /// </summary>
    public Action OverAction;

    int OldLevel;
    int OldExp;
    int NewLevel;
    int NewExp;
    int AddExp;

    /// <summary>
    /// 状态, 1 领取, 2 升级
    /// </summary>
    int state = 1;

    /// <summary>
    /// Loads the RewardExpPop prefab once, parents it under UICenter.instance.Root at zero position
    /// and unit scale, attaches this component and runs language filtering over its labels; later
    /// calls reuse instance.
    /// </summary>
    static void Init()
    {
        if (instance == null)
        {
            GameObject go = ResManager.GetGameObj("RewardExpPop");
            go.transform.parent = UICenter.instance.Root;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.AddComponent<RewardExpPop>();
            LanguageManager.FilterUILable(go.transform);
        }
    }

    public static void Show(SLevelInfo info, Action over = null)
    {
    }

    public static void Show(int oldlevel, int oldexp, int newlevel, int newexp, int addexp, Action over = null)
    {
    }

    /// <summary>
    /// UIReference indices: 0 exp label, 1 level texture, 2 slider, 3 and 4 the phase roots, 5 and
    /// 6 the new-level texture and number, 7 close button, 8 and 9 level box and number, 10 and 11
    /// the level-up and exp effects.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        var pf = base.GetComponent<UIReference>();
        if (pf != null)
        {
            ExpLabel = pf.Get<UILabel>(0);
            Level = pf.Get<UITexture>(1); //等级
            ExpSlider = pf.Get<UISlider>(2);
            Root1 = pf.ObjectList[3];
            Root2 = pf.ObjectList[4];
            Level2 = pf.Get<UITexture>(5);
            Level2Num = pf.Get<UILabel>(6); //等级

            pf.ObjectList[7].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                Close();
            };
            // During PlayerInGame the close button is hidden, leaving the timed callbacks to close
            // the popup.
            if (UICenter.instance.CurUIPanel == UIPanelType.PlayerInGame)
            {
                pf.ObjectList[7].SetActive(false);
            }

            LevelBox = pf.Get<UITexture>(8);
            LevelNum = pf.Get<UILabel>(9);

            ShengjiFx = pf.ObjectList[10];
            JingyanFx = pf.ObjectList[11];

            // Both effects get render-queue and shader setup here and start hidden; Open turns
            // them on at the right moments.
            UICenter.AddRenderQueue(ShengjiFx);
            UICenter.AddRenderQueue(JingyanFx);
            UICenter.ResetShader(ShengjiFx);
            UICenter.ResetShader(JingyanFx);

            ShengjiFx.SetActive(false);
            JingyanFx.SetActive(false);
        }
    }

    public override void Open()
    {
        BasePanel.curPopTempPanel = this;

        base.Open();

        // Alpha returns to 1 on every Open, so the tweenAlpha fade of state 2 starts from full
        // opacity.
        curUIPanel.alpha = 1;
        ShengjiFx.SetActive(false);
        JingyanFx.SetActive(false);

        // Only one root is visible: Root1 in state 1, Root2 otherwise.
        Root1.SetActive(state == 1);
        Root2.SetActive(!(state == 1));

        // Clears tweens left from a previous phase before new ones start.
        base.StopAllCoroutines();

        if (state == 1)
        {
            ExpLabel.text = "+" + AddExp;
            setLevel(OldLevel);

            JingyanFx.SetActive(true);
            // Root1 slides from y 40 to y -65 in 0.3 seconds; the closing tween later reverses it.
            base.StartCoroutine(tweenPosition(Root1, new Vector3(0f, 40f, 0f), new Vector3(0f, -65f, 0f), 0.3f, null));

            // No level change: the slider moves from OldExp to NewExp as fractions of the level
            // capacity, and the counter runs from AddExp down to 0, both over one second.
            if (OldLevel == NewLevel)
            {
                // 没升级
                base.StartCoroutine(tweenSlider(OldExp / Config.ConfigObj.PlayerLevelConfig.GetCapacity(OldLevel), NewExp / Config.ConfigObj.PlayerLevelConfig.GetCapacity(NewLevel), 1f));
                base.StartCoroutine(tweenValue(AddExp, 0, 1f));

                // At 3.5 (the Loom delay argument) Root1 slides back out and then Close runs; the
                // check skips this if the popup was closed, moved to state 2 or deactivated
                // meanwhile.
                Loom.QueueOnMainThread(delegate
                {
                    if (curUIPanel != null && state == 1 && base.gameObject.activeInHierarchy)
                    {
                        base.StartCoroutine(tweenPosition(Root1, new Vector3(0f, -65f, 0f), new Vector3(0f, 40f, 0f), 0.5f, delegate
                        {
                            Close();
                        }));
                    }
                }, 3.5f);
            }
            else
            {
                // 升级了
                base.StartCoroutine(tweenSlider(OldExp / Config.ConfigObj.PlayerLevelConfig.GetCapacity(OldLevel), 1, 0.55f));
                // Level-up, first leg: the slider fills to 1 and the counter drops by the exp
                // needed to finish the old level. Example: capacity 100, OldExp 80 and AddExp 50
                // give 20 to finish, so the counter goes from 50 to 30 in 0.55 seconds.
                base.StartCoroutine(tweenValue(AddExp, AddExp - ((int)Config.ConfigObj.PlayerLevelConfig.GetCapacity(OldLevel) - OldExp), 0.55f));

                // Timeline after Open, each step skipped once the popup is closed or state has
                // left 1: 0.5 shows the level-up effect, 0.55 stops the first tweens and empties
                // the slider, 0.7 swaps to NewLevel, 0.75 starts the second leg, 4.5 slides out
                // and closes.
                Loom.QueueOnMainThread(delegate
                {
                    if (curUIPanel == null || state != 1)
                    {
                        return;
                    }
                    ShengjiFx.SetActive(true);
                }, 0.5f);
                Loom.QueueOnMainThread(delegate
                {
                    if (curUIPanel == null || state != 1)
                    {
                        return;
                    }
                    // Halts the first-leg slider and counter tweens so they cannot overwrite the
                    // reset to 0.
                    base.StopAllCoroutines();
                    ExpSlider.value = 0;
                }, 0.55f);
                Loom.QueueOnMainThread(delegate
                {
                    if (curUIPanel == null || state != 1)
                    {
                        return;
                    }
                    setLevel(NewLevel);
                }, 0.7f);
                Loom.QueueOnMainThread(delegate
                {
                    if (curUIPanel == null || state != 1)
                    {
                        return;
                    }
                    base.StopAllCoroutines();
                    // Second leg: the slider goes from 0 to NewExp's fraction of the new level
                    // capacity while the counter runs the leftover (30 in the example) down to 0
                    // over 1.2 seconds.
                    base.StartCoroutine(tweenSlider(0, NewExp / Config.ConfigObj.PlayerLevelConfig.GetCapacity(NewLevel), 1.2f));

                    base.StartCoroutine(tweenValue(AddExp - ((int)Config.ConfigObj.PlayerLevelConfig.GetCapacity(OldLevel) - OldExp), 0, 1.2f));
                }, 0.75f);

                Loom.QueueOnMainThread(delegate
                {
                    if (curUIPanel != null && state == 1)
                    {
                        base.StartCoroutine(tweenPosition(Root1, new Vector3(0f, -65f, 0f), new Vector3(0f, 40f, 0f), 0.5f, delegate
                        {
                            Close();
                        }));
                    }
                }, 4.5f);
            }
        }
        else
        {
            // State 2: shows the new level's texture and number, waits 2.5, then fades the panel
            // alpha from 1 to 0 in 0.7 seconds and closes.
            Level2.mainTexture = ResManager.GetResouse<Texture2D>("Level" + NewLevel);
            Level2Num.text = NewLevel.ToString();
            Loom.QueueOnMainThread(delegate
            {
                if (curUIPanel != null)
                {
                    base.StartCoroutine(tweenAlpha(1, 0, 0.7f,
                       delegate
                       {
                           Close();
                       }));
                }
            }, 2.5f);
        }
    }

    public override void Close()
    {
        base.Close();

        // Close is the hand-off between phases: only the first Close after a level-up reopens in
        // state 2; the second Close, or any Close without a level-up, runs OverAction and destroys
        // the popup.
        if (OldLevel < NewLevel && state == 1)
        {
            state = 2;
            Open();
        }
        else
        {
            if (OverAction != null)
            {
                OverAction();
            }
            Destroy(gameObject);
        }
    }

    void setLevel(int level)
    {
        LevelNum.text = level.ToString();
        Level.mainTexture = ResManager.GetResouse<Texture2D>("Level" + level);
        // Level boxes change every ten levels: levels 1-10 use LevelBox1, 11-20 use LevelBox2, and
        // level 25 gives (24/10)+1 = 3.
        LevelBox.mainTexture = ResManager.GetResouse<Texture2D>("LevelBox" + (((level - 1) / 10) + 1));
    }

    /// <summary>
    /// All tweens here count time down by Time.deltaTime and lerp with t = 1 - time/totaltime,
    /// applying one value per frame; the loop ends once time is no longer positive.
    /// </summary>
    IEnumerator tweenSlider(float old, float now, float totaltime)
    {
        float time = totaltime;
        while (time > 0)
        {
            ExpSlider.value = Mathf.Lerp(old, now, 1f - (time / totaltime));
            time -= Time.deltaTime * 1;
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator tweenAlpha(float start, float end, float totaltime, Action over)
    {
        float time = totaltime;
        while (time > 0)
        {
            curUIPanel.alpha = Mathf.Lerp(start, end, 1f - (time / totaltime));
            time -= Time.deltaTime * 1;
            yield return new WaitForEndOfFrame();
        }
        if (over != null)
        {
            over();
        }
    }

    IEnumerator tweenPosition(GameObject root, Vector3 start, Vector3 end, float totaltime, Action over)
    {
        // A null root ends the tween at once without calling over, so the Close passed in never
        // runs.
        if (root == null)
        {
            yield break;
        }
        float time = totaltime;
        while (time > 0)
        {
            root.transform.localPosition = Vector3.Lerp(start, end, 1f - (time / totaltime));
            time -= Time.deltaTime * 1;
            yield return new WaitForEndOfFrame();
        }
        if (over != null)
        {
            over();
        }
    }

    IEnumerator tweenValue(int start, int end, float totaltime)
    {
        float time = totaltime;
        while (time > 0)
        {
            ExpLabel.text = "+" + (int)Mathf.Lerp(start, end, 1f - (time / totaltime));
            time -= Time.deltaTime * 1;
            yield return new WaitForEndOfFrame();
        }
        // After the count, the label is set to "+0" one frame later and cleared half a second
        // after that.
        yield return new WaitForEndOfFrame();
        ExpLabel.text = "+0";
        yield return new WaitForSeconds(0.5f);
        ExpLabel.text = string.Empty;
    }
}
