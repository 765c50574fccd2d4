/*
 * Shows the current love count for one account in a floating banner that hides itself 5 seconds
 * after the last update. When a new count arrives for the same account, Update counts up one step
 * at a time so the whole climb takes about a second, scaling the number at each step. A different
 * account makes a fading copy of the old banner fly off while the banner replays its show effect.
 * SetInfo drives all of this, and Update shares the timer and love counters with it.
 */
using UnityEngine;
using usercmd;


/// <summary>
/// 弹幕组件
/// </summary>

public class LateDanMuLoveItem : BaseUIItem
{
    //名称
    public UILabel nameLabel;
    //bg
    public UISprite bgSp;
    //爱心数量
    public UILabel loveNumLabel;
    //爱心icon
    public UISprite loveIconSp;
    //特效
    public GameObject effect;

    //当前信息
    public string CurrAccount = string.Empty;

    //源对象位置
    private Vector3 sourceGameObjVec3;
    /// <summary>
    /// Positions recorded in Awake; the show, hide and number effects snap back to these.
    /// </summary>
    private Vector3 sourceLoveNumVec3;
    /// <summary>
    /// Auto-hide timer: while isStartTime is set, lastTime counts down from 5 seconds.
    /// </summary>
    private bool isStartTime = false;
    private float lastTime = 5f;

    /// <summary>
    /// currLoveNum is the number on screen and targetLoveNum the latest one received.
    /// numIntervalTime is the number of seconds between steps, and numIntervalLateTime the time
    /// since the last step.
    /// </summary>
    public uint currLoveNum = 0;
    private uint targetLoveNum = 0;
    private float numIntervalTime;
    private float numIntervalLateTime;

    #region 基类方法
    public override void Awake()
    {
        base.Awake();

        UIReference uiReference = GetComponent<UIReference>();
        if (uiReference != null)
        {
            nameLabel = uiReference.Get<UILabel>(0);
            bgSp = uiReference.Get<UISprite>(1);
            loveNumLabel = uiReference.Get<UILabel>(2);
            loveIconSp = uiReference.Get<UISprite>(3);
            effect = uiReference.ObjectList[4];

            UICenter.ResetShader(effect);
        }

        sourceGameObjVec3 = transform.localPosition;
        sourceLoveNumVec3 = loveNumLabel.transform.localPosition;
    }

    public void Update()
    {
        //自动隐藏功能
        if (isStartTime)
        {
            if (lastTime > 0)
            {
                lastTime -= Time.deltaTime;
            }
            else
            {
                isStartTime = false;
                HideEffect();
                // Clearing the account makes the next SetInfo treat its message as a fresh show.
                CurrAccount = string.Empty;
            }
        }

        //更新爱心数量
        if (currLoveNum != targetLoveNum)
        {
            // The check comes before deltaTime is added, and updateLoveNum resets the elapsed
            // time, so steps fall about numIntervalTime apart.
            if (numIntervalLateTime > numIntervalTime)
            {
                updateLoveNum();
            }
            numIntervalLateTime += Time.deltaTime;
        }
    }
    #endregion

    //更改
    private void updateLoveNum()
    {
        numIntervalLateTime = 0;
        currLoveNum++;
        loveNumLabel.text = currLoveNum.ToString();
        ChangeNumEffect();
    }

    //设置数据
    public void SetInfo(usercmd.LoveUser msg)
    {
        //UI特效
        if (CurrAccount != string.Empty)
        {
            if (CurrAccount == msg.Account)
            {
                //是相同主播
                if (msg.LoveCnt != targetLoveNum)
                {
                    // Jumps to the previous target first, so an update that arrives mid-count
                    // restarts from there. Example: a target of 10 followed by 14 gives a
                    // 0.25-second interval; 11 shows at once, and 12, 13 and 14 follow about 0.25
                    // seconds apart.
                    currLoveNum = targetLoveNum;
                    targetLoveNum = msg.LoveCnt;
                    numIntervalTime = 1f / (targetLoveNum - currLoveNum);

                    updateLoveNum();
                    isStartTime = true;
                    lastTime = 5;
                    // Returns early so the label is not overwritten with the final count.
                    return;
                }
            }
            else
            {
                //隐藏老主播
                OldHideEffect();
                //展开新的赞赏
                ShowEffect();
            }
        }
        else
        {
            ShowEffect();
        }

        // Reached for a new account, a first show, or the same account with an unchanged count; in
        // these cases the label jumps straight to the count.
        CurrAccount = msg.Account;

        if (msg != null)
        {
            nameLabel.text = msg.Account;
            loveNumLabel.text = msg.LoveCnt.ToString();

            targetLoveNum = msg.LoveCnt;
            currLoveNum = msg.LoveCnt;
        }
    }

    //展现特效
    private void ShowEffect()
    {
        gameObject.SetActive(true);

        if (effect != null)
        {
            // Toggling the effect off and on restarts it even if it was already active.
            effect.SetActive(false);
            effect.SetActive(true);
        }

        // Stops any running hide tweens so they do not pull the banner back out.
        TweenPosition tempTweenPosition = gameObject.GetComponent<TweenPosition>();
        if (tempTweenPosition != null)
        {
            tempTweenPosition.enabled = false;
        }

        TweenAlpha tweenAlpha = gameObject.GetComponent<TweenAlpha>();
        if (tweenAlpha != null)
        {
            tweenAlpha.enabled = false;
        }

        gameObject.GetComponent<UIPanel>().alpha = 1;

        transform.localPosition = new Vector3(transform.localPosition.x, sourceGameObjVec3.y, transform.localPosition.z);
        isStartTime = true;
        lastTime = 5;
    }

    //隐藏特效
    private void HideEffect()
    {
        //隐藏对象
        transform.localPosition = new Vector3(transform.localPosition.x, sourceGameObjVec3.y, transform.localPosition.z);
        // Snaps to the source height, then slides up 50 units over 0.25 seconds while fading out
        // in 0.1 seconds.
        TweenPosition.Begin(gameObject, 0.25f, new Vector3(transform.localPosition.x, sourceGameObjVec3.y + 50, transform.localPosition.z));
        gameObject.GetComponent<UIPanel>().alpha = 1;
        TweenAlpha.Begin(gameObject, 0.1f, 0);
    }

    private void OldHideEffect()
    {
        // The clone carries the old name and count away. Placed beside the original, it grows to
        // 1.2, drifts 20 units left and 100 up and fades over 0.5 seconds. A callback queued
        // through Loom with 0.6 then destroys it.
        GameObject newGameObj = GameObject.Instantiate(gameObject) as GameObject;
        LateDanMuLoveItem lateDanMuLoveItem = newGameObj.GetComponent<LateDanMuLoveItem>();
        if (lateDanMuLoveItem != null)
        {
            lateDanMuLoveItem.effect.SetActive(false);
        }

        newGameObj.transform.parent = transform.parent;
        newGameObj.transform.localScale = Vector3.one;
        newGameObj.transform.localPosition = transform.localPosition;
        newGameObj.GetComponent<UIPanel>().alpha = 1;

        TweenPosition.Begin(newGameObj, 0.5f, new Vector3(newGameObj.transform.localPosition.x - 20,
            newGameObj.transform.localPosition.y + 100, newGameObj.transform.localPosition.z));
        TweenAlpha.Begin(newGameObj, 0.5f, 0);
        TweenScale.Begin(newGameObj, 0.5f, new Vector3(1.2f, 1.2f, 1.2f));
        Loom.QueueOnMainThread(delegate () {
            if(newGameObj != null)
            {
                Destroy(newGameObj);
            }
            
        }, 0.6f);
    }

    //数字更改特效
    private void ChangeNumEffect()
    {
        if (loveNumLabel != null && loveNumLabel.gameObject != null)
        {
            // Scales the number to double size over 0.1 seconds, then a queued callback shrinks it
            // back. Both tweens also hold the label at its Awake position.
            TweenPosition.Begin(loveNumLabel.gameObject, 0.1f, new Vector3(sourceLoveNumVec3.x, sourceLoveNumVec3.y, sourceLoveNumVec3.z));
            TweenScale.Begin(loveNumLabel.gameObject, 0.1f, new Vector3(2f, 2f, 2f));
        }

        Loom.QueueOnMainThread(delegate () {
            if (loveNumLabel != null && loveNumLabel.gameObject != null)
            {
                TweenPosition.Begin(loveNumLabel.gameObject, 0.1f, new Vector3(sourceLoveNumVec3.x, sourceLoveNumVec3.y, sourceLoveNumVec3.z));
                TweenScale.Begin(loveNumLabel.gameObject, 0.1f, new Vector3(1f, 1f, 1f));
            }
        }, 0.1f);
    }

    public void SetBG(string spName)
    {
    }

    //释放
    public void Dispose()
    {

    }
}
