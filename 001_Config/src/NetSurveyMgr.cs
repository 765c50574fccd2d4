using UnityEngine;

// Watches the device's network reachability each frame and logs each change.
public class NetSurveyMgr : Singleton<NetSurveyMgr>
{
    private bool started;
    private NetworkReachability last;

    public void Update()
    {
        NetworkReachability now = Application.internetReachability;
        if (!started || now != last)
        {
            Debuger.Log("NetSurvey: " + now);
            started = true;
            last = now;
        }
    }
}
