/*
 * Animates a player's rank change after a match: a tier up or down, or stars gained or lost within
 * one tier. Show stores the old and new values in static fields and asks UICenter to open the
 * panel, and Open reads those statics. When a start transform is given, Open first flies star
 * effects between that point and the in-game level widget. It then reveals the panel after
 * secondTime, updates the widget, and starts delayInitInfo. delayInitInfo draws the old rank,
 * waits firstTime, then draws the new tier or steps the stars one by one. Close plays the exit
 * animation and runs OnOK once, half a second later.
 */

using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class LevelUpPanel : BaseUIPopPanel
{
    public List<UISprite> Stars = new List<UISprite>();
    public List<UISprite> StarsBack = new List<UISprite>();
    public UISprite Level;
    public GameObject MaxLevel;
    public UILabel MaxStarsCount;
    public UILabel LevelName;
    public GameObject Root;
    public Transform StarRoot;

    private UIReference r;

    public UILabel Title;
    public Animator SelfAnimator;
    public GameObject ShengJi;
    public GameObject JiangDuan;
    public GameObject ShengXing;
    public GameObject JiangXing;
    public GameObject WinGo;
    public GameObject FaileGo;

    public GameObject JiangXingFx3d;
    public GameObject ShengXingFx3d;

    public GameObject JiangXingFxUI;
    public GameObject ShengXingFxUI;
    public GameObject LeftUpLevelFxUI;

    public GameObject BackGo;

    /// <summary>
    /// These statics are written by Show before the panel opens, because UICenter creates and opens
    /// the panel without arguments.
    /// </summary>
    public static int OldLevel = 0;
    public static int OldStar;
    public static int NewLevel;
    public static int NewStar;
    /// <summary>
    /// Run once after the close animation, then cleared. Both close buttons overwrite it before
    /// closing, so the callback passed to Show is replaced when either button is used.
    /// </summary>
    public static System.Action OnOK;
    public static Transform StartTF;
    /// <summary>
    /// Number of stars to fly in the star-gain case. Each flight starts 0.5 s after the previous
    /// one.
    /// </summary>
    public static int StarCount;

    //状态 true : 升级 or 升星 false : 降级 or 降星
    private bool isUp;

    /// <summary>
    /// firstTime is how long the old rank stays on screen before the change is shown. secondTime is
    /// how long the panel content stays hidden while the flying stars play.
    /// </summary>
    private float firstTime = 0;
    private float secondTime = 0;

    private string playStr = string.Empty;

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPopPanelType.LevelUpPanel;
        r = GetComponent<UIReference>();
        SelfAnimator = GetComponent<Animator>();

        if (r != null)
        {
            r.ObjectList[9].AddComponent<UIEventListener>().onClick = (go) =>
                {
                    // Disabling the collider stops a second click from queuing another close.
                    go.collider.enabled = false;
                    OnOK = () => PlayerManager.instance.GameOverSkipAll();
                    Close(go);
                };
            r.ObjectList[19].AddComponent<UIEventListener>().onClick = (go) =>
            {
                go.collider.enabled = false;
                OnOK = () => PlayerManager.instance.GameOverPop();
                Close(go);
            };

            // Star slots are ObjectList entries 1 to 7 plus 16 and 17, nine in all. InitInfo
            // indexes them by position, so a tier must use at most nine stars.
            for (int i = 1; i < 8; i++)
            {
                Stars.Add(r.ObjectList[i].GetComponent<UISprite>());
            }

            Stars.Add(r.ObjectList[16].GetComponent<UISprite>());
            Stars.Add(r.ObjectList[17].GetComponent<UISprite>());

            Level = r.ObjectList[0].GetComponent<UISprite>();
            LevelName = r.ObjectList[11].GetComponent<UILabel>();
            MaxLevel = r.ObjectList[8];

            BackGo = r.ObjectList[9];

            MaxStarsCount = r.ObjectList[12].GetComponent<UILabel>();
            Root = r.ObjectList[10];
            StarRoot = r.ObjectList[15].transform;
            Title = r.ObjectList[18].GetComponent<UILabel>();
            ShengJi = r.ObjectList[13];
            JiangDuan = r.ObjectList[14];
            ShengXing = r.ObjectList[21];
            JiangXing = r.ObjectList[20];
            WinGo = r.ObjectList[22];
            FaileGo = r.ObjectList[23];
            JiangXingFx3d = r.ObjectList[24];
            ShengXingFx3d = r.ObjectList[25];

            JiangXingFxUI = r.ObjectList[26];
            ShengXingFxUI = r.ObjectList[27];
            LeftUpLevelFxUI = r.ObjectList[28];

            UICenter.AddRenderQueue(LeftUpLevelFxUI);

            foreach (UISprite item in Stars)
            {
                // Each star's backing sprite is its parent, kept at the same index as the star.
                StarsBack.Add(item.transform.parent.GetComponent<UISprite>());
            }
        }
    }

    public static void Show(int oldlevel, int oldstar, int newlevel, int newstar, System.Action onOk = null, Transform starTF = null, int count = 0)
    {
        OldLevel = oldlevel;
        OldStar = oldstar;
        NewLevel = newlevel;
        NewStar = newstar;
        OnOK = onOk;
        StartTF = starTF;
        StarCount = count;
        UICenter.instance.OpenPopPanel(UIPopPanelType.LevelUpPanel);
    }

    public override void Open()
    {
        base.Open();
        SoundManager.instance.PlayEvent("UIS_LevelUpOpen");
        // Same tier with a lower star count is a star loss. Any other same-tier result, including
        // no change, counts as a gain. For example, old 3/2 and new 3/1 picks text 4190, a 2.56 s
        // delay and the "LevelUpPaneJiangXing" animation.
        if (OldLevel == NewLevel)
        {
            if (OldStar > NewStar)
            {
                Title.text = LanguageManager.GetLanguage(4190);

                firstTime = 2.56f;
                playStr = "LevelUpPaneJiangXing";
            }
            else
            {
                Title.text = LanguageManager.GetLanguage(4189);
                isUp = true;

                firstTime = 2.16f;
                playStr = "LevelUpShengXing";
            }
        }
        else if (OldLevel > NewLevel)
        {
            Title.text = LanguageManager.GetLanguage(4190);

            firstTime = 3f;
            playStr = "LevelUpPaneJiangDuan";
            JiangDuan.SetActive(true);
        }
        else
        {
            Title.text = LanguageManager.GetLanguage(4189);
            isUp = true;

            firstTime = 3f;
            playStr = "LevelUpPanelShengJi";
            ShengJi.SetActive(true);
        }
        WinGo.SetActive(isUp);
        FaileGo.SetActive(!isUp);
        BackGo.SetActive(false);
        // The content stays hidden until the delayed reveal below.
        Root.SetActive(false);
        Title.gameObject.SetActive(false);

        // Without the in-game name panel the method returns here, so the reveal is never
        // scheduled.
        if (BaseGameNameUIPanel.instance == null)
            return;

        if (StartTF != null)
        {
            if (isUp)
            {
                for (int i = 0; i < StarCount; i++)
                {
                    // Each star flies from StartTF's world point to the last star of the level
                    // widget. The point is converted through the draggable camera to screen space,
                    // then into the UI camera's world space. Flights start at 0, 0.5 s, 1 s and so
                    // on.
                    Loom.QueueOnMainThread(() =>
                    {
                        GameObject go = Instantiate(ShengXingFx3d) as GameObject;
                        go.SetActive(true);
                        go.transform.parent = transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.position = UICenter.instance.SelfCamera.ScreenToWorldPoint(AccumulationManager.Instance.DraggableCamera.WorldToScreenPoint(StartTF.position));
                        StartCoroutine(UpStarMoveTo(go.transform, BaseGameNameUIPanel.instance.PlayerLevel.GetLastStarTF(), 1.8f));

                        go = Instantiate(ShengXingFxUI) as GameObject;
                        go.transform.parent = transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.position = BaseGameNameUIPanel.instance.PlayerLevel.GetLastStarTF().position;
                        Destroy(go, 5);
                        // The UI burst at the widget appears at 1.81 s, just after the 1.8 s
                        // flight ends. The null check is needed because the burst object is
                        // destroyed after 5 s.
                        Loom.QueueOnMainThread(() =>
                        {
                            if (go != null)
                            {
                                go.SetActive(true);
                                LeftUpLevelFxUI.SetActive(false);
                                LeftUpLevelFxUI.SetActive(true);
                            }
                        }, 1.81f);

                    }, i * 0.50f);
                }
                // The reveal waits for the last flight. For example, 3 stars give 2.8 + 1.5 = 4.3
                // s.
                secondTime = 2.8f + StarCount * 0.5f;
            }
            else
            {
                GameObject go = Instantiate(JiangXingFx3d) as GameObject;
                go.SetActive(true);
                go.transform.parent = transform;
                go.transform.localScale = Vector3.one;
                go.transform.position = BaseGameNameUIPanel.instance.PlayerLevel.GetLastStarTF().position;
                // In the star-loss case one star flies the other way, from the widget back to
                // StartTF, over 1 s after a 0.5 s wait.
                StartCoroutine(DownStarMoveTo(go.transform, UICenter.instance.SelfCamera.ScreenToWorldPoint(AccumulationManager.Instance.DraggableCamera.WorldToScreenPoint(StartTF.position)), 1));

                go = Instantiate(JiangXingFxUI) as GameObject;
                go.transform.parent = transform;
                go.transform.localScale = Vector3.one;
                go.transform.position = BaseGameNameUIPanel.instance.PlayerLevel.GetLastStarTF().position;
                go.SetActive(true);
                Destroy(go, 5f);
                secondTime = 1 + 2.3f;
            }
        }

        // When StartTF is null, secondTime keeps whatever it already holds, which is 0 on a new
        // panel. The Root check skips the reveal if the panel was destroyed during the wait.
        Loom.QueueOnMainThread(() =>
        {
            if (Root != null)
            {
                BaseGameNameUIPanel.instance.PlayerLevel.SetInfo(NewLevel, NewStar);

                BackGo.SetActive(true);
                Root.SetActive(true);
                Title.gameObject.SetActive(true);
                SelfAnimator.Play(playStr);
                StartCoroutine(delayInitInfo(OldLevel, OldStar, NewLevel, NewStar));
            }
        }, secondTime);
    }

    private IEnumerator delayInitInfo(int oldlevel, int oldscore, int level, int score)
    {
        InitInfo(oldlevel, oldscore);
        yield return new WaitForSeconds(firstTime);
        // A tier change swaps straight to the new tier. A rising tier also plays the level-up
        // sound.
        if (oldlevel != level)
        {
            InitInfo(level, score);
            if (oldlevel < level)
            {
                SoundManager.instance.PlayEvent("Ui_LevelUp");
            }
        }
        else
        {
            if (oldscore > score)
            {
                // Stars are removed one at a time, 0.3 s apart. For example, from 4 to 2: i = 3
                // draws three stars and bursts star 4, then i = 2 draws two and bursts star 3. The
                // burst always marks the star just lost.
                for (int i = oldscore - 1; i >= score; i--)
                {
                    SoundManager.instance.PlayEvent("UIS_LevelDownShow");
                    showPartical(InitInfo(level, i) + 1, false);
                    yield return new WaitForSeconds(0.3f);
                }
            }
            else
            {
                // Stars are added one at a time. For example, from 1 to 3: i = 2 bursts star 2,
                // then i = 3 bursts star 3. At the top tier InitInfo returns 0, so the burst index
                // clamps to 1.
                for (int i = oldscore + 1; i <= score; i++)
                {
                    SoundManager.instance.PlayEvent("UIS_LevelUpStar");
                    showPartical(InitInfo(level, i), true);
                    yield return new WaitForSeconds(0.3f);
                }
            }
        }
    }

    //初始化等级和星级表现
    public int InitInfo(int level, int score)
    {
        // Every star and backing sprite is hidden first, so that only this tier's slots reappear.
        foreach (var item in StarsBack)
        {
            item.enabled = false;
        }
        foreach (var item in Stars)
        {
            item.enabled = false;
        }
        MaxLevel.SetActive(false);
        Level.spriteName = level.ToString();
        // The name is looked up by both tier and star count, so it can change within a tier.
        LevelName.text = LanguageManager.GetLanguage(Config.ConfigObj.LevelConfig.GetNameByID(level, score));
        //非最高级
        if (level <= Config.ConfigObj.LevelConfig.Count)
        {
            int count = Config.ConfigObj.LevelConfig.GetCountByID(level);
            for (int i = 0; i < count; i++)
            {
                if (i < score)
                    Stars[i].spriteName = "xing";
                else
                    Stars[i].spriteName = "xing1";

                StarsBack[i].enabled = true;
                Stars[i].enabled = true;
            }
            // The star root turns (count - 1) / 2 × 30 degrees about z. For example, 5 stars give
            // 60 degrees and 1 star gives 0.
            StarRoot.localEulerAngles = Vector3.forward * (count - 1) / 2f * 30;
            // The return value is the star index that showPartical should mark: the star count
            // here, and 0 at the top tier.
            return score;
        }
        else //最高级
        {
            MaxLevel.SetActive(true);
            Stars[0].spriteName = "xing";
            StarsBack[0].enabled = true;
            Stars[0].enabled = true;
            MaxStarsCount.text = score.ToString();
            StarRoot.localEulerAngles = Vector3.forward * 0;
            return 0;
        }
    }

    //显示星星特效
    public void showPartical(int index, bool isup)
    {
        // Clamping keeps the 1-based index inside the nine star slots.
        index = Mathf.Clamp(index, 1, Stars.Count);
        if (r != null && r.ObjectList.Count > 14)
        {
            // The burst is parented to the star so that it follows it, and it removes itself after
            // 4 s.
            GameObject go = Instantiate(isup ? ShengXing : JiangXing, Stars[index - 1].transform.position, Quaternion.identity) as GameObject;
            go.transform.parent = Stars[index - 1].transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;
            go.SetActive(true);
            Destroy(go, 4);
        }
    }

    public void Close(GameObject go)
    {
        SelfAnimator.Play("Over");
        SoundManager.instance.PlayEvent("UIS_LevelUpHide");
        // The 0.5 s delay lets the "Over" animation play before the panel is cleared and OnOK
        // runs.
        Loom.QueueOnMainThread(() =>
        {
            UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            if (OnOK != null && SelfAnimator != null)
            {
                OnOK();
                OnOK = null;
            }
        }, 0.5f);
    }

    public IEnumerator UpStarMoveTo(Transform tf, Transform target, float time)
    {
        // X moves at a constant speed. Y first dips toward a point 0.15625 below the start over
        // 0.8 s, then rises toward the target's y over the remaining time - 1 seconds. With time
        // 1.8, the 0.2 s wait plus 0.8 s plus 0.8 s ends the flight at about 1.8 s. Z is forced to
        // 0 on every step.
        var Pos = tf.position;
        float StartX = Pos.x;
        float StartY = Pos.y;

        float EndX = target.position.x;
        float EndY = target.position.y;

        float speedx = (EndX - StartX) / (time - 0.2f);

        float curX = StartX;
        float curY = StartY;
        float centerY = StartY - 0.15625f;

        float curtime = 0.8f;
        yield return new WaitForSeconds(0.2f);
        while (curtime > 0)
        {
            curX += speedx * Time.deltaTime;
            // The lerp factor grows from 0 toward 1 and is applied to the current y each frame, so
            // the dip eases in toward centerY.
            curY = Mathf.Lerp(curY, centerY, 1 - curtime / 0.8f);
            tf.position = new Vector3(curX, curY, 0);
            yield return new WaitForEndOfFrame();
            curtime -= Time.deltaTime;
        }
        curtime = time - 1;
        while (curtime > 0)
        {
            curX += speedx * Time.deltaTime;
            // The second phase starts its y from centerY, not from the last curY.
            curY = Mathf.Lerp(centerY, EndY, 1 - curtime / (time - 1));
            tf.position = new Vector3(curX, curY, 0);
            yield return new WaitForEndOfFrame();
            curtime -= Time.deltaTime;
        }
        Destroy(tf.gameObject);
    }

    public IEnumerator DownStarMoveTo(Transform tf, Vector3 target, float time)
    {
        // Moves in a straight line from the start position to the target over `time` seconds after
        // a 0.5 s wait, then destroys the effect.
        yield return new WaitForSeconds(0.5f);
        var curtime = time;
        var starpos = tf.position;
        while (curtime > 0)
        {
            tf.position = Vector3.Lerp(starpos, target, 1 - curtime / time);
            yield return new WaitForEndOfFrame();
            curtime -= Time.deltaTime;
        }
        Destroy(tf.gameObject);
    }
}
