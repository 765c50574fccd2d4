/*
 * Lazily created singleton that tracks voice recording and playback timers, while calls on
 * NetworkUpdater do the audio work. Each Update counts recording time up to the limit set by
 * RecordInit and playback time down from the clip length, reporting every frame and stopping at
 * the end. RecordInit must run before StartRecord because it sets the file path and limit.
 * RecordFinish hands the path, name and measured length to the caller, and UploadRecord then sends
 * that file. Starting a recording first stops any playback.
 */
using UnityEngine;
using System;
using LitJson;

public class VoiceUtils : MonoBehaviour
{
    static   VoiceUtils instance;

    //单例
    public static VoiceUtils Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("VoiceUtils").AddComponent<VoiceUtils>();
            }
            return instance;
        }
    }


    #region 录音变量

    //录音中
    bool isRecording;
    //总计录音时间
    float totalRecordTime;
    //录音时间
    float recordTime;
    //当前录音时间
    float currRecordTime;

    //录音文件路径
    string audioUrl;
    //录音文件名称
    string audioName;

    Action<float> updateRecordFunc;
    Action<string, string, float> recordFinishFunc;
    #endregion

    #region 播放变量
    //播放中
    bool isPlaying;

    //当前播放倒计时
    float currPlayTime;

    Action<float> updatePlayFunc;
    Action playFinishFunc;
    #endregion
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        PlayUpdate();
        RecordUpdate();
    }

    /// <summary>
    /// 语音初始化
    /// </summary>
    /// <param name="totalTime">总长</param>
    public void RecordInit(float totalTime)
    {
        // The file name is built from the local id and server time ticks. The mic closed here is
        // reopened in ExitVoice.
        audioName = DXLoad.instance.GetAudioName(LocalDataManager.ID,UINetData.SeverTime.Ticks);
        audioUrl = DXLoad.AudioPath + "/" + audioName;
        totalRecordTime = totalTime;
        MicPhoneCenter.instance.CloseMic();
    }

    /// <summary>
    /// 退出语音
    /// </summary>
    public void ExitVoice()
    {
        // Stops both sides and clears the callbacks, so stale UI handlers are not called later.
        StopRecord();
        ResetRecord();

        updateRecordFunc = null;
        recordFinishFunc = null;

        // ResetPlay clears the flag directly, so playFinishFunc does not fire on exit.
        ResetPlay();

        updatePlayFunc = null;
        playFinishFunc = null;
        NetworkUpdater.instance.StopVoice();
        MicPhoneCenter.instance.StartMic();
    }

    #region 录音
    /// <summary>
    /// 录音
    /// </summary>
    void RecordUpdate()
    {
        if (isRecording)
        {
            // Counts up by frame time, and at the limit pins the time to it and asks the native
            // side to stop. recordFinishFunc is called from RecordFinish, not here.
            if (currRecordTime < totalRecordTime)
            {
                currRecordTime += Time.deltaTime;
                if (updateRecordFunc != null) updateRecordFunc(currRecordTime);
            }
            else
            {
                currRecordTime = totalRecordTime;
                StopRecord();
            }
        }
    }

    void ResetRecord()
    {
        currRecordTime = 0;
        isRecording = false;
    }

    /// <summary>
    /// 开始录音
    /// </summary>
    /// <param name="finishFunc"></param>
    public void StartRecord(Action startFunc, Action<float> updateFunc, Action<string, string, float> finishFunc)
    {

        // Older app versions get a version prompt and no recording.
        if (!VersionTool.Instance.CheckVersion("3.0.5"))
        {
            VersionTool.Instance.VersionBoxOpen(false, LanguageManager.GetLanguage("784"), null);
            return;
        }


        // A second start while recording is ignored.
        if (isRecording)
        {
            return;
        }
        StopVoice();

        isRecording = true;
        currRecordTime = 0;
        updateRecordFunc = updateFunc;
        recordFinishFunc = finishFunc;
        // The limit is truncated to whole seconds for the native call, so 9.8 becomes 9, while the
        // local timer still runs to 9.8.
        NetworkUpdater.instance.StartRecording(audioUrl, (int)totalRecordTime);
        if (startFunc != null) startFunc();
    }

    /// <summary>
    /// 停止录音
    /// </summary>
    public void StopRecord()
    {
        if (!isRecording)
        {
            return;
        }
        isRecording = false;
        NetworkUpdater.instance.StopRecording();
    }


    public void RecordFinish(string path,int time)
    {
        Debuger.Log("RecordFinish:" + path + "|" + time);
        // The reported length is the local timer value; the time argument is only logged.
        recordTime = currRecordTime;
        isRecording = false;
        if (recordFinishFunc != null)
        {
            recordFinishFunc(path, audioName, recordTime);
        }
    }

    public void UploadRecord(int type,Action<bool, string> fininsh)
    {
        // Uploads only when not recording. The saved file is loaded by name and its bytes are sent
        // with the length in whole seconds. On success, the JSON's Data.UploadUrl goes to the
        // callback; on failure, the local name is passed instead. The counters reset immediately,
        // before the upload finishes.
        if (!isRecording)
        {
            string audioname = audioName;
            DXLoad.instance.DownLoadAudio(audioname, (tex, byts) =>
            {
                    DXUpload.Upload(byts, (int)recordTime, (bool succ, string str) =>
                    {
                        if (succ)
                        {
                            JsonData jdata = JsonMapper.ToObject(str);
                            string uploadurl = jdata["Data"]["UploadUrl"].ToString();
                            fininsh(true, uploadurl);
                        }
                        else
                        {
                            fininsh(false, audioname);
                        }
                    },type );
            },type);
            ResetRecord();
        }
    }

    #endregion

    #region 播放
    void PlayUpdate()
    {
        if (isPlaying)
        {
            // Playback ends by time alone: the countdown starts at the given length, and StopVoice
            // runs once it reaches zero or below.
            if (currPlayTime > 0)
            {
                currPlayTime -= Time.deltaTime;
                if (updatePlayFunc != null) updatePlayFunc(currPlayTime);
            }
            else
            {
                StopVoice();
            }
        }
    }

    void ResetPlay()
    {
        currPlayTime = 0;
        isPlaying = false;
    }

    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="audioUrl"></param>
    /// <param name="totalTime"></param>
    public void PlayVoice(string audioUrl,uint totalTime,Action startFunc, Action<float> updateFunc, Action finishFunc)
    {

        if (!VersionTool.Instance.CheckVersion("3.0.5"))
        {
            VersionTool.Instance.VersionBoxOpen(false, LanguageManager.GetLanguage("784"), null);
            return;
        }


        // A play request while already playing is ignored rather than replacing the current clip.
        if (isPlaying)
        {
            return;
        }
        updatePlayFunc = updateFunc;
        playFinishFunc = finishFunc;

        isPlaying = true;
        currPlayTime = totalTime;
        NetworkUpdater.instance.PlayVoice(audioUrl);
        if (startFunc != null) startFunc();
    }

    /// <summary>
    /// 停止
    /// </summary>
    public void StopVoice()
    {
        // Calling this while idle does nothing, so playFinishFunc fires only when something was
        // playing.
        if (!isPlaying)
        {
            return;
        }
        isPlaying = false;
        NetworkUpdater.instance.StopVoice();
        if (playFinishFunc != null) playFinishFunc();
    }
    #endregion
}
