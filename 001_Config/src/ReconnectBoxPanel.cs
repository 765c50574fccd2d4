/*
 * Runs a single reconnect box that is built from a prefab on demand. Show first switches a UDP
 * session to TCP, and builds the box only when the session is already on TCP; mouse and touch
 * input stay blocked while the box is up. Update runs a countdown state machine. After three
 * seconds in state 1, it disconnects, then asks to reconnect to the room with 15 more seconds,
 * unless the player's last time is 3 or less. When state 2 runs out, it reports the lost
 * connection and hides. Input is re-enabled in both Close and Hide.
 */
using UnityEngine;

public class ReconnectBoxPanel : BasePanel
{
    private const float TotalTime = 3f;
    private static ReconnectBoxPanel instance = null;
    private UILabel Title = null;
    private float curTime = 0;
    public int State = 0;

    private static void Init()
    {

        if (instance == null)
        {
            GameObject UIObj = ResManager.GetGameObj("ReconnectBoxPanel", null);

            UIObj.transform.parent = UICenter.instance.Root;
            UIObj.transform.localPosition = Vector3.zero;
            UIObj.transform.localScale = Vector3.one;

            instance = UIObj.AddComponent<ReconnectBoxPanel>();

            LanguageManager.FilterUILable(UIObj.transform);
            UICenter.ResetShader(UIObj);
            UICenter.AddRenderQueue(UIObj);
        }
    }

    public static bool isShowed
    {
        get
        {
            // Close destroys the box, and under Unity's object equality a destroyed instance
            // compares equal to null, so this turns false afterwards.
            return instance != null;
        }
    }

    public static void Show()
    {
        if (instance != null)
            return;

        if (NetworkUpdater.UseUdp)
        {
            NetworkUpdater.UseUdp = false;

            //发个直接失效的udp 让房间知道 转Tcp了
            NetworkUpdater.instance.ToMsgUdpConnect();

            PlayerManager.instance.ForceSendMove();

            return;
        }

        Init();
        instance.Open();

        UICenter.instance.SelfUICamera.useMouse = false;
        UICenter.instance.SelfUICamera.useTouch = false;
    }
    public static void Hide()
    {
        if (instance != null)
        {
            instance.Close();
			Debuger.Log ("ReconnectBoxPanel.Close()");
        }

        UICenter.instance.SelfUICamera.useMouse = true;
        UICenter.instance.SelfUICamera.useTouch = true;
    }
    public override void Awake()
    {
        base.Awake();

        UIReference r = this.GetComponent<UIReference>();

        if (r != null)
        {
            Title = r.Get<UILabel>(0);
        }

    }

    public override void Open()
    {
        curPopTempPanel = this;
        base.Open();
        State = 1;
        this.enabled = true;
        curTime = TotalTime;

        Title.text = LanguageManager.GetLanguage(1958);
    }

    public override void Close()
    {
        base.Close();
        GameObject.Destroy(gameObject);
        UICenter.instance.SelfUICamera.useMouse = true;
        UICenter.instance.SelfUICamera.useTouch = true;
    }

    public override void Update()
    {
        base.Update();


        if (curTime < 0)
        {
            if (State == 1)
            {
                Title.text = LanguageManager.GetLanguage(1967);
                //先断开旧连接 再尝试重连
                NetManager.instance.Disconnect(true);

                // A last time of 3 or less skips the reconnect: curTime 0 goes negative on the
                // next frame, and the state 2 branch gives up.
                if (PlayerManager.instance.GetLastTime() <= 3)
                {
                    State = 2;
                    curTime = 0;
                    return;
                }
                else
                {
                    State = 2;
                    curTime = 15f;
                    NetworkUpdater.instance.ReconnectRoom();

                }
            }
            else if (State == 2)
            {
                //重连失败 退出房间
                NetworkUpdater.OnLostConnect();
                Hide();
            }
        }

        // For example, starting from 3 the countdown goes negative after about 3 seconds of
        // frames, which triggers the branch above.
        curTime -= Time.deltaTime;

    }
}
