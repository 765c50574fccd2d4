/*
 * Lets the player compose a red envelope as either typed text or a recorded voice clip, then sends
 * it with NetworkUpdater.RedSendRedEnvelope. The state field selects the tab (1 text, 2 voice) and
 * decides both what Send does and the type code written into the payload. Recording goes
 * StartRecordHandler, then RecordComplete, which stores the file path and unlocks play and upload,
 * then UploadRecordHandler. That last step reads the recorded bytes, uploads them, and sends the
 * returned URL instead of text. Update advances a single currTime counter used for both the
 * recording bar and the playback bar. Open closes the microphone and Close starts it again, and
 * Awake publishes the page through the static instance.
 */
using chatspace;
using LitJson;
using UnityEngine;

public class RedBagSendPage : BasePanel
{
    private UILabel Title;
    private UILabel FansCount;

    private UISprite MessageSprite;
    private UISprite RecordSprite;
    private UILabel MessageLabel;
    private UILabel RecordLabel;

    private UIInput MessageInput;

    private GameObject MessageRoot;
    private GameObject RecordRoot;

    private GameObject SendEffect;
    private Transform RootTrans;
    private Animator mAnimator;


    private int state;

    public override void Awake()
    {
        base.Awake();
        // The static instance is set before the UIReference lookup, so it exists even if wiring
        // fails.
        instance = this;
        UIReference reference = this.GetComponent<UIReference>();
        if (reference != null)
        {
            mAnimator = GetComponent<Animator>();
            Title = reference.ObjectList[0].GetComponent<UILabel>();
            FansCount = reference.ObjectList[1].GetComponent<UILabel>();
            MessageSprite = reference.ObjectList[2].GetComponent<UISprite>();
            RecordSprite = reference.ObjectList[3].GetComponent<UISprite>();
            MessageLabel = reference.ObjectList[4].GetComponent<UILabel>();
            RecordLabel = reference.ObjectList[5].GetComponent<UILabel>();
            MessageInput = reference.ObjectList[11].GetComponent<UIInput>();
            // This default text is also what Send passes to CheckNormalString, so both must stay
            // the same string.
            MessageInput.defaultText = LanguageManager.GetLanguage(4259);


            MessageRoot = reference.ObjectList[7];
            RecordRoot = reference.ObjectList[8];
            reference.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = go => MessageClick();
            reference.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = go => RecordClick();
            reference.ObjectList[6].AddComponent<MyUIButtonListener>().onClick = go => Send();
            reference.ObjectList[9].AddComponent<MyUIButtonListener>().onClick = go => Close();
            reference.ObjectList[10].AddComponent<MyUIButtonListener>().onClick = go => Close();

            SendEffect = reference.ObjectList[12];
            SendMessageLabel = reference.ObjectList[13].GetComponent<UILabel>();
            RootTrans = transform.FindChild("Root");
            UICenter.AddRenderQueue(SendEffect);
            UICenter.ResetShader(SendEffect);
            // RecordInit reads RecordRoot's own UIReference, so it must run after RecordRoot is
            // assigned above.
            RecordInit();

        }

    }



    public override void Open()
    {
        base.Open();
        // Forces the text tab, but only if the tab was not already 1, because MessageClick returns
        // early on a repeat.
        MessageClick();
        MicPhoneCenter.instance.CloseMic();
        Infofresh();
        RootTrans.localPosition = Vector3.zero;
        RootTrans.localScale = Vector3.one;
        RootTrans.localEulerAngles = Vector3.zero;
    }

    private void Infofresh()
    {
        SendEffect.SetActive(false);

        mAnimator.enabled = false;
        FansCount.text = LanguageManager.GetLanguage(4233, UINetData.Instance.RelationStat.FansNum);
        SendMessageLabel.text = LanguageManager.GetLanguage(4245, UINetData.Instance.RelationStat.FansNum);
        // Clearing the path means a clip recorded in an earlier session cannot be sent without
        // recording again.
        AudioPath = null;
    }

    private void MessageClick()
    {
        // Repeat clicks on the active tab do nothing, so switching into the voice tab is the only
        // thing that resets recording.
        if (state == 1)
            return;
        state = 1;
        MessageRoot.SetActive(true);
        RecordRoot.SetActive(false);
        MessageSprite.spriteName = "xuanze_2";
        RecordSprite.spriteName = "liebiao2";
        // The selected tab's label gets the green tone and the other tab the pale one; RecordClick
        // swaps them.
        MessageLabel.color = new Color(133 / 255f, 156 / 255f, 114 / 255f);
        RecordLabel.color = new Color(249 / 255f, 245 / 255f, 220 / 255f);
    }

    private void RecordClick()
    {
        if (state == 2)
            return;
        state = 2;
        MessageRoot.SetActive(false);
        RecordRoot.SetActive(true);
        MessageSprite.spriteName = "liebiao2";
        RecordSprite.spriteName = "xuanze_2";
        MessageLabel.color = new Color(249 / 255f, 245 / 255f, 220 / 255f);
        RecordLabel.color = new Color(133 / 255f, 156 / 255f, 114 / 255f);
        // Entering the voice tab always drops any previous recording and stops playback.
        OpenRecordState();
    }

    public override void Close()
    {
        base.Close();
        gameObject.SetActive(false);
        // Recording is only flagged off here, while playback is also stopped on the device.
        if (isRecording)
        {
            isRecording = false;
        }
        if (isPlaying)
        {
            isPlaying = false;
            NetworkUpdater.instance.StopVoice();
        }
        // Pairs with CloseMic in Open.
        MicPhoneCenter.instance.StartMic();
    }

    public static RedBagSendPage instance { get; private set; }

    public void Send()
    {
        switch (state)
        {
            case 1:
                string text = MessageInput.value;
                // CheckNormalString may rewrite text through ref; the result is written back into
                // the input, and an empty result shows a warning.
                if (UICenter.CheckNormalString(ref text, MessageInput.defaultText))
                {
                    RealSend(text);
                }
                MessageInput.value = text;
                if (string.IsNullOrEmpty(text))
                    PopMessageUIItem.Show(4238);
                break;
            case 2:
                // AudioPath is set only by RecordComplete and cleared by OpenRecordState and
                // Infofresh, so a finished, unsent clip is required.
                if (!string.IsNullOrEmpty(AudioPath))
                    UploadRecordHandler(null);
                else
                    PopMessageUIItem.Show(4237);
                break;
        }
    }

    public void RealSend(string text)
    {
        NetworkUpdater.instance.RedSendRedEnvelope(delegate(usercmd.RetErrorMsg err)
        {
            if (err.RetCode == 0)
            {

                // On success the main panel is told no more sends are allowed, the animator that
                // Infofresh disabled is turned back on, and the page closes after a delay argument
                // of 3; on any non-zero RetCode nothing changes.
                RedBagMainPopUIPanel.instance.CanSendBag = false;
                mAnimator.enabled = true;
                SendEffect.SetActive(true);
                Loom.QueueOnMainThread(delegate()
                {
                    Close();
                }, 3f);

            }
        }, ChatUtils.WriteAudioString(text, state - 1, recordTime));
    }

    #region 语音
    /// <summary>
    /// Cap for the recording bar in seconds, the same 10 passed to StartRecording.
    /// </summary>
    private float totalTime = 10f;
    /// <summary>
    /// One counter shared by recording and playback progress; each start resets it to 0.
    /// </summary>
    private float currTime;

    private UISlider RecordProcess;
    private UILabel RecordTimeLabel;
    /// <summary>
    /// Length of the last clip, taken from currTime in RecordComplete, so it is at most totalTime.
    /// </summary>
    private float recordTime = 10f;
    private bool isRecording;
    /// <summary>
    /// True while in the recording phase; play and upload are ignored until CloseRecordState clears
    /// it.
    /// </summary>
    private bool isRecordModel;
    private bool isPlaying;

    private GameObject RecordBtn;
    private GameObject PlayBtn;
    private GameObject UploadRecordBtn;

    private string audioUrl = string.Empty;
    private string AudioPath;


    public void RecordInit()
    {
        UIReference reference = RecordRoot.GetComponent<UIReference>();
        if (reference != null)
        {
            RecordProcess = reference.ObjectList[0].GetComponent<UISlider>();
            RecordTimeLabel = reference.ObjectList[2].GetComponent<UILabel>();
            RecordBtn = reference.ObjectList[3];
            RecordBtn.AddComponent<MyUIButtonListener>().onClick = StartRecordHandler;
            PlayBtn = reference.ObjectList[4];
            PlayBtn.AddComponent<MyUIButtonListener>().onClick = PlayHandler;
            UploadRecordBtn = reference.ObjectList[6];
            UploadRecordBtn.AddComponent<MyUIButtonListener>().onClick = UploadRecordHandler;
            // Local file the recorder writes to and PlayVoice reads from, named from the current
            // user's ID.
            audioUrl = DXLoad.AudioPath + "/" + DXLoad.instance.GetAudioName(LocalDataManager.ID);
        }

    }
    /// <summary>
    /// 打开录音的录入界面状态
    /// </summary>
    private void OpenRecordState()
    {
        AudioPath = null;
        currTime = 0;
        // With currTime at 0, this shows an empty bar and a zero time label.
        RefreshProcess(totalTime);
        RecordBtn.SetActive(true);
        PlayBtn.SetActive(false);
        SetButtonImg(RecordBtn, "luyin_1", LanguageManager.GetLanguage("1799"));
        SetButtonImg(UploadRecordBtn, "bgyuan_hui", LanguageManager.GetLanguage("1803"));
        isRecordModel = true;
        if (isRecording)
        {
            isRecording = false;
        }
        if (isPlaying)
        {
            isPlaying = false;
            NetworkUpdater.instance.StopVoice();
        }
    }

    /// <summary>
    /// 录制完成状态
    /// </summary>
    private void CloseRecordState()
    {
        SetButtonImg(UploadRecordBtn, "bg_yuanlv", LanguageManager.GetLanguage("1803"));
        SetButtonImg(RecordBtn, "luyin_1g");
        // The play button fades in here, after being faded out when recording started.
        SetButtonImg(PlayBtn, true, LanguageManager.GetLanguage("1801"));
        isRecordModel = false;
    }

    void RefreshProcess(float _totalTime)
    {
        // Seconds are scaled to hundredths for GetSoundTime: 3.25 s becomes 325; the bar fraction
        // is then currTime over the given total, for example 2.5 / 10 = 0.25.
        RecordTimeLabel.text = QQMath.GetSoundTime((int)(currTime * 100)).ToString();
        RecordProcess.value = currTime / _totalTime;
    }

    public override void Update()
    {
        base.Update();
        if (isRecording)
        {
            // The recording bar stops at totalTime even if the recorder has not reported
            // completion yet.
            if (currTime < totalTime)
            {
                currTime += Time.deltaTime;
            }
            else
            {
                currTime = totalTime;
            }
            RefreshProcess(totalTime);
        }
        if (isPlaying)
        {
            if (currTime < recordTime)
            {
                currTime += Time.deltaTime;
            }
            else
            {
                currTime = recordTime;
                // Playback progress ends itself when currTime reaches the clip length, which also
                // lets PlayHandler start playback again.
                isPlaying = false;
            }
            RefreshProcess(recordTime);
        }
    }

    public void RecordComplete(string audioPath, int time)
    {
        AudioPath = audioPath;
        // The length comes from the frame-counted currTime; stopping at 4.2 s stores 4.2.
        recordTime = currTime;
        isRecording = false;
        CloseRecordState();
    }

    #region 语音动作...

    private void StartRecordHandler(GameObject go)
    {
        if (!VersionTool.Instance.CheckVersion("3.0.5"))
        {
            VersionTool.Instance.VersionBoxOpen(false, LanguageManager.GetLanguage("784"));
            return;
        }
        // The press toggles: the first starts recording and the second stops it; switching to the
        // finished state waits for RecordComplete.
        if (!isRecordModel) return;
        if (!isRecording)
        {
            isRecording = true;
            currTime = 0;
            NetworkUpdater.instance.StartRecording(audioUrl, 10);
            SetButtonImg(RecordBtn, "luyin_2", LanguageManager.GetLanguage("1800"));
            // The play button is shown but faded, and the record-mode guard in PlayHandler keeps
            // it inert.
            SetButtonImg(PlayBtn, false, string.Empty);
            PlayBtn.SetActive(true);
        }
        else
        {
            isRecording = false;
            NetworkUpdater.instance.StopRecording();
        }
    }

    private void PlayHandler(GameObject go)
    {
        if (!VersionTool.Instance.CheckVersion("3.0.5"))
        {
            VersionTool.Instance.VersionBoxOpen(false, LanguageManager.GetLanguage("784"));
            return;
        }
        // Playback needs a finished recording and no playback already running.
        if (!isRecordModel && !isPlaying)
        {
            isPlaying = true;
            currTime = 0;
            NetworkUpdater.instance.PlayVoice(audioUrl);
        }
    }

    private void UploadRecordHandler(GameObject go)
    {
        // Uploading needs recording stopped and a finished clip; any playback is stopped first.
        if (!isRecording && !isRecordModel)
        {
            if (isPlaying)
            {
                isPlaying = false;
                NetworkUpdater.instance.StopVoice();
            }
            // Fetches the bytes of the clip under the same audio name used to build audioUrl, then
            // uploads them with the length truncated to whole seconds (4.7 becomes 4).
            DXLoad.instance.DownLoadAudio(DXLoad.instance.GetAudioName(LocalDataManager.ID), (tex, byts) =>
            {
                DXUpload.Upload(byts, (int)recordTime, (succ, str) =>
                {
                    if (succ)
                    {
                        // Resetting the record UI happens before RealSend; state is still 2, so
                        // the URL is sent with the voice type.
                        OpenRecordState();
                        JsonData DataJson = JsonMapper.ToObject(str);
                        // The upload reply is expected to be JSON with Data.UploadUrl; a missing
                        // key throws inside this callback.
                        string url = DataJson["Data"]["UploadUrl"].ToString();
                        RealSend(url);
                    }
                    else
                    {
                        // On failure the returned string is shown as the message and the clip is
                        // kept, so upload can be retried.
                        PopMessageUIItem.Show(str, PopMessageUIItem.PopType.Success);
                    }
                });
            });
        }
    }

    /// <summary>
    /// Both overloads expect child objects named bg and label and do nothing for a null button; the
    /// default label clears the text.
    /// </summary>
    private void SetButtonImg(GameObject btn, string img, string label = "")
    {
        if (btn != null)
        {
            btn.transform.Find("bg").GetComponent<UISprite>().spriteName = img;
            btn.transform.Find("label").GetComponent<UILabel>().text = label;
        }
    }
    private void SetButtonImg(GameObject btn, bool show, string label = "")
    {
        if (btn != null)
        {
            if (show)
            {
                // Forward plays the alpha tween in, and reverse plays it back out.
                btn.transform.Find("bg").GetComponent<TweenAlpha>().PlayForward();
            }
            else
            {
                btn.transform.Find("bg").GetComponent<TweenAlpha>().PlayReverse();
            }

            btn.transform.Find("label").GetComponent<UILabel>().text = label;
        }
    }
    #endregion
    #endregion

    private UILabel SendMessageLabel;
}
