/*
 * Shows a treasure-box countdown for a viewer, gated behind following the player. StartTime stores
 * the box data and starts a one-second coroutine that counts TTL down. It then counts
 * FinishSeconds down as the grab window and hides the box when that ends. A follow check decides
 * whether the box panel or the follow panel with an icon is shown. The follow button and box click
 * send HTTP requests, and the box click is refused while the countdown is above 0.
 */
using UnityEngine;
using System.Collections;
using usercmd;

public class ViewerInGameBox : MonoBehaviour
{
    /// <summary>
    /// 关注的主播头像
    /// </summary>
    UITexture iconSp;
    /// <summary>
    /// 关注按钮界面
    /// </summary>
    GameObject guanzhuBtn;
    /// <summary>
    /// 关注界面
    /// </summary>
    GameObject guanzhuPanel;
    /// <summary>
    /// 关注后显示宝箱
    /// </summary>
    UITexture boxSp;
    UILabel boxNameLabel;
    UILabel BoxTimeLabel;

    GameObject baoxiangPanel;
    UILabel boxNumLabel;

    /// <summary>
    /// Seconds left before the box can be opened. The box click is rejected while this is above 0.
    /// </summary>
    long boxTime;
    /// <summary>
    /// Seconds of the grab window that follows; when it reaches 0 the whole box is hidden.
    /// </summary>
    long finishSeconds;
    /// <summary>
    /// Passed back to the server when opening the box.
    /// </summary>
    long boxIndex;

    void Awake()
    {
        UIReference reference = GetComponent<UIReference>();
        if (reference != null)
        {
            //关注按钮所在界面
            iconSp = reference.ObjectList[0].GetComponent<UITexture>();
            guanzhuBtn = reference.ObjectList[1];
            guanzhuBtn.AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {
                NetworkUpdater.instance.HttpAddFollow((RetErrorMsg err) =>
                {
                    // Success is an error object with RetCode 0. The box panel replaces the follow
                    // panel only then.
                    if (err != null && err.RetCode == 0)
                    {
                        guanzhuPanel.SetActive(false);
                        baoxiangPanel.SetActive(true);
                        PopMessageUIItem.Show(4171);
                    }

                }, PlayerManager.instance.SelfPlayerID);
            };
            guanzhuPanel = reference.ObjectList[2];
            guanzhuPanel.SetActive(false);

            //宝箱界面
            boxSp = reference.ObjectList[3].GetComponent<UITexture>();
            boxSp.gameObject.AddComponent<MyUIButtonListener>().onClick = (GameObject go) =>
            {                
                // A negative TTL (no countdown started) also passes this check, so the box can be
                // opened at once.
                if(boxTime > 0)
                {
                    PopMessageUIItem.Show("宝箱倒计时还没到", PopMessageUIItem.PopType.Success, false);
                }
                else 
                {
                    NetworkUpdater.instance.RetGiftOpenBox((RetOpenBox info, RetErrorMsg err) =>
                    {
                        if (info != null)
                        {
                            if(info.Objs.Count == 0)
                            {
                                PopMessageUIItem.Show("你什么都没有抢到", PopMessageUIItem.PopType.Success, false);
                            }
                            // Any reply with a body ends the box: countdowns stop and the object
                            // hides, whether or not anything was won.
                            StopAllCoroutines();
                            gameObject.SetActive(false);
                        }

                    }, PlayerManager.instance.RoomID, PlayerManager.instance.SelfPlayerID, boxIndex);
                }
               
            };
            boxNameLabel = reference.ObjectList[4].GetComponent<UILabel>();
            BoxTimeLabel = reference.ObjectList[5].GetComponent<UILabel>();

            baoxiangPanel = reference.ObjectList[6];
            baoxiangPanel.SetActive(false);

            boxNumLabel = reference.ObjectList[7].GetComponent<UILabel>();


        }
    }

    /// <summary>
    /// 设置宝箱界面
    /// </summary>
    /// <param name="msg"></param>
    public void StartTime(OpenBoxTime msg)
    {
        this.gameObject.SetActive(true);
        baoxiangPanel.SetActive(false);
        guanzhuPanel.SetActive(false);

        boxSp.mainTexture = ResManager.GetResouse<Texture2D>("chests_3");
        boxIndex = msg.BoxIndex;
        boxTime = msg.TTL;
        finishSeconds = msg.FinishSeconds;
        // TTL 0 still starts the coroutine, which goes straight to the grab-window phase. A
        // negative TTL starts no timer at all.
        if(msg.TTL >= 0)
        {
            BoxTimeLabel.text = QQMath.GetTime((uint)boxTime);
            StopAllCoroutines();
            StartCoroutine(updateBoxTime());
        }

        // A multiplier of 3 shows "x3"; zero or less clears the label.
        if(msg.BoxMltiple > 0)
        {
            boxNumLabel.text = "x" + msg.BoxMltiple.ToString();
        }
        else 
        {
            boxNumLabel.text = string.Empty;
        }
        
        NetworkUpdater.instance.HttpCheckFollows((RetCheckFollows info, RetErrorMsg err) =>
        {
            if (info != null)
            {

                RetCheckFollows.FollowFlag[] tFlags = info.Follows.ToArray();
                for (int i = 0; i < tFlags.Length; i++)
                {
                    if(tFlags[i].Id == PlayerManager.instance.SelfPlayerID)
                    {
                        if(tFlags[i].IsFollow == true)
                        {
                            //已关注
                            baoxiangPanel.SetActive(true);
                            guanzhuPanel.SetActive(false);
                        }
                        else //未关注
                        {
                            baoxiangPanel.SetActive(false);
                            guanzhuPanel.SetActive(true);
                            // The pass icon is preferred, and the plain icon is used when its
                            // string form is empty.
                            if (!string.IsNullOrEmpty(msg.ToPassIcon.ToString()))
                            {
                                DXLoad.instance.DownLoadTexture(msg.ToPassIcon.ToString(), (Texture2D tex) =>
                                {
                                    iconSp.mainTexture = tex;

                                }, null);
                            }
                            else 
                            {
                            
                                DXLoad.instance.DownLoadTexture(msg.ToIcon.ToString(), (Texture2D tex) =>
                                {
                                    iconSp.mainTexture = tex;

                                }, null);
                            }
                        }
                    }
                }
            }

        }, PlayerManager.instance.SelfPlayerID.ToString());
    }









    /// <summary>
    /// Counts boxTime down once a second, then hands over to updateFinishSeconds. For example, TTL
    /// 3 and FinishSeconds 10 give 3 s of countdown, then 10 s of grab window, then the box hides.
    /// </summary>
    IEnumerator updateBoxTime()
    {
        while(boxTime > 0)
        {
            yield return new WaitForSeconds(1);
            boxTime = boxTime-1;
            if(BoxTimeLabel != null)
            {
                BoxTimeLabel.text = QQMath.GetTime((uint)boxTime);
            }
        }

        StopAllCoroutines();
        StartCoroutine(updateFinishSeconds());
    }

     /// <summary>
     /// Runs only after updateBoxTime finishes. The label text gets a prefix for this phase, and
     /// the object is deactivated when the count reaches 0.
     /// </summary>
     IEnumerator updateFinishSeconds()
    {
        while(finishSeconds > 0)
        {
            yield return new WaitForSeconds(1);
            finishSeconds = finishSeconds-1;
            if(BoxTimeLabel != null)
            {
                BoxTimeLabel.text = "抢宝箱:" + QQMath.GetTime((uint)finishSeconds);
            }
        }

        StopAllCoroutines();
        this.gameObject.SetActive(false);
    }
}
