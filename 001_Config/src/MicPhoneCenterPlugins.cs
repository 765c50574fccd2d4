using UnityEngine;

// The bridge to the native voice plug-in of the phones. No plug-in exists here, so
// isUsePluginsAudio is false and MicPhoneCenter sends voice itself; the bridge keeps the state
// its callers read.
public class MicPhoneCenterPlugins : MonoBehaviour
{
    public static MicPhoneCenterPlugins instance;
    public static bool isUsePluginsAudio = false;
    public static bool isUseNoMicNew = false;

    public bool isRecording;
    public bool isLiving;
    public float leftTime;
    public float RecordVolume;
    private string udpAddress = string.Empty;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (isRecording)
        {
            leftTime -= Time.deltaTime;
            if (leftTime <= 0f)
            {
                leftTime = 0f;
                isRecording = false;
            }
        }
    }

    public void InitUDPAudio() { Debuger.Log("Voice plug-in: none"); }
    // "ip:port|playerId" of the voice relay.
    public void SetUDPIP(string address) { udpAddress = address; }
    public void RegisterMic() { Debuger.Log("Voice plug-in register " + udpAddress); }
    public void DegisterMic() { isRecording = false; isLiving = false; }
    public void RefreshIOSMicModel() { Debuger.Log("Voice plug-in iOS mic mode " + LocalDataManager.IOSMicModel); }
    public void StartRecordMic(uint time) { isRecording = true; leftTime = time; }
    public void StartSendNetSpeak() { }
    public void StartReciveNetSpeak(uint totalTime) { }
    public void StartLive() { isLiving = true; }
    public void StopLive() { isLiving = false; }
    public void ShieldSpeakMic(ulong userID) { Debuger.Log("Voice plug-in mute " + userID); }
    public void BackShieldSpeakMic(ulong userID) { Debuger.Log("Voice plug-in unmute " + userID); }
}
