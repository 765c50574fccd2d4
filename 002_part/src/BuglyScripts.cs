using UnityEngine;
using com.tencent.bugly.unity3d;

public class BuglyScripts : MonoBehaviour {
    // Use this for initialization
    void Start()
    {
        Bugly.EnableLog(true);
        Bugly.RegisterHandler(LogSeverity.LogError); //记录error及以上的
        Bugly.SetAppVersion(Driver.VERSION);
        Bugly.SetChannel("bugly_test");
        Bugly.SetReportDelayTime("0");//设置异常发送延迟时间（0表示立即发送）
        Bugly.InitSDK("YOUR_BUGLY_APP_ID");//初始化统计功能，使用sdkManager或者appid,必须构造的时候调用，否则得到的前后台状态是错的。
        Bugly.EnableExceptionHandler(); //使能捕获异常

    }

    // Update is called once per frame
    void Update()
    {

    }
}
