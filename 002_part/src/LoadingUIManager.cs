/*
 * Loading screen that drives the resource update. Start waits about 3.3 seconds for the logo, then
 * StartLoading initialises ResmgrNative against one host from Driver.RES_URL_List. When init
 * succeeds the needed files are downloaded, and each callback shrinks downLoadList. An init error,
 * a download error, an init timeout or a stalled progress bar restarts StartLoading on the next
 * host. Finish runs once, guarded by isFinshIntoGame, and calls AllFinsh; after seven attempts
 * StartLoading gives up and finishes without the update.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System;


public class LoadingUIManager : MonoBehaviour
{

    public UILabel loadingText;

    public static LoadingUIManager instance { get; private set; }

    public UILabel loadingState;

    public void Dispose()
    {

        UnityEngine.GameObject.Destroy(this.gameObject);

    }

    private float loadTimeout = 10;
    private float upLoadTimeout = 20;

    /// <summary>
    /// True between BeginInit and its callback; Update counts loadTimeout down only while it is
    /// set.
    /// </summary>
    bool isLoadTimeout = false;

    string[] groupsWant;

    IList<LocalVersion.ResInfo> downLoadList;


    public static System.Action AllFinsh;

    private bool isFinshIntoGame = false;

    private float total;

    void Awake()
    {

        instance = this;
        loadingText = transform.Find("loadingTxt").gameObject.GetComponent<UILabel>();
        loadingState = transform.Find("GameLogo/loadingState").gameObject.GetComponent<UILabel>();
        DefaultLogo = transform.Find("MaskLogoBG/DefaultLogo").gameObject;
        MaskLogoBG = transform.Find("MaskLogoBG").gameObject;
        GameLogo = transform.Find("GameLogo").gameObject;
        UploadProgressUI = transform.Find("GameLogo/UploadProgressUI").GetComponent<UISlider>();
        SetProgressValue(0);
        UILabel gameTip = GameLogo.transform.Find("Logo/GameTip/GameTip").GetComponent<UILabel>();
        if (gameTip != null)
        {
            // The notice is shown only on Chinese system languages; otherwise the label is
            // emptied.
            gameTip.text = (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional) ? "抵制不良游戏，拒绝盗版游戏。注意自我保护，谨防上当受骗。适度游戏益脑，沉迷游戏伤身。合理安排时间，享受健康生活。" : string.Empty;
        }
        ReportTool.SendGameStep(1);
    }


    IEnumerator Start()
    {
        yield return new WaitForSeconds(2.8f);
        if (DefaultLogo != null)
        {
            DefaultLogo.SetActive(false);
        }
        if (GameLogo != null && !GameLogo.activeInHierarchy)
        {
            GameLogo.SetActive(true);
        }
        yield return new WaitForSeconds(0.5f);
        StartLoading();
    }

    private int maxCount = 6;
    private void StartLoading()
    {
        // index counts attempts from 0. Calls with index 0 to 6 each try a host, and the eighth
        // call sees 7 > 6 and finishes. The label shows maxCount - index, counting down from 6 to
        // 0.
        if (index > maxCount)
        {
            LoadIntoMemory();
            return;
        }
        beginLoad = false;
        ResmgrNative.Instance.Clear();

        strState = LoadingWord.GetTipWord(2);
        strState = strState + "(" + (maxCount - index) + ")";
        loadingState.text = strState;

        if (Application.isEditor)
        {
            groupsWant = new string[]{
            "common"};
        }
        else
        {
            groupsWant = new string[]{
            "common"
            };
        }

        ResmgrNative.Instance.BeginInit(
            Driver.RES_URL_List[index % Driver.RES_URL_List.Count],
            OnInitResFinish, groupsWant, 2, true);
        index++;

        isLoadTimeout = true;
        // index is already incremented here: the first attempt waits 30 seconds for init, the
        // second 3 and later ones 5.
        if (index < 3)
        {
            if (index == 1)
            {
                loadTimeout = 30;
            }
            else
            {
                loadTimeout = 3;
            }
        }
        else
        {
            loadTimeout = 5;
        }
        upLoadTimeout = 20;
        Debuger.Log("尝试次数:" + index);
    }

    private void OnInitResFinish(System.Exception err)
    {
        if (null != err)
        {
            // The failure text is kept in strState, which Finish shows if the retries run out.
            strState = (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional) ? "连接服务器失败！" : "Connect to the server failed!";

            this.StartCoroutine(delayStart());
            return;
        }

        isLoadTimeout = false;
        beginLoad = true;
        Debuger.Log("OnInitResFinish:" + index);


        downLoadList = ResmgrNative.Instance.GetNeedDownloadRes(groupsWant);
        total = downLoadList.Count;
        strState = LoadingWord.GetTipWord(3);
        if (downLoadList.Count > 0)
        {
            DownLoadfiles();
        }
        else
        {
            LoadIntoMemory();
        }
        ReportTool.SendGameStep(4);
    }

    private void DownLoadfiles()
    {
        foreach (LocalVersion.ResInfo resInfo in downLoadList)
        {
            resInfo.Download(DownLoadCallBack, true, false);        //下载，新增文件
        }
    }


    private void DownLoadCallBack(LocalVersion.ResInfo resinfo, System.Exception err)
    {
        if (null == err)
        {
            lock (downLoadList)
            {
                downLoadList.Remove(resinfo);
                if (downLoadList.Count == 0)
                {
                    onDownLoadFinish();
                }
            }
        }
        else if (this != null && beginLoad)
        {
            // Cleared so further failing callbacks from the same batch do not queue more restarts.
            beginLoad = false;
            StartCoroutine(delayStart());        //重试
        }
    }

    /// <summary>
    /// Restarts at the end of the current frame rather than inside the callback.
    /// </summary>
    private IEnumerator delayStart()
    {
        yield return new WaitForEndOfFrame();
        StartLoading();
    }

    void onDownLoadFinish()
    {
        ResmgrNative.Instance.verLocal.Save(groupsWant);       //检查校验资源done
        LoadIntoMemory();
    }

    void LoadIntoMemory()
    {
        Finish();
    }

    void Finish()
    {
        if (isFinshIntoGame)
        {
            return;
        }

        isFinshIntoGame = true;

        // Stops any pending delayStart restarts so no new attempt begins after finishing.
        StopAllCoroutines();

        beginLoad = false;
        loadingState.text = this.strState;
        ResmgrNative.Instance.taskState.Clear();

        if (AllFinsh != null)
        {
            AllFinsh();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (beginLoad)
        {
            // Progress is kept in tenths of a percent: finished downloads plus the current file's
            // fraction, over the task count, times 1000. Example: 3 done, 0.5 current and 10 tasks
            // give 350, shown as 35.0% with the slider at 0.35.
            progressValue = (int)(((ResmgrNative.Instance.taskState.downloadcount + ResmgrNative.Instance.taskState.currProcess)
                * 10f / ResmgrNative.Instance.taskState.taskcount) * 100f);

            string str = (progressValue * 0.1f).ToString("F1");
            loadingState.text = strState + str + "%";

            SetProgressValue(progressValue * 0.001f);
        }
        // Init watchdog: once loadTimeout passes zero a restart is queued, and StartLoading then
        // resets the timer.
        if (isLoadTimeout)
        {
            if (loadTimeout > 0)
            {
                loadTimeout -= Time.deltaTime;
            }
            else
            {
                if (this != null)
                {
                    StartCoroutine(delayStart());
                }
            }
        }
        else if (beginLoad)
        {
            // Stall watchdog: every 20 seconds the progress is compared with the last check, and
            // an unchanged value restarts loading. Example: 350 at one check and still 350 twenty
            // seconds later triggers a retry.
            if (upLoadTimeout < 0)
            {
                upLoadTimeout = 20;
                if (lastProgressValue != progressValue)
                {
                    lastProgressValue = progressValue;
                }
                else
                {
                    if (this != null)
                        StartCoroutine(delayStart());
                }
            }
            upLoadTimeout -= Time.deltaTime;
        }
    }

    private int progressValue = 0;
    private int lastProgressValue = 0;

    public UISlider UploadProgressUI;

    private float progressLastValue;

    private int index = 0; //尝试次数

    /// <summary>
    /// The slider only moves forward, so a restart does not pull the bar back; progressLastValue is
    /// never lowered.
    /// </summary>
    public void SetProgressValue(float _value)
    {
        if(_value < progressLastValue)
        {
            return;
        }
        progressLastValue = _value;

        if (UploadProgressUI != null)
        {
            UploadProgressUI.value = _value;
        }
    }
    private bool beginLoad = false; //是否开始下载 

    private GameObject DefaultLogo;
    private GameObject MaskLogoBG;
    private GameObject GameLogo;

    private string strState = string.Empty;
}
