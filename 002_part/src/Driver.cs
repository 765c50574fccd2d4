/*
 * Boot object for the client: Awake publishes itself as Driver.Instance, survives scene loads and
 * attaches LoadingUIManager to the loading panel. Startup then runs as a callback chain.
 * LoadingUIManager.AllFinsh calls AllFinshComplete, which runs the common-group check, and that
 * check's AllFinsh calls InitDLL to load the game assembly from the resource cache. Update pumps
 * ResmgrNative every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Driver : MonoBehaviour
{
    //线上需要下面
    public static string AC_DLL = "common/data/Assembly-CSharp.dll";
    public static string SERVER_URL = "http://www.game.example";
    public static string VERSION_URL = SERVER_URL + "/ver.html";
    private static string RES_URL1 = "http://cdn1.game.example/";
    private static string RES_URL2 = "http://res.game.example/";

    //线上需要下面备选
    private static string RES_URL3 = "http://www.game.example/";
    private static string RES_URL4 = "http://203.0.113.213/";
    private static string RES_URL5 = "http://203.0.113.103/";
    private static string RES_URL6 = "http://203.0.113.240/";

    /// <summary>
    /// LoadingUIManager picks a host by attempt index modulo the count, so with six entries the
    /// seventh attempt (index 6) goes back to the first.
    /// </summary>
    public static List<string> RES_URL_List = new List<string>() { RES_URL1, RES_URL2, RES_URL3, RES_URL4, RES_URL5, RES_URL6 };
    public static string VERSION = "4.0.0";//body version

    public static string SoureceVersion
    {
        get { return "20"; }
    }
    public static string UMENG_IOS_KEY = "YOUR_UMENG_IOS_APP_KEY";
    public static string UMENG_ANDROID_KEY = "YOUR_UMENG_ANDROID_APP_KEY";
    public static Driver Instance;
    public GameObject loading;
    public bool isUpdataVersion = false;
    public GameObject UIRoot;
    public string traceStr = string.Empty;

    void Awake()
    {
        Instance = this;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        DontDestroyOnLoad(transform.gameObject);

        Application.targetFrameRate = 60;

        UIRoot = GameObject.Find("UI Root");

        loading = GameObject.Find("UI Root").transform.Find("Camera/loading").gameObject;
        loading.SetActive(true);
        // Set before AddComponent so the callback is in place before the loading manager's Awake
        // and Start run.
        LoadingUIManager.AllFinsh = AllFinshComplete;

        loading.AddComponent<LoadingUIManager>();

        LoadingWord.InitList();
    }

    // Use this for initialization
    void Start()
    {
        Umeng.Analytics.StartWithAppKeyAndChannelId(UMENG_ANDROID_KEY, "TestChannel");
        Umeng.GA.StartLevel("your level name");        
    }

    void AllFinshComplete()
    {
        BaseCheckDownLoad.AllFinsh = InitDLL;
        BaseCheckDownLoad.CheckDownLoadRes();
    }

    void InitDLL()
    {
        // Only shows a message; loading the assembly still proceeds.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            LoadingUIManager.instance.loadingState.text = "请确认网络连接正常再进行游戏";
        }
        ResmgrNative.Instance.LoadBytesFromCache(AC_DLL, "Assembly-CSharp.dll", (byte[] bytes, string txt) =>
        {
            // A GameData component is added only when the loaded assembly defines that type.
            var ass = System.Reflection.Assembly.Load(bytes);
            if (ass.GetType("GameData") != null)
            {
                this.gameObject.AddComponent(ass.GetType("GameData"));
            }
        });
    }
    // Update is called once per frame
    void Update()   
    {
        ResmgrNative.Instance.Update();
    }
}
