using chatspace;
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;
using Config;
using Config.ConfigObj;

/// <summary>
/// 游戏物理效果数据
/// </summary>
public class GameData : MonoBehaviour
{
    public const string UIPath = "UIPrefab/";
    public const string IconMaterialPath = "IconMaterial/";
    public const int MapSize = 300;

    public static GameData instance { get; private set; }
    public GameObject BackGO;

    public static Color Green = new Color(103.0f/255, 125.0f/255, 85.0f/255);
    public static Color White = new Color(248.0f/255, 255/255, 224.0f/255);
    public static Color32 Gray = new Color32(251,255,232,255);

    public static List<Color> ZhanDuiFrontColor = new List<Color>()
    {
        new Color(146 / 255f, 106 / 255f, 37 / 255f),
        new Color(29 / 255f, 120 / 255f, 40 / 255f),
        new Color(60 / 255f, 77 / 255f, 163 / 255f),
        new Color(181 / 255f, 4 / 255f, 0 / 255f),
        new Color(126 / 255f, 27 / 255f, 183 / 255f),
        new Color(61 / 255f,61/255f,61/255f) 
    };

    public static List<Color> ZhanDuiBackColor = new List<Color>()
    {
        new Color(1,245 / 255f, 79/255f),
        new Color(85 / 255f,1,113 / 255f),
        new Color(132 / 255f, 1, 248 / 255f),
        new Color(1, 169 / 255f, 181 / 255f),
        new Color(136 / 255f,170 / 255f, 1, 1),
        new Color(1,164 / 255f,67 / 255f) 
    };

    public const float Power = 10000f;
    public const float SizeAcc = 100;
    public const float StartScore = 10;
    public const float SpitScore = 14;
    public const float ProtectDevideScore = 200;

    public const int DefualtFPS = 60;

    public static string _HttpLoginSecretKey = string.Empty;

    public static string HttpLoginSecretKey
    {
        get
        {
            if (_HttpLoginSecretKey == string.Empty)
            {

                short[] BitTable = new short[] { 0, 0, 0, 0, 0, 0, 0, 0 };
                var crypto = new BitCryto(BitTable);
                var lRes = ResManager.GetResouse<TextAsset>("key");
                if (lRes == null)
                {
                    lRes = Resources.Load<TextAsset>("key");
                }
                if (lRes != null)
                {
                    var dataBytes = lRes.bytes;
                    crypto.Reset();
                    for (int i = 0, cnt = dataBytes.Length; i < cnt; ++i)
                    {
                        dataBytes[i] = crypto.Decode(dataBytes[i]);
                    }
                    _HttpLoginSecretKey = UTF8Encoding.UTF8.GetString(dataBytes);
                }
                else {
                    _HttpLoginSecretKey = "<HTTP_LOGIN_SECRET_KEY>";
                }
                
            }
       
            return _HttpLoginSecretKey;
        }
      
    }

    public static byte[] HttpsLoginKey
    {
        get
        {
            var lRes = ResManager.GetResouse<TextAsset>("Loginkey");
            if (lRes == null)
            {
                lRes = Resources.Load<TextAsset>("Loginkey");
            }
            if (lRes != null)
            {
                var dataBytes = lRes.bytes;
                var md5 = new MD5CryptoServiceProvider();
                dataBytes = md5.ComputeHash(dataBytes);
                short[] BitTable = new short[] { 0, 0, 0, 0, 0, 0, 0, 0 };
                var crypto = new BitCryto(BitTable);
                crypto.Reset();
                for (int i = 0, cnt = dataBytes.Length; i < cnt; ++i)
                {
                    dataBytes[i] = crypto.Decode(dataBytes[i]);
                }
                return dataBytes;
            }
            return null;
        }
    }

    public static Font LocalFont;

    public static MeshRenderer Back;

    private bool ResOk = false;

    void Awake()
    {
        LanguageManager.currLanguage = Application.systemLanguage;
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = DefualtFPS;

        instance = this;
        LoadResFile();
    }

    void LoadResFile()
    {
        ResOk = false;
        try
        {
            ResManager.LoadRes(() => { ResOk = true; }, () =>
            {
                ConfigManager.Instance.Parse(() =>
                {
                    CheckInitScript();
                });
            });

        }
        catch
        {
            ConfigManager.Instance.Parse(() =>
            {
                InitScript();
            });
        }

        // 准备好绘制图片用的纹理
        DrawData.New();
    }

    void CheckInitScript()
    {
        if (ResOk)
        {
            InitScript();
        }
        else
        {
            Loom.QueueOnMainThread(CheckInitScript);
        }
    }
    void InitScript()
    {
        ResManager.UnloadAssetBundle();

        if (ConfigManager.Instance.GetGameConfig("Bugly") != null && ConfigManager.Instance.GetGameConfig("Bugly").Key == "1")
            if (Driver.Instance.gameObject.GetComponent<BuglyScripts>() == null)
            {
                gameObject.AddComponent<BuglyScripts>();
            }

        // 动态添加的脚本
        gameObject.AddComponent<MicPhoneCenterPlugins>();
        gameObject.AddComponent<CameraFollow>();
        gameObject.AddComponent<NetworkUpdater>();
        gameObject.AddComponent<GameLogTool>();
        gameObject.AddComponent<SoundManager>();
        gameObject.AddComponent<MicPhoneCenter>();
        gameObject.AddComponent<DXLoad>();
        GameObject.Find("UI Root").AddComponent<UICenter>();
        GameObject.Find("BallRoot").AddComponent<PlayerManager>();

        BackGO = GameObject.Find("Back");
        BackGO.transform.localPosition = new Vector3(SizeAcc, SizeAcc, 0);
        BackGO.transform.localScale = Vector3.one * 500;
        Back = BackGO.GetComponent<MeshRenderer>();
        Back.sharedMaterial.SetTextureScale("_MainTex", Vector2.one * 500);
        Back.sharedMaterial.mainTexture = ResManager.GetResouse<Texture2D>("Back01");

        LocalFont = Resources.Load<Font>("yuehei");
        gameObject.AddComponent<ShareTool>();

        Debuger.Log("LanguageManager.currLanguage: " + LanguageManager.currLanguage);

        LocalDataManager.Init();
        //加载历史聊天记录
        ChatUserData.Instance.LocalDataInit();
        
        IsGameSign();
        PayTool.LoadProductList();
    }

    void OnApplicationQuit()
    {
        ReportTool.SendGameStep(17);
    }

    /// <summary>
    /// 获取Way向量
    /// </summary>
    public static Vector3 WayToVec3(int way)
    {
        Vector3 v = Vector3.zero;

        v.x = Mathf.Cos(way * Mathf.Deg2Rad);
        v.y = -Mathf.Sin(way * Mathf.Deg2Rad);
        return v;
    }

    /// <summary>
    /// 获取Way值
    /// </summary>
    public static int Vec3ToWay(ref Vector3 dir)
    {
        dir.z = 0;
        if (dir.y > 0)
        {
            return 360 - (int)Vector3.Angle(Vector3.right, dir);
        }
        else
        {
            return (int)Vector3.Angle(Vector3.right, dir);
        }
    }

    /// <summary>
    /// 把整数坐标转换为场景坐标
    /// </summary>
    public static Vector3 ToVec3(int x, int y)
    {
        Vector3 v = Vector3.zero;
        v.x = x / SizeAcc;
        v.y = y / SizeAcc;
        return v;
    }
    /// <summary>
    /// 检测是否在范围内
    /// </summary>
    public static bool InRange(float value, float min, float max)
    {
        if (value > min && value < max)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获得分裂孢子合并所需时间
    /// </summary>
    public static float GetBlendTime(float randius)
    {
        return Time.time + randius * SpitScore;
    }


    /// <summary>
    /// 获得速度
    /// </summary>
    public static float getSpeed(float radius)
    {
        return Mathf.Min(5f, 9f / (radius + 1) + 0.7f);
    }

    /// <summary>
    /// 获得单帧力
    /// </summary>
    public static float getForce(float speed)
    {
        float force = Power;
        if (speed > 0)
        {
            force = Mathf.Clamp(Power / speed, 0, force);
        }
        return force;
    }

    /// <summary>
    /// 获得单帧力
    /// </summary>
    public static float getDrag(float radius)
    {
        return getForce(getSpeed(radius));
    }

    /// <summary>
    /// 获得和范围内球体之间的力
    /// </summary>
    public static float getInForce(float radius1, float radius2)
    {
        float drag1 = 0.0f;
        float drag2 = 0.0f;
        if (radius1 < radius2)
        {
            drag1 = getDrag(radius2);
            drag2 = getDrag(radius1);
        }
        else
        {
            drag1 = getDrag(radius1);
            drag2 = getDrag(radius2);
        }
        return Mathf.Min(0.2f * drag2, (1.2f - 1f) * drag1 * drag2 / (drag2 + 1.2f * drag1));
    }

    /// <summary>
    /// 获得球体x以外球体之间的力
    /// </summary>
    public static float getOutForce(float length)
    {
        return length * Power * 0.5f;
    }

    /// <summary>
    /// 获得保护模式使用的速度
    /// </summary>
    public static float getDeviceSpeed(float radius)
    {
        return 4 * getSpeed(radius);
    }

    public static Color32 ComposeItemColor { get { return new Color32(129, 206, 120, 255); } }
    public static Color32 ComposeBtnColor { get { return new Color32(44, 186, 27, 255); } }

    public static bool IsWaiWangbobbeta { get { string channel = string.Empty; if (!string.IsNullOrEmpty(Umeng.Analytics.ChannelId)) { channel = Umeng.Analytics.ChannelId; }                if (channel == "bobbeta") { return true; } return false; } }

    public static bool IsSelectChannel(string selectChannel) { string channel = string.Empty; if (!string.IsNullOrEmpty(Umeng.Analytics.ChannelId)) { channel = Umeng.Analytics.ChannelId; } if (channel == selectChannel) { return true; } return false; }

   public void IsGameSign()
    {
        string appSign = string.Empty;
#if UNITY_ANDROID
        AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        if (jo != null)
        {            
            AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject>("currentActivity");
            if (activity != null)
            {
                appSign = activity.Call<string>("GetGameSign");
                Debuger.Log("gameSign:" + appSign);
                string trueSign = "<APP_SIGNATURE_HEX>";
                Debuger.Log("TrueSign:" + trueSign);
                if (!appSign.Equals(trueSign))
                {
                    Loom.QueueOnMainThread(() =>
                    {
                        string downUrl = "http://download.example/app";
                        MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(7986), () => { Application.OpenURL(downUrl); }, null, true, "下载");
                    },5);
                   
                }
            }
        }
#endif
    }
}
