/*
 * Sends the local player's microphone audio to a voice relay over UDP and plays incoming voice and
 * live-broadcast audio. Outgoing samples are compressed and sent to the relay endpoint held in IP;
 * incoming packets are decompressed on a worker thread and written into a playback clip on the
 * main thread. Most public entry points first check MicPhoneCenterPlugins.isUsePluginsAudio and,
 * when it is set, pass the call to the plugin instance. SetIP must run before RegisterMic, any
 * send or any mute request, and playback only starts once registration has set isRegisted.
 * Playback ducks game sound to 0.3 and restores it to 1 when the clip ends, while CheckSpeak
 * reports to an HTTP feedback endpoint when no voice data moved within five seconds.
 */
using UnityEngine;
using System.Collections;
using System.Net;
using System.Collections.Generic;

public class MicPhoneCenter : MonoBehaviour
{
    /// <summary>
    /// Device names captured in Awake; only the first entry is ever recorded from or stopped.
    /// </summary>
    private string[] Mics;
    /// <summary>
    /// Sample rate in Hz of the microphone clip and of the live playback clip; normal voice
    /// playback uses the curFreq passed to ReceiveMic instead.
    /// </summary>
    public static int Freq = 8000;
    /// <summary>
    /// Seconds of voice a normal playback clip can hold; StartPlayMic overwrites it.
    /// </summary>
    public static int RTime = 7;
    public AudioDecoder OldAudioDecoder = new AudioDecoder();
    public AudioDecoder NewAudioDecoder = new AudioDecoder();
    private AudioSource aud;
    private AudioSource liveAud;
    /// <summary>
    /// Gates the built-in path's register, deregister and mute messages; Awake recomputes it from
    /// the version check and the MIC config entry.
    /// </summary>
    public static bool isOpenMic = true;
    /// <summary>
    /// Assigned in Awake, so the most recently awakened component is the one other code reaches.
    /// </summary>
    public static MicPhoneCenter instance { get; private set; }

    public string TalkingPlayerName = string.Empty;
    /// <summary>
    /// Time.time until which someone counts as talking; while it lies in the future, Update sends
    /// no heartbeat.
    /// </summary>
    public float OverTime;
    public ulong TalkingPlayerID;
    public uint IsBaned;
    public List<ulong> NoSpeakList = new List<ulong>();
    public Dictionary<ulong,int> SpeakBanedDic = new Dictionary<ulong,int>();

    public IPEndPoint IP { get; private set; }

    /// <summary>
    /// Microphone position when buffering began; PreSendMic subtracts offsetIndex so each
    /// recording's packet positions start at zero.
    /// </summary>
    private int recordIndex;
    private int offsetIndex;
    public AudioClip RecordClip;
    private int recordLength;
    public float RecordVolume;
    private float recordTime;
    /// <summary>
    /// With -10, Time.time - heartTime first exceeds 30 once Time.time passes 20 s, and after that
    /// every 30 s.
    /// </summary>
    private float heartTime = -10f;
    /// <summary>
    /// Compressed byte counters for sent and received voice, logged in KB when a recording or a
    /// playback ends.
    /// </summary>
    private float complength;
    private float decomplength;
    /// <summary>
    /// Set once RegisterMic sends its message; while it is false, the local player's own echoed
    /// packets are dropped and delayed playback never starts.
    /// </summary>
    private bool isRegisted;
    /// <summary>
    /// True during the half-second wait in delayPlay or liveDelayPlay, so packets arriving then
    /// only write data and do not create another clip.
    /// </summary>
    private bool isdelay;
    private bool isliveDelay;
    /// <summary>
    /// When true, the next live packet stops liveAud so that a fresh live clip gets created.
    /// </summary>
    private bool isLivePlayingStart;
    /// <summary>
    /// While true, normal voice playback leaves game volume to the broadcast.
    /// </summary>
    private bool isLivePlayingState;

    /// <summary>
    /// 设置目标IP
    /// </summary>
    public void SetIP(string ipport)
    {
        // The plugin receives the address joined with the local ID; the built-in path needs an
        // "ip:port" literal and throws on a missing colon or a non-numeric part.
        if (MicPhoneCenterPlugins.isUsePluginsAudio)
        {
            MicPhoneCenterPlugins.instance.SetUDPIP(ipport + "|" + LocalDataManager.ID);
        }
        else
        {
            var sp = ipport.Split(':');
            IP = new IPEndPoint(IPAddress.Parse(sp[0]), int.Parse(sp[1]));
        }
    }
    void Awake()
    {
        instance = this;
        aud = gameObject.AddComponent<AudioSource>();
        liveAud = gameObject.AddComponent<AudioSource>();
        Mics = Microphone.devices;
        // The version check must pass, the MIC entry must exist and its Key must be "1"; the entry
        // is fetched once for the null test and once for Key.
        isOpenMic = (VersionTool.Instance.CheckVersion("2.5.0") && Config.ConfigManager.Instance.GetGameConfig("MIC") != null && Config.ConfigManager.Instance.GetGameConfig("MIC").Key == "1");
    }
    void Start()
    {
        // Buffering stays off after the microphone opens, so no samples count as voice until
        // StartRecordMic.
        isRecord = false;
        StartMic();
    }

    void MicrophoneStart()
    {
        if (Mics != null && Mics.Length > 0)
        {
            try
            {
                // Opens a looping one-second clip at Freq, so positions wrap: at 8000 Hz they run
                // from 0 to 7999 and then start over. A failure is only logged and leaves
                // RecordClip as it was.
                RecordClip = Microphone.Start(Mics[0], true, 1, Freq);
            }
            catch (System.Exception e)
            {
                Debuger.Log("Exception:" + e);
            }
        }
    }

    /// <summary>
    /// 初始化变量
    /// </summary>
    public void Init()
    {
        // Resets per-session state; because IP is cleared, SetIP must run again before any message
        // is sent.
        isdelay = false;
        OverTime = 0f;
        TalkingPlayerID = 0;
        TalkingPlayerName = string.Empty;
        recordIndex = 0;
        offsetIndex = 0;
        isRecord = false;
        isRecording = false;
        isLiving = false;
        leftTime = 0f;
        recordLength = 0;
        IP = null;
        // Restores full game volume in case a playback or a recording left it lowered.
        SoundManager.instance.setAllVol(1);

        // An active broadcast is ended on the server before the local flag drops.
        if (UINetData.Instance.IsLiving)
        {
            NetworkUpdater.instance.SendPlayerUnAnchor();
            UINetData.Instance.IsLiving = false;
        }
        if (NoSpeakList != null)
        {
            NoSpeakList.Clear();
        }
        if (SpeakBanedDic != null)
        {
            SpeakBanedDic.Clear();
        }
    }
    /// <summary>
    /// 是否实时语音直播中
    /// </summary>
    public bool isLiving { get; private set; }
    /// <summary>
    /// 是否录音
    /// </summary>
    public bool isRecording { get; private set; }
    /// <summary>
    /// 是否缓存音频数据
    /// </summary>
    public bool isRecord { get; private set; }
    /// <summary>
    /// 剩余时间
    /// </summary>
    public float leftTime { get; private set; }

    /// <summary>
    /// 正在讲话
    /// </summary>
    public bool isTalking
    {
        get
        {
            // Example: with OverTime 12.5 and Time.time 12.0 this returns true; after Init sets
            // OverTime to 0 it stays false.
            return Time.time < OverTime;
        }
    }

    /// <summary>
    /// 开始实时语音
    /// </summary>
    public void StartLive()
    {
        if (MicPhoneCenterPlugins.isUsePluginsAudio)
        {
            if (MicPhoneCenterPlugins.instance.isLiving)
                return;
            MicPhoneCenterPlugins.instance.StartLive();
        }
        else
        {
            // Returns early if already live; time 0 skips the timed-recording setup in
            // StartRecordMic and only starts buffering.
            if (isLiving)
                return;
            isLiving = true;
            StartRecordMic(0);
        }
    }
    /// <summary>
    /// 关闭实时语音
    /// </summary>
    public void StopLive()
    {
        if (MicPhoneCenterPlugins.isUsePluginsAudio)
        {
            if (!MicPhoneCenterPlugins.instance.isLiving)
                return;
            MicPhoneCenterPlugins.instance.StopLive();
        }
        else
        {
            if (!isLiving)
                return;
            isLiving = false;
            EndRecordMic();
        }
    }
    /// <summary>
    /// 开始录音
    /// </summary>
    public void StartRecordMic(uint time)
    {
        if (MicPhoneCenterPlugins.isUsePluginsAudio)
        {
            MicPhoneCenterPlugins.instance.StartRecordMic(time);
        }
        else
        {
            // Devices matched by IsMicBug get a message and no recording.
            if (IsMicBug())
            {
                PopMessageUIItem.Show("你的设备版本不支持实时语音", PopMessageUIItem.PopType.Success, false);
                return;
            }
            // Only a timed recording (time above 0) that is not already running sets the countdown
            // and counters; it also ends any live session.
            if (!isRecording && time > 0)
            {
                isRecording = true;
                leftTime = time;
                recordTime = 0;
                complength = 0;
                decomplength = 0;
                TalkingPlayerName = LocalDataManager.PlayerName;
                StopLive();
            }
            // While buffering, both playback sources stop and game sound is set to 0.
            if (!isRecord && Mics != null && Mics.Length > 0)
            {
                aud.Stop();
                liveAud.Stop();
                SoundManager.instance.setAllVol(0f);
                // The flag and the start position are set in a queued main-thread action, so
                // recordIndex and offsetIndex both mark where this recording begins in the looping
                // clip.
                Loom.QueueOnMainThread(() =>
                {
                    isRecord = true;

                    if (!Microphone.IsRecording(Mics[0]))
                    {
                        MicrophoneStart();
                    }

                    recordIndex = offsetIndex = Microphone.GetPosition(Mics[0]);
                });
            }
        }

    }
    /// <summary>
    /// 关闭录音
    /// </summary>
    public void EndRecordMic()
    {
        // Only stops buffering and restores volume; the microphone device keeps running, so the
        // next StartRecordMic reads a fresh position.
        SoundManager.instance.setAllVol(1f);
        Debuger.Log("已发送：" + (complength / 1024f) + "KB");
        complength = 0;
        isRecord = false;
        TalkingPlayerName = string.Empty;
    }

    public void StartPlayMic(uint totaltime, uint lefttime)
    {
        // Only totaltime is used; it sets the length of every later voice clip that ReceiveMic
        // creates.
        RTime = (int)totaltime;
    }

    public void Update()
    {
        // Heartbeat: registration is sent again every 30 s while the local player has balls, talk
        // is on and no one is talking.
        if (PlayerManager.instance.SelfPlayerBalls != null && PlayerManager.instance.SelfPlayerBalls.Count > 0 && Time.time - heartTime > 30f && LocalDataManager.IsTalkON && !isTalking)
        {
            heartTime = Time.time;
            RegisterMic();
        }
        SendRecorded();
    }

    // While buffering, the samples the looping microphone clip took since the last frame go out; a timed
    // recording ends when its time is up.
    private void SendRecorded()
    {
        if (isRecord && RecordClip != null)
        {
            int length = (Microphone.GetPosition(Mics[0]) - recordIndex % RecordClip.samples + RecordClip.samples) % RecordClip.samples;
            if (length > 0)
            {
                float[] samples = new float[length];
                RecordClip.GetData(samples, recordIndex % RecordClip.samples);
                RecordVolume = GetVolume(samples);
                PreSendMic(recordIndex, length, samples);
                recordIndex += length;
            }
        }
        if (isRecording && (leftTime -= Time.deltaTime) <= 0)
        {
            isRecording = false;
            EndRecordMic();
        }
    }

    public float GetVolume(float[] samples)
    {
        float vol = 0;

        // Peak absolute value over at most the first 30 samples; for {0.1, -0.4, 0.2} it returns
        // 0.4, and for an empty array it returns 0.
        for (int i = 0; i < 30 && i < samples.Length; i++)
        {
            if ((vol) < Mathf.Abs(samples[i]))
            {
                vol = Mathf.Abs(samples[i]);
            }
        }
        return vol;
    }

    public byte[] Sample2Byte(float[] samples)
    {
        return OldAudioDecoder.CompressAudioData(samples);
    }

    public float[] Byte2Sample(byte[] inData, bool isNew = true)
    {
        // The new decoder serves 16000 Hz packets and the old one serves any other rate, which
        // matches the way ReceiveMic chooses by curFreq.
        if (isNew)
            return NewAudioDecoder.DecompressAudioData(inData);
        else
            return OldAudioDecoder.DecompressAudioData(inData);
    }

    public void RegisterMic()
    {
        if (MicPhoneCenterPlugins.isUsePluginsAudio)
            MicPhoneCenterPlugins.instance.RegisterMic();
        else
        {
            Debuger.Log("注册1");

            if (!isOpenMic)
                return;
            // Message type 1 carries the sender ID, the room ID and the team ID, or 0 when there
            // is no team. The self player ID is appended only when isRealSelf is false, so the
            // packet length varies.
            P2PWriteStream stream = new P2PWriteStream();
            stream.WriteProtocal(1);
            stream.WriteULong(LocalDataManager.ID);
            stream.WriteUInt(PlayerManager.instance.RoomID);
            if (PlayerManager.instance.TeamID > 0)
            {
                stream.WriteUInt(PlayerManager.instance.TeamID);
            }
            else
            {
                stream.WriteUInt(0);
            }
            if (!PlayerManager.instance.isRealSelf)
                stream.WriteULong(PlayerManager.instance.SelfPlayerID);

            Singleton<P2PMessageManager>.Instance.SendMessage(stream, IP);
            // Set as soon as the message is sent, without waiting for the acknowledgement in
            // OnRegisterMic.
            isRegisted = true;
            isdelay = false;
            Debuger.Log("注册2");
        }
    }

    public void DegisterMic()
    {
        if (MicPhoneCenterPlugins.isUsePluginsAudio)
        {
            // The plugin path queues the deregistration registerCount times: 2 unless the
            // DegisterMicCount config overrides it, and int.Parse throws on a non-numeric value.
            var registerCount = 2;
            if (Config.ConfigManager.Instance.GetGameConfig("DegisterMicCount") != null)
            {
                registerCount = int.Parse(Config.ConfigManager.Instance.GetGameConfig("DegisterMicCount").Key);
            }
            for (var m = 0; m < registerCount; m++)
            {
                Loom.QueueOnMainThread(() =>
                {
                    MicPhoneCenterPlugins.instance.DegisterMic();
                }, 1.0f * (m + 1));
            }
        }
        else
        {
            if (!isOpenMic)
                return;

            Debuger.Log("反注册");
            // Message type 3 carries the sender and room ID; afterwards both players stop and
            // recording ends.
            P2PWriteStream stream = new P2PWriteStream();
            stream.WriteProtocal(3);
            stream.WriteULong(LocalDataManager.ID);
            stream.WriteUInt(PlayerManager.instance.RoomID);

            Singleton<P2PMessageManager>.Instance.SendMessage(stream, IP);
            isRegisted = false;
            isdelay = false;

            if (aud.isPlaying)
            {
                aud.Stop();
            }

            if (liveAud.isPlaying)
            {
                liveAud.Stop();
            }
            EndRecordMic();
        }
    }




    /// <summary>
    /// 屏蔽玩家语音
    /// </summary>
    public void ShieldSpeakMic(ulong userID)
    {
        if (MicPhoneCenterPlugins.isUsePluginsAudio)
            MicPhoneCenterPlugins.instance.ShieldSpeakMic(userID);
        else
        {
            if (!isOpenMic)
                return;

            // Type 8 carries the local ID and the muted player's ID; BackShieldSpeakMic sends the
            // same layout as type 9 to undo the mute.
            P2PWriteStream stream = new P2PWriteStream();
            stream.WriteProtocal(8);
            stream.WriteULong(LocalDataManager.ID);
            stream.WriteULong(userID);
            Singleton<P2PMessageManager>.Instance.SendMessage(stream, IP);
        }
    }
    /// <summary>
    /// 解除屏蔽玩家语音
    /// </summary>
    public void BackShieldSpeakMic(ulong userID)
    {
        if (MicPhoneCenterPlugins.isUsePluginsAudio)
            MicPhoneCenterPlugins.instance.BackShieldSpeakMic(userID);
        else
        {
            if (!isOpenMic)
                return;

            P2PWriteStream stream = new P2PWriteStream();
            stream.WriteProtocal(9);
            stream.WriteULong(LocalDataManager.ID);
            stream.WriteULong(userID);
            Singleton<P2PMessageManager>.Instance.SendMessage(stream, IP);
        }
    }

    public void OnRegisterMic(P2PReadStream stream)
    {
        // Only logs when the acknowledged ID is the local one; it does not change isRegisted.
        var playerID = stream.ReadULong();
        if (playerID == LocalDataManager.ID)
        {
            Debuger.Log("注册成功");
        }
    }

    private void PreSendMic(int index, int length, float[] samples)
    {
        // The samples are copied and compressed on a worker thread, then the send is queued on the
        // main thread. offsetIndex is read at send time: index 3200 with offsetIndex 1200 sends
        // 2000 as both index and offset. Array.Copy throws if length exceeds the samples.
        Loom.RunAsync(() =>
        {
            var curindex = index;
            int l = length;
            float[] datas = new float[l];
            System.Array.Copy(samples, datas, l);
            var temp = Sample2Byte(datas);
            Loom.QueueOnMainThread(() =>
            {
                SendMic(curindex - offsetIndex, curindex - offsetIndex, temp);
            });
        });
    }
    public void SendMic(int index, int offset, byte[] datas)
    {
        Debuger.Log("SendMic");
        complength += datas.Length;
        var mic = new P2PMicInfo(LocalDataManager.ID, index, offset, datas);
        P2PWriteStream stream = new P2PWriteStream();
        // Type 7 marks live audio and type 2 a normal recording; receivers write each packet at
        // its Offset.
        if (isLiving)
            stream.WriteProtocal(7);
        else
            stream.WriteProtocal(2);
        stream.WriteData(mic);
        Singleton<P2PMessageManager>.Instance.SendMessage(stream, IP);
        // Records that real data left, which CheckSpeak uses to choose the report state.
        if (datas != null && datas.Length > 0)
            isSendSoundBuffer = true;
    }
    public void ReceiveMic(P2PMicInfo info, int curFreq = 16000)
    {
        isReciveSoundBuffer = true;
        // Sets the flag CheckSpeak reads, then drops the local player's own echoed packets until
        // registration.
        if (info.PlayerID == LocalDataManager.ID && !isRegisted)
        {
            Debuger.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@");
            return;
        }

        // The first packet while nothing plays allocates a clip of RTime seconds plus a quarter
        // second; at 16000 Hz and RTime 7 that is 112000 + 4000 = 116000 samples.
        if (!aud.isPlaying && !isdelay)
        {
            Debuger.Log("收到语音");
            decomplength = 0;
            aud.clip = AudioClip.Create("Mic", (curFreq * RTime) + (curFreq / 4), 1, curFreq, false, false);
            StartCoroutine(delayPlay(info.Offset));
        }
        decomplength += info.Datas.Length;
        // Decoding runs off the main thread and SetData runs back on it, because Unity audio
        // objects are used from the main thread. A packet whose data overruns the clip makes
        // SetData throw, and that is only logged.
        Loom.RunAsync(() =>
        {
            var temp = Byte2Sample(info.Datas, (curFreq == 16000));
            Loom.QueueOnMainThread(() =>
            {
                try
                {
                    if (temp != null)
                        aud.clip.SetData(temp, info.Offset);
                }
                catch (System.Exception ex)
                {
                    Debuger.Log(ex.Message);
                }
            });
        });
    }

    IEnumerator delayPlay(int offset)
    {
        isdelay = true;
        // Half a second of packets is buffered before playing, and playback then jumps to the
        // first packet's offset.
        yield return new WaitForSeconds(0.5f);
        if (isRegisted)
        {
            aud.Play();
            aud.timeSamples = offset;
            isdelay = false;

            // Game volume drops to 0.3 unless a broadcast is live or playing, and a playing live
            // stream is lowered as well.
            if (!isLiving && !isLivePlayingState)
                SoundManager.instance.setAllVol(0.3f);

            if (liveAud != null && liveAud.isPlaying)
            {
                liveAud.volume = 0.3f;
            }

            // Polls once per frame until the clip ends, then restores volumes, clears the speaker
            // and sets isLivePlayingStart so that the next live packet restarts the live clip.
            while (true)
            {
                yield return new WaitForEndOfFrame();
                if (!aud.isPlaying)
                {
                    if (!isLiving && !isLivePlayingState)
                        SoundManager.instance.setAllVol(1f);

                    if (liveAud != null && liveAud.isPlaying)
                    {
                        liveAud.volume = 1f;
                    }
                    TalkingPlayerID = 0;
                    isdelay = false;
                    isLivePlayingStart = true;
                    Debuger.Log("已接收：" + (decomplength / 1024f) + "KB");
                    yield break;
                }
            }
        }
        // Reached when registration is still missing after the wait; nothing plays, and a later
        // packet can try again.
        isdelay = false;
    }

    public void ReceiveLiveMic(P2PMicInfo info, int curFreq = 16000)
    {
        if (info.PlayerID == LocalDataManager.ID && !isRegisted)
        {
            Debuger.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@");
            return;
        }
        // A pending restart stops the current live playback so that the block below builds a new
        // clip.
        if (isLivePlayingStart)
        {
            liveAud.Stop();
        }

        if (!liveAud.isPlaying && !isliveDelay)
        {
            Debuger.Log("收到语音");
            decomplength = 0;
            // A clip is created only while the match has time left. It holds Freq * 900 samples,
            // which at 8000 Hz is 7200000 samples or 900 seconds, and ResManager.Unload runs
            // first.
            var lifeTime = (int)PlayerManager.instance.GetLastTime();
            if (lifeTime > 0)
            {
                ResManager.Unload();
                liveAud.clip = AudioClip.Create("Live", Freq * 900, 1, Freq, false, false);
                StartCoroutine(liveDelayPlay(info.Offset));
            }
            // Cleared even when no clip was made, so the stop above happens only once per restart.
            isLivePlayingStart = false;
        }
        decomplength += info.Datas.Length;
        Loom.RunAsync(() =>
        {
            var temp = Byte2Sample(info.Datas, (curFreq == 16000));
            Loom.QueueOnMainThread(() =>
            {
                try
                {
                    if (temp != null)
                        liveAud.clip.SetData(temp, info.Offset);
                }
                catch (System.Exception ex)
                {
                    Debuger.Log(ex.Message);
                }
            });
        });
    }
    IEnumerator liveDelayPlay(int offset)
    {
        isliveDelay = true;
        yield return new WaitForSeconds(0.5f);
        if (isRegisted)
        {
            liveAud.Play();
            liveAud.timeSamples = offset;
            isliveDelay = false;
            // Unlike normal voice playback, this always lowers game sound to 0.3 and restores it
            // to 1 when the stream stops.
            SoundManager.instance.setAllVol(0.3f);

            while (true)
            {
                yield return new WaitForEndOfFrame();
                if (!liveAud.isPlaying)
                {
                    SoundManager.instance.setAllVol(1f);
                    TalkingPlayerID = 0;
                    isliveDelay = false;
                    Debuger.Log("已接收：" + (decomplength / 1024f) + "KB");
                    yield break;
                }
            }
        }
        isliveDelay = false;
    }

    public void StartLiveAudClip()
    {
        // Marks a broadcast as playing: the next live packet restarts the clip, and normal voice
        // playback stops changing game volume.
        isLivePlayingStart = true;
        isLivePlayingState = true;
    }
    public void StopLiveAudClip()
    {
        // Clears both broadcast flags and restores full game volume.
        isLivePlayingStart = false;
        isLivePlayingState = false;
        SoundManager.instance.setAllVol(1f);
    }
    public void CloseMic()
    {
        // The plugin path does nothing here; the built-in path stops the first device unless
        // IsMicBug matches.
        if (MicPhoneCenterPlugins.isUsePluginsAudio)
        {

        }
        else if (!IsMicBug())
        {
            if (Mics != null && Mics.Length > 0)
            {
                Microphone.End(Mics[0]);
            }
        }
    }

    public void StartMic()
    {
        if (MicPhoneCenterPlugins.isUsePluginsAudio)
        {

        }
        else if (!IsMicBug())
        {
            MicrophoneStart();
        }
    }
    private bool IsMicBug()
    {
        // True only when the OS string contains "4.1.2", either screen side is under 1000 pixels
        // and the model string lacks "samsung"; for example, a 720x1280 screen qualifies because
        // its width is under 1000.
        if (SystemInfo.operatingSystem.IndexOf("4.1.2") != -1)
        {
            if (Screen.width < 1000 || Screen.height < 1000)
            {
                if (SystemInfo.deviceModel.IndexOf("samsung") == -1)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private bool isNetStartSendSpeak;
    private bool isNetStartReciveSpeak;
    private bool isNetRegisterSpeak;
    private bool isReciveSoundBuffer;
    private bool isSendSoundBuffer;
    private float waitTime = 5f;
    /// <summary>
    /// Each call counts down using Time.deltaTime, so this acts as a timer only when called every
    /// frame. Both checks share waitTime; when it reaches 0, the send check reports 0 if nothing
    /// was sent or 2 if data went out, and the receive check reports 3 only if nothing arrived.
    /// </summary>
    public void CheckSpeak()
    {
        if (MicPhoneCenterPlugins.isUsePluginsAudio)
            return;
        if (isNetStartSendSpeak)
        {
            if (waitTime <= 0)
            {
                isNetStartSendSpeak = false;
                if (!isSendSoundBuffer)
                {
                    SendSpeakCheck(0);
                }
                else
                {
                    SendSpeakCheck(2);
                }
            }
            waitTime -= Time.deltaTime;
        }
        if (isNetStartReciveSpeak)
        {
            if (waitTime <= 0)
            {
                isNetStartReciveSpeak = false;
                if (!isReciveSoundBuffer)
                {
                    SendSpeakCheck(3);
                }
            }
            if (!isNetStartSendSpeak)
                waitTime -= Time.deltaTime;
        }
    }

    private bool isRegisterUdp;
    private void SendSpeakCheck(int state)
    {
        // Nothing is reported without a relay endpoint, because its address is one of the report
        // fields.
        if (IP == null)
            return;
        // HttpBugRequest joins these arguments with commas in this order, so the order is the
        // report's field order; escaping keeps commas inside a value from creating extra fields.
        StartCoroutine(HttpBugRequest(LocalDataManager.ID,//玩家ID
                      PlayerManager.instance.RoomID,//房间号
                      NetworkUpdater.instance.ServerIP,//服务器IP，端口
                      NetworkUpdater.instance.ServerPort,//端口号
                      System.Uri.EscapeDataString(SystemInfo.deviceModel).Trim(','), //设备c型号
                      Application.platform,//平台
                      System.Uri.EscapeDataString(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ? "WiFi" : "2G/3G/4G"),//网络类型
                      PlayerManager.instance.curRoomType.ToString(),//房间类型
                      System.Uri.EscapeDataString(QQMath.GetCountTime(PlayerManager.instance.GetLastTime())),//玩游戏时间
                      state,//反馈状态
                      IP.Address.ToString(),
                      "OldSpeak",
                      instance.TalkingPlayerID,//报错的玩家ID
                      System.Uri.EscapeDataString(LocalDataManager.PlayerAccount)//玩家账号
                  ));
    }

    public void StartReciveNetSpeak()
    {
        // Arms the receive check for five seconds and clears the flag that ReceiveMic sets on any
        // packet.
        isNetStartReciveSpeak = true;
        waitTime = 5f;
        isReciveSoundBuffer = false;
    }

    public void StartSendNetSpeak()
    {
        // Arms the send check for five seconds and clears the flag that SendMic sets when real
        // data goes out.
        isNetStartSendSpeak = true;
        waitTime = 5f;
        isSendSoundBuffer = false;
    }


    /// <summary>
    /// 卡顿UDP通讯HTTP反馈
    /// </summary>
    private IEnumerator HttpBugRequest(params object[] args)
    {
        string url = "http://report.voicegame.example/report" + "?type=2&params=";

        // Each argument but the last is followed by a comma, so the arguments (5, 7, 2) give
        // params=5,7,2.
        var i = 0;
        var length = args.Length - 1;
        for (; i < length; i++)
        {
            url += args[i].ToString() + ",";
        }
        url += args[i].ToString();

        // The request runs inside the coroutine; the response body and any error are only logged.
        WWW www = new WWW(url);
        Debuger.Log("[卡顿反馈]" + www.url);
        yield return www;
        if (www.text != null)
        {
            Debuger.Log("[卡顿反馈]" + www.text);
        }

        if (www.error != null)
        {
            Debuger.Log("[卡顿反馈]" + www.error);
        }
        www.Dispose();
    }
}
