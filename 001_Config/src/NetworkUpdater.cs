/*
 * Connects the game client to its account, social, game, upload and pay servers. Base URLs come
 * from config and feed computed endpoint properties. A room request over HTTP returns a host, port
 * and key, and CheckConnectedNet uses them to open the game TCP socket before MsgLogin is sent.
 * NetManagerInit and NetManagerTeamInit map command ids to static handlers, which pass data on to
 * PlayerManager, UICenter and the panels. Update polls every connection and keeps the game and
 * team heartbeats going. Request methods park callbacks in fields, and the matching handlers run
 * them once and clear them.
 */
using UnityEngine;
using System.Collections;
using usercmd;
using UnityNetwork;
using System.IO;
using System.Collections.Generic;
using System;
using System.Text;
using Config;

/// <summary>
/// Singleton component whose static handlers reach back through `instance`. No handler may run
/// before Awake has assigned it. Most methods are one-line wrappers that pass alternating key/value
/// arguments to NetManager.instance.httpRequest or send a request object over a NetManager socket.
/// </summary>
public class NetworkUpdater : MonoBehaviour
{
    public const bool Open309 = true;
    /// <summary>
    /// PlayerPrefs key holding the device identifier, stored URL-escaped. HttpReqLogo writes it
    /// once, after the first login response that carries data. GetDeviceInfo prefers it over asking
    /// the device again.
    /// </summary>
    public const string DeviceInfoKey = "GetDeviceInfo";
    public static class RoomTypeEnum
    {
        public const RoomType rmt_Score = RoomType.Normal; // the score-ranked room
    }
    /// <summary>
    /// RequestLogin's response and OnRetStartGame overwrite ServerIP and ServerPort with the room
    /// host and port. ReconnectRoom and ToMsgUdpConnect reuse the last values, so these defaults
    /// only matter before any room address has arrived.
    /// </summary>
    public string ServerIP = "127.0.0.1";
    public int ServerPort = 8080;
    /// <summary>
    /// Room key from the latest room response, sent in MsgLogin so the room server accepts this
    /// client.
    /// </summary>
    public string LoginKey = string.Empty;
    public string PlayerName = string.Empty;
    public string Account = string.Empty;
    public string Password = string.Empty;
    /// <summary>
    /// Index of the next backup URL to try. RefreshSeverUrl resets it to 0 whenever it loads a
    /// non-empty backup string. SetBackupServerUrl advances it once per attempt, so each entry is
    /// tried at most once per loaded list.
    /// </summary>
    private static int backupServerIndex = 0; 

    /// <summary>
    /// Backup base URLs split on '|'. The list stays null until a config entry with a non-empty
    /// backup string is loaded, and SetBackupServerUrl does nothing while it is null.
    /// </summary>
    private static string[] backupServerList = null;

    
    /// <summary>
    /// The three bases start at the driver's default URL until RefreshSeverUrl runs. The endpoint
    /// properties below join paths onto them at read time, so a switch to a backup server affects
    /// every later request at once.
    /// </summary>
    public static string AccountServer = Driver.SERVER_URL;
    public static string SnsServer = Driver.SERVER_URL;
    public static string GameServer = Driver.SERVER_URL;
    /// <summary>
    /// Base for the order, receipt and pay-result requests. RefreshSeverUrl replaces it with the
    /// config entry's pay value.
    /// </summary>
    public static string PayServer = "http://203.0.113.10";
    /// <summary>
    /// Upload and download bases start empty, so the upload properties below give only a path and
    /// query until RefreshSeverUrl has filled them.
    /// </summary>
    private static string mUploadURL = string.Empty;
    private static string mDownloadURL = string.Empty;
    private static string mTempUploadURL = string.Empty;
    private static string mTempDownloadURL = string.Empty;
    
    /// <summary>
    /// Copies all base URLs of the server config entry named `key` into the static fields, indexing
    /// ServerConfig.Get() once per field. The backup list and its index change only when the
    /// entry's backup string is non-empty. Otherwise the old list and its position stay in effect.
    /// </summary>
    public static void RefreshSeverUrl(string key)
    {
        AccountServer = Config.ConfigObj.ServerConfig.Get()[key].account;
        SnsServer = Config.ConfigObj.ServerConfig.Get()[key].sns;
        GameServer = Config.ConfigObj.ServerConfig.Get()[key].game;
        // An empty backup string leaves any earlier list in place instead of clearing it.
        if (Config.ConfigObj.ServerConfig.Get()[key].backup!=string.Empty)
        {
            backupServerList = Config.ConfigObj.ServerConfig.Get()[key].backup.Split('|');
            backupServerIndex = 0;
        }
        
        mDownloadURL = Config.ConfigObj.ServerConfig.Get()[key].download;
        mUploadURL = Config.ConfigObj.ServerConfig.Get()[key].upload;
        mTempDownloadURL = Config.ConfigObj.ServerConfig.Get()[key].tempdownload;
        mTempUploadURL = Config.ConfigObj.ServerConfig.Get()[key].tempupload;

        PayServer = Config.ConfigObj.ServerConfig.Get()[key].pay;
    }


    /// <summary>
    /// Runs when a login request has had no response by the time the check queued in HttpReqLogo
    /// fires. It takes the next backup entry, advances the index, points all three bases at that
    /// entry unless they already all equal it, and shows tip 7. Example with backup "a|b": the
    /// first failure moves to a, the second to b, and a third does nothing because the index equals
    /// the list length.
    /// </summary>
    private static void SetBackupServerUrl()
    {
        if(backupServerList!=null&&backupServerList.Length>0&&backupServerList.Length>backupServerIndex)
        {
            string backupstr = backupServerList[backupServerIndex];
            backupServerIndex++;
            if (!AccountServer.Equals(backupstr)
                || !SnsServer.Equals(backupstr)
                || !GameServer.Equals(backupstr)
                )
            {
                AccountServer = backupstr;
                SnsServer = backupstr;
                GameServer = backupstr;
                ErrCodeTips(7);
            }
        }
    }
    /// <summary>
    /// Room login endpoint on the game server. It is rebuilt on each read, so it follows backup
    /// switches.
    /// </summary>
    public static string LoginRoomURL
    {
        get { return GameServer + "/login"; }
    }
    //账号服务器
    public static string HttpAMsgURL
    {
        get { return AccountServer + "/msg"; }
    }
    //通用功能服务器
    public static string HttpSMsgURL
    {
        get { return SnsServer + "/msg"; }
    }
    //游戏服务器
    public static string HttpGMsgURL
    {
        get { return GameServer + "/msg"; }
    }
    //战队服务器
    public static string HttpCorpsURL
    {
        get { return GameServer + "/corps"; }
    }
    //奖励服务器
    public static string HttpRewardURL
    {
        get { return GameServer + "/reward"; }
    }

    public static string HttpAdviceURL
    {
        get { return GameServer + "/pbeadvice"; }
    }
    /// <summary>
    /// Appends "/echo" to any base URL the caller passes, so one helper serves a delay probe for
    /// each server.
    /// </summary>
    public static string GetCheckDelayURL(string url)
    {
        return url + "/echo";
    }

    /// <summary>
    /// The upload endpoints differ only in path and `type` query value. All of them are built on
    /// mUploadURL, which stays empty until RefreshSeverUrl has run.
    /// </summary>
    public static string UploadTextureURL
    {
        get { return mUploadURL + "/upload?type=gallery"; }
    }
    public static string UploadBUGTextureURL
    {
        get { return mUploadURL + "/pbeupload?type=gallery"; }
    }
    public static string UploadCorpTextureURL
    {
        get { return mUploadURL + "/corpupload?type=gallery"; }
    }

    public static string UploadAudioURL
    {
        get { return mUploadURL + "/upload?type=audience"; }
    }
    public static string DownloadURL
    {
        get { return mDownloadURL; }
    }
    /// <summary>
    /// The temporary upload and download endpoints mirror the permanent ones but use the tempupload
    /// and tempdownload bases from config.
    /// </summary>
    public static string TempUploadTextureURL
    {
        get { return mTempUploadURL + "/upload?type=gallery"; }
    }
    public static string TempUploadAudioURL
    {
        get { return mTempUploadURL + "/upload?type=audience"; }
    }
    public static string TempDownloadURL
    {
        get { return mTempDownloadURL; }
    }
    /// <summary>
    /// Set once in Awake. A second NetworkUpdater would silently take over the singleton, and every
    /// static handler would then act on that one.
    /// </summary>
    public static NetworkUpdater instance { get; private set; }

    /// <summary>
    /// Mode of the last RequestLogin. The delayed Over closure reads it when it runs, so a later
    /// RequestLogin, or OnRetStartGame setting TEAM, changes what a still-pending closure sees.
    /// </summary>
    private int curModel = 0;
    /// <summary>
    /// Device identifier cached in Start. It is passed to the login and register hooks after a room
    /// connection starts.
    /// </summary>
    private string curDev = string.Empty;
    public DateTime ReqStartFreeGameTime = DateTime.Now;
    private float lastRequestTime = -100f;
    private int CheckCount = 3;
    /// <summary>
    /// Cleared to 0 by OnMsgLoginResult on every successful game login.
    /// </summary>
    private int curLoginKey = 0;
    private string curLoginUrl = string.Empty;

    /// <summary>
    /// Assigns the singleton and starts the lost-connection clock from now, so LostCheck does not
    /// fire on its first pass. It also initializes Loom, whose main-thread queue OnLostConnect,
    /// HttpReqLogo and PayGetResult use later.
    /// </summary>
    void Awake()
    {
        instance = this;
        cutTime = System.DateTime.Now;
        Loom.Initialize();
    }

    /// <summary>
    /// Loads the saved name and password. It registers every TCP, UDP and team handler before any
    /// connection can be opened, then initializes chat and caches the device identifier for later
    /// login hooks.
    /// </summary>
    void Start()
    {
        PlayerName = LocalDataManager.PlayerName;
        Password = LocalDataManager.PlayerPassword;
        NetManagerInit();
        NetManagerTeamInit();
        Singleton<chatspace.ChatModule>.Instance.Init();
        curDev = GetDeviceInfo();
    }

    /// <summary>
    /// Shows a waiting indicator around each HTTP request from now on, by installing NetManager's
    /// load start and over hooks.
    /// </summary>
    public void OnLoginGameOk()
    {
        NetManager.instance.OnHttpMsgLoadStart = () =>
        {
            UICenter.instance.ShowHideWaiting(true);
        };
        NetManager.instance.OnHttpMsgLoadOver = () =>
        {
            UICenter.instance.ShowHideWaiting(false);
        };
    }

    /// <summary>
    /// Connection coroutine shared by game rooms and the team server. It closes and resets the
    /// socket, waits a frame, and calls Connect. On success it polls isConnected each frame for
    /// about 6 seconds, summed from Time.deltaTime. When connected it waits one frame, runs
    /// LoginAC, hides the waiting UI, and waits 4 s for the server to confirm. Success and failure
    /// then meet at the retry check below.
    /// </summary>
    IEnumerator CheckConnectedNet(NetManager instance, string ip, int port, System.Action LoginAC, System.Action FailAC = null, bool showWaiting = true)
    {        
        Debuger.Log("CheckConnectedNet:" + Time.realtimeSinceStartup);
        // The old connection must be dropped and the socket reset before Connect. A connection
        // left over from an earlier room would otherwise stay open beside the new one.
        instance.Disconnect(true);
        instance.RestSocket();
        yield return new WaitForEndOfFrame();
        if (instance.Connect(ip, port))
        {
            if (showWaiting)
            {
                UICenter.instance.ShowHideWaiting(true);
            }
            // Budget in seconds, reduced by Time.deltaTime per frame. Long frames use it up in
            // fewer iterations.
            float time = 6;
            while (time > 0)
            {
                yield return new WaitForEndOfFrame();
                if (instance.isConnected)
                {
                    Debuger.Log("Connect Server OK");
                    yield return new WaitForEndOfFrame();
                    LoginAC();
                    if (showWaiting)
                    {
                        UICenter.instance.ShowHideWaiting(false);
                    }
                    UICenter.instance.ClearWaiting();
                    // Gives the server time to answer MsgLogin before isConnectedLoginOK is tested
                    // below. OnMsgLoginResult stops all coroutines when login succeeds, which ends
                    // this wait early.
                    yield return new WaitForSeconds(4);
                    break;
                }
                else
                {
                    time -= Time.deltaTime;
                }
            }
        }

        // Runs after success and failure alike. Only isConnectedLoginOK decides whether a retry
        // follows.
        yield return new WaitForSeconds(2);
        UICenter.instance.ShowHideWaiting(false);
        // Every failed attempt costs one ReConnectTimes. Example: starting at 3, a failure leaves
        // 2 and retries, the next leaves 1 and retries, and the third leaves 0 and stops. That
        // makes three attempts in total. With FailAC supplied the count still drops, but FailAC
        // runs instead of a self-restart.
        if (!instance.isConnectedLoginOK)
        {
            instance.ReConnectTimes--;
            if (instance.ReConnectTimes > 0)
            {
                // Stops every coroutine on this component, including a pending team connection, so
                // only the new attempt runs.
                StopAllCoroutines();
                if (FailAC == null)
                {
                    StartCoroutine(CheckConnectedNet(instance, ip, port, LoginAC, null, showWaiting));
                }
                else
                {
                    FailAC();
                }
            }
        }

    }

    //登录游戏OK
    public void Login(string playername)
    {
        Debuger.Log("-------------------LoginRoom");
        RequestLogin(playername, 0, 0, 0);
    }

    //和好友一起组队
    public void LoginWithFriend(ulong oid)
    { 
        Debuger.Log("---------------LoginWithFriendRoom");
        RequestLogin(LocalDataManager.PlayerName, 1, oid, 0);
    }
    //观注了解走走
    public void LoginWatchFriend(ulong oid)
    {
        Debuger.Log("---------------------LoginWatchFriendRoom");
        RequestLogin(LocalDataManager.PlayerName, 2, oid, 0);
    }
    //开始闪电战
    public void LoginFlash(int tickets = 0)
    {
        RequestLogin(LocalDataManager.PlayerName, 5, 0, tickets);
    }

    //请求登录
    private void RequestLogin(string playername, int model, ulong oid, int tickets = 0)
    {
        if (LocalDataManager.PlayerAccount == string.Empty
            || UnityNetwork.HttpClient.HaveCookie == false)
        {
            var loginOK = new Action<usercmd.RetLoginMsg, usercmd.RetErrorMsg>((login, err) =>
            {
                PlayerHandle.Instance.OnRecordIDAndAccount(login, err);
                if (err == null)
                {
                    RequestLogin(playername, model, oid, 0);
                }
            });
            instance.HttpReqLogo(loginOK);
            return;
        }

        //游戏设置
        int ucoo = 0;
        if (Config.ConfigObj.GameConfig.Get("InGameSettingOpen") != null &&
            Config.ConfigObj.GameConfig.Get("InGameSettingOpen").Key == "1")
        {
            ucoo = LocalDataManager.NotLoginCoopRoom;
        }

        curModel = model;
        // Handles MSG_INTO_F_ROOM. A null result is dropped with no message. Otherwise the Err
        // code picks one of four paths: connect, rejoin through the team server, join a player's
        // created room, or show an error.
        var retok = new Action<RetIntoFRoom, RetErrorMsg>((ret, err) =>
        {
            if (ret == null)
            {
                return;
            }
            switch (ret.Err)
            {
                case NetCmd.MSG_ERROR_ERROR_NONE:
                    	// The response time is captured here. Over may run later, after the player
                    	// closes a message box, and it gives up silently once more than 30 seconds
                    	// have passed since the response.
                    	System.DateTime OverTime=System.DateTime.Now;
	                    System.Action Over=()=>{
                            if((System.DateTime.Now-OverTime).TotalSeconds>30)
                                return;
                            ServerIP = ret.Addr;
                            LoginKey = ret.Key;
                            Debuger.Log("LoginKey received");
                            // The address must be "host:port". For example, "host:9000" gives
                            // ServerIP "host" and port 9000. An address with no colon ends Over
                            // before any connection or friend-list request.
                            if (ServerIP.Contains(":"))
                            {
                                ServerPort = int.Parse(ServerIP.Split(':')[1]);
                                ServerIP = ServerIP.Split(':')[0];
                            }
                            else
                                return;

                            switch (curModel)
                            {
                                case ModeType.JoinFriendGame:
                                    PlayerManager.instance.JoinFriendGameOK();
                                    break;
                            }

                            // The friend list is refreshed only with a valid session and outside
                            // flash mode.
                            if (UnityNetwork.HttpClient.HaveCookie && curModel != ModeType.FLASH)
                            {
                                PlayerManager.instance.HttpGetFriendList();
                            }


                            Debuger.Log("RoomIP: " + ServerIP + ":" + ServerPort);
                            // The empty fail action stops CheckConnectedNet from restarting
                            // itself, so a failed room connection is attempted once per response.
                            StartCoroutine(CheckConnectedNet(NetManager.instance, ServerIP, ServerPort, () => { MsgLogin(playername, LoginKey, PlayerManager.IsNew); }, () => { }));

                            OnLoginSendMessage(curDev);
                            OnRegisterSendMessage(curDev);

                    	};
                        // Positive Tips are negated to find a config message. For example, Tips 12
                        // looks up id -12. If that entry exists, the connection waits until the
                        // player closes the box. If not, Over runs at once.
                        if(ret.Tips>0)
                        {
                            int msgid=-(int)ret.Tips;
                            if (Config.ConfigObj.ErrMsgConfig.Get(msgid) != null)
                            {
                                MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(Config.ConfigObj.ErrMsgConfig.Get(msgid).Pop), () => { Over(); });
                            }
                            else
                            {
                                Over();
                            }
                        }
                        else
                        {
                            Over();
                        }
                        ReportTool.SendGameStep(ReportTool.GameStep.JoinGame);//进入游戏
                    break;
                // The server reports the player already in a room. A positive RoomId is rejoined
                // through the team server rather than the HTTP path.
                case NetCmd.MSG_ERROR_ERROR_IN_SAME_ROOM:
                    if(ret.RoomId>0)
                        ReqJoinTeamGame(ret.RoomId);
                    break;
                // The room needs a password. Priv 2 asks the player for one before joining, and
                // any other Priv joins the player's created room with an empty password. A zero
                // UId does nothing.
                case NetCmd.MSG_ERROR_ERROR_NEED_JOIN_PASSWD:
                    if (ret.UId > 0)
                    {
                        if (ret.Priv == 2)
                        {
                            JoinPasswordRoom(ret.UId);
                        }
                        else
                        {
                            JoinCreateRoom(ret.UId);
                        }
                    }
                    break;
                default:
                    ErrCodeTips(ret.Err);
                    break;
            }
        });
        // Cancels any connection still in progress from an earlier request, so two room
        // connections never race on the same socket.
        StopAllCoroutines();
        NetManager.instance.httpRequest<RetIntoFRoom, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_INTO_F_ROOM, retok, "ver", Driver.VERSION, "model", model, "oid", oid, "ticket", tickets, "ucoo", ucoo);
    }
    /// <summary>
    /// Opens input box type 1 and joins the created room of `uid` with whatever the player enters.
    /// </summary>
    void JoinPasswordRoom(ulong uid)
    {
        InputBoxPopPanel.Show(1, (pass) =>
        {
            JoinCreateRoom(uid, pass);
        });
    }
    //断线重连
    public void ReconnectRoom()
    {

        NetManager.instance.ReConnectTimes = 2;
        StartCoroutine(CheckConnectedNet(NetManager.instance, ServerIP, ServerPort, () => { MsgLogin(PlayerName, LoginKey); }, null));
    }

    /// <summary>
    /// Blocking GET with a new, empty cookie container, so no session cookie of the game's HTTP
    /// client is sent. Null or empty `url` throws ArgumentNullException. The caller owns the
    /// returned response and must dispose it.
    /// </summary>
    public static System.Net.HttpWebResponse CreateGetHttpResponse(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            throw new ArgumentNullException("url");
        }
        var request = System.Net.WebRequest.Create(url) as System.Net.HttpWebRequest;
        request.CookieContainer = new System.Net.CookieContainer();

        return request.GetResponse() as System.Net.HttpWebResponse;
    }

    /// <summary>
    /// Central handler for server error codes. It first cancels pending connection coroutines and
    /// clears the waiting UI, even for code 0, which then returns. Known codes show their
    /// configured Pop text, except the lost-connection code. Unknown codes show text 241 with the
    /// number appended. The switch then adds per-code actions, so some codes show two popups. `msg`
    /// supplies Params or JsonParam where needed.
    /// </summary>
    public static void ErrCodeTips(uint err, usercmd.RetErrorMsg msg = null)
    {
        instance.StopAllCoroutines();
        UICenter.instance.ClearWaiting();
        if (err == 0)
            return;

        if (Config.ConfigObj.ErrMsgConfig.Get((int)err) != null)
        {
            Config.ConfigObj.ErrMsgConfig pl = Config.ConfigObj.ErrMsgConfig.Get((int)err);
            if (!string.IsNullOrEmpty(pl.Pop))
            {
                if (err != NetCmd.MSG_ERROR_ERR_LOST_CONNET)
                {
                    PopMessageUIItem.Show(LanguageManager.GetLanguage(pl.Pop), PopMessageUIItem.PopType.Success);
                }
                Debuger.Log(pl.Debug);
            }
        }
        else
        {
            Debuger.Log("未知错误(" + err + ")");
            PopMessageUIItem.Show(LanguageManager.GetLanguage("241") + "(" + err + ")", PopMessageUIItem.PopType.Success);
        }
        switch (err)
        {
            case NetCmd.MSG_ERROR_ERROR_NOT_SAME_PLATFORM:
                break;
            case NetCmd.MSG_ERROR_ERROR_NOT_SAME_VER:
                break;
            // Besides the message, the account editor opens in change-account mode, prefilled with
            // the account HttpReqLogo last sent, unless it is already the current popup. It is
            // forced open when no settings panel exists.
            case NetCmd.MSG_ERROR_ERROR_BAD_PASSWD:
                Debuger.Log("密码错误");
                if (msg!=null&&msg.Params>0)
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("1676", msg.Params), PopMessageUIItem.PopType.Success);
                else
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("271"), PopMessageUIItem.PopType.Success);
                if (UICenter.instance.CurUIPopPanel != UIPopPanelType.ChangeName)
                {
                    ChangeNamePopPanel.ForceOpen = GameSettingPopPanel.Instant == null ? true : false;
                    ChangeNamePopPanel.InputNameString = LogoAccount;
                    ChangeNamePopPanel.type = ChangeNamePopPanel.ChangeType.ChangeAccount;
                    UICenter.instance.OpenPopPanel(UIPopPanelType.ChangeName);
                }
                break;
            case NetCmd.MSG_ERROR_ERROR_DEVID_EXIST:
                break;
            // Logs in again with the stored account and without clearing the room. Any throttled
            // call within 1.7 s of a previous HttpReqLogo is ignored.
            case NetCmd.MSG_ERROR_ERROR_BAD_DEVID:
                instance.HttpReqLogo(PlayerHandle.Instance.OnRecordIDAndAccountLogo, null, null, 0, false);//从新获取ID
                break;
            case NetCmd.MSG_ERROR_ERROR_PALYER_SLEEP:
                break;
            case NetCmd.MSG_ERROR_ERROR_NO_PLAYER:
                Debuger.Log("账号不存在");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("253"), PopMessageUIItem.PopType.Success);
                break;
            // Setting ReConnectTimes to 0 means the next decrement in CheckConnectedNet gives -1,
            // which is not above 0, so no automatic retry follows a full room.
            case NetCmd.MSG_ERROR_ERROR_IN_ROOM_FULL:
                Debuger.Log("目标房间已满");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("268"), PopMessageUIItem.PopType.Success);
                if (UICenter.instance.CurUIPanel == UIPanelType.ReadyGame)
                {
                    PlayerManager.instance.LeaveRoom();
                }
                NetManager.instance.ReConnectTimes = 0;
                break;
            case NetCmd.MSG_ERROR_ERROR_SAME_IN_FLASH_ROOM:
                if (UICenter.instance.CurUIPanel == UIPanelType.FlashCreateDeath)
                {
                    PlayerManager.instance.LeaveRoom();
                }
                break;
            case NetCmd.MSG_ERROR_ERROR_LIMIT_WATCHER:
                Debuger.Log("关注人数满");
                PopMessageUIItem.Show(LanguageManager.GetLanguage("270"), PopMessageUIItem.PopType.Success);
                break;
            case NetCmd.MSG_ERROR_ERROR_OTHER_PLACE_LOGIN:
                Debuger.Log("其它地方登录");
                OnLoginOther();
                break;
            case NetCmd.MSG_ERROR_ERROR_WRONG_CODE:
                Debuger.Log("验证码错误");
                if (msg != null && msg.Params > 0)
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("1677", msg.Params), PopMessageUIItem.PopType.Success);
                else
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("1619"), PopMessageUIItem.PopType.Success);
                break;
            // Params holds the lockout in seconds for display. Without a message it falls back to
            // 3600*24 = 86400 seconds.
            case NetCmd.MSG_ERROR_ERROR_TRY_TOO_MANY:          
                Debuger.Log("错误已超过最大限制");
                if (msg != null)
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("1674",QQMath.GetDefualtTime((int)msg.Params)), PopMessageUIItem.PopType.Success);
                else
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("1674", QQMath.GetDefualtTime(3600*24)), PopMessageUIItem.PopType.Success);
                break;
            // Uses the server's wait value when present and 5 otherwise.
            case NetCmd.MSG_ERROR_ERR_TOO_BUSY:
                Debuger.Log("留言间隔太短");
                if (msg != null)
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("1786",(int)msg.Params), PopMessageUIItem.PopType.Success);
                else
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("1786", 5), PopMessageUIItem.PopType.Success);
                break;
            // Refetches season data and lets PlayerHandle handle the result.
            case NetCmd.MSG_ERROR_ERROR_SEASON_CHANGE:
                Debuger.Log("赛季切换");
                instance.RetCheckSeason(PlayerHandle.Instance.OnCheckSeason);
                break;
            // A zero or missing Params shows plain text 210. A value shows text 1969 with the time
            // formatted from Params.
            case NetCmd.MSG_ERROR_ERROR_DANCE_GAME:
                if (msg == null || msg.Params == 0)
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("210"), PopMessageUIItem.PopType.Success);
                else
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("1969", QQMath.GetOneTime(msg.Params)), PopMessageUIItem.PopType.Success);
                break;
            case NetCmd.MSG_ERROR_ERROR_USR_FREEZE:
                Debuger.Log("棒棒糖冻结中");
                if (msg != null)
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("4085", QQMath.GetOneTime(msg.Params)), PopMessageUIItem.PopType.Success);
                else
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("4085", 5), PopMessageUIItem.PopType.Success);
                break;

            case NetCmd.MSG_ERROR_ERROR_JOIN_NO_SAMECORP:
                ChongZhiTipPopPanel.Show(2);
                break;

            case NetCmd.MSG_ERROR_ERR_ACCOUNT_FORBIDEN:
                MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(8026));
                break;

            // All ban-style codes share one dialog, shown only when the server sent a non-empty
            // JsonParam. Without one, only the generic Pop text from the top of the method
            // appears.
            case NetCmd.MSG_ERROR_ERR_TIME_FORBIDEN1:
            case NetCmd.MSG_ERROR_ERR_TIME_FORBIDEN2:
            case NetCmd.MSG_ERROR_ERR_TIME_FORBIDEN3:
            case NetCmd.MSG_ERROR_ERR_TIME_FORBIDEN4:
            case NetCmd.MSG_ERROR_ERR_MACHINE_LIMIT:
                if (msg != null && msg.JsonParam.Length > 0)
                {
                    ForbedonTips.Show((int)err, msg.JsonParam);
                }
                break;

            case NetCmd.MSG_ERROR_ERR_IPWIFI_LIMIT:
                MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(4720));
                break;

            case NetCmd.MSG_ERROR_ERR_STARTGAMING:
                if (UICenter.instance.CurUIPopPanel == UIPopPanelType.ZhanDuiReadyPanel)
                {
                }
                break;

            // Besides the tip, the invite type is switched to team. The invite flow starts only
            // when no popup is open and the name panel is current.
            case NetCmd.MSG_ERROR_ERR_NOW_ZHANDUIBATTLE:
                if (msg != null)
                {
                    PopMessageUIItem.Show(LanguageManager.GetLanguage("7918", QQMath.GetDefualtTime((int)msg.Params)), PopMessageUIItem.PopType.Success);
                    InvidedPanel.curInvideType = InvideType.Team;
                    if (UICenter.instance.CurUIPopPanel == UIPopPanelType.None && UICenter.instance.CurUIPanel == UIPanelType.GameName)
                        BaseGameNameUIPanel.instance.Invide();
                }
                break;
            //客户端独有区分
            case NetCmd.MSG_ERROR_ERR_DOWN_BROKEN:
                OnBigErr();
                break;

            case NetCmd.MSG_ERROR_ERR_OpenStarShop:
                DuiHuanMaPopPanel.Show();
                break;
        }
    }
    // Update is called once per frame
    void Update()
    {

        NetManager.instance.Update();
        NetManager.UdpUpdate();
        NetManager.instanceTeam.UpdateByTeam();
        NetSurveyMgr.Instance.Update();

        LostCheck();
        SendHeartPack();
        UINetData.UpdateSeverTime(Time.deltaTime);
    }
    /// <summary>
    /// Wall-clock time of the last LostCheck sample, set in Awake and reset after each sample.
    /// </summary>
    static public DateTime cutTime;
    /// <summary>
    /// Game seconds since the last sample, summed from Time.deltaTime.
    /// </summary>
    static public float curLostCheckTime = 0;
    /// <summary>
    /// Setting this false turns off the lost-connection check entirely.
    /// </summary>
    static public bool ShowLostCheck = true;
    /// <summary>
    /// About once per game second it compares real time to the previous sample and then resets
    /// both. It therefore fires only when one sample interval spans over 60 real seconds, such as
    /// after the app was suspended. Example: samples 1.1 s apart never trigger, but a 90 s pause
    /// makes the next sample call OnLostConnect.
    /// </summary>
    void LostCheck()
    {
        if (!ShowLostCheck)
            return;
        if (curLostCheckTime > 1)
        {
            if ((DateTime.Now - cutTime).TotalSeconds > 60)//60秒没包
            {
                OnLostConnect();
            }
            cutTime = DateTime.Now;
            curLostCheckTime = 0;
        }
        curLostCheckTime += Time.deltaTime;

    }

    /// <summary>
    /// A game heartbeat goes out only after game login and once realtimeSinceStartup reaches
    /// NetManager's SendHeartTime. The team connection check then runs every frame, whatever the
    /// game socket's state.
    /// </summary>
    void SendHeartPack()
    {
        if (NetManager.instance.isConnectedLoginOK)
        {
            if (Time.realtimeSinceStartup >= NetManager.instance.SendHeartTime)
            {
                SendClientHeartBeat();
            }
        }

        CheckTeamNet();
    }

    /// <summary>
    /// Checks team health on every pause change. `status` false means resuming, and if there is
    /// then no network reachability a warning box opens.
    /// </summary>
    void OnApplicationPause(bool status)
    {
        CheckTeamNet();
        if (!status && Application.internetReachability == NetworkReachability.NotReachable)
        {
            MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(4095));
        }
    }

    //通讯初始化
    public void NetManagerInit()
    {
        //http错误信息回调
        NetManager.instance.RegHttpErrorType(new usercmd.RetErrorMsg().GetType());
        // Only RetErrorMsg bodies reach ErrCodeTips, and any other error type is ignored. The type
        // was registered just above so NetManager can build it.
        NetManager.instance.OnHttpMsgErrCallBack = (err) =>
        {
            if (err.GetType() != new RetErrorMsg().GetType())
                return;
            usercmd.RetErrorMsg ret = (usercmd.RetErrorMsg)err;
            ErrCodeTips(ret.RetCode, ret);
        };

        // An empty transport error string counts as an unreachable server and shows tip 7. A
        // non-empty one is only logged.
        NetManager.instance.OnHttpMsgConnectErrCallBack = (string err) =>
        {
            Debuger.Log("Err: " + err);
            if (string.IsNullOrEmpty(err))
            {
                ErrCodeTips(7);
            }
        };

        //tcp
        NetManager.instance.listenClose(ReconnectBoxPanel.Show);
        // Each command id maps to one message type and one static handler. A reply whose id is
        // never registered here has no handler in this class.
        var tcpMessageData = NetManager.instance.getTcpMessageData;
        tcpMessageData.RegHandle<usercmd.MsgLoginResult>(usercmd.NetCmd.MSG_LOGIN_RESULT, OnMsgLoginResult);
        tcpMessageData.RegHandle<usercmd.MsgTop>(usercmd.NetCmd.MSG_TOP, OnMsgTop);                             //top10
        tcpMessageData.RegHandle<usercmd.RetTeamRankList>(usercmd.NetCmd.MSG_TEAM_TOP, OnMsgTeamTop);                    //队伍top
        tcpMessageData.RegHandle<usercmd.MsgAddPlayer>(usercmd.NetCmd.MSG_ADD_PLAYER, OnMsgAddPlayer);
        tcpMessageData.RegHandle<usercmd.MsgRemovePlayer>(usercmd.NetCmd.MSG_REMOVE_PLAYER, OnMsgRemovePlayer);
        tcpMessageData.RegHandle<usercmd.MsgScene>(usercmd.NetCmd.MSG_SCENE, OnMsgScene);                         //场景同步
        tcpMessageData.RegHandle<usercmd.BallMove>(usercmd.NetCmd.MSG_MOVE, OnMsgMove);
        tcpMessageData.RegHandle<usercmd.MsgRelife>(usercmd.NetCmd.MSG_RELIFE, OnMsgRelife);
        tcpMessageData.RegHandle<usercmd.MsgDeath>(usercmd.NetCmd.MSG_DEATH, OnMsgDeath);
        tcpMessageData.RegHandle<usercmd.MsgEndRoom>(usercmd.NetCmd.MSG_ENDROOM, OnMsgEndRoom);
        tcpMessageData.RegHandle<usercmd.MsgRename>(usercmd.NetCmd.MSG_RENAME, OnMsgRename);
        tcpMessageData.RegHandle<usercmd.MsgBreak>(usercmd.NetCmd.MSG_BREAK, OnMsgBreak);
        tcpMessageData.RegHandle<usercmd.MsgFeed>(usercmd.NetCmd.MSG_FEED, OnMsgFeed);
        tcpMessageData.RegHandle<usercmd.RetAddWatcher>(usercmd.NetCmd.MSG_ADDWATCHED, OnAddWatched);
        tcpMessageData.RegHandle<usercmd.RetErrorMsg>(usercmd.NetCmd.MSG_ERROR, OnErrorMsg);
        tcpMessageData.RegHandle<usercmd.ClientHeartBeat>(usercmd.NetCmd.MSG_SER_HEARTBEAT, OnMsgClientHeartBeat);      //客户端发回心跳
        tcpMessageData.RegHandle<usercmd.RetVoiceInfo>(usercmd.NetCmd.MSG_TEAM_VOICE, OnRetVoiceInfo);
        tcpMessageData.RegHandle<usercmd.RetToSpeak>(usercmd.NetCmd.MSG_SPEAK, OnToSpeak);
        tcpMessageData.RegHandle<usercmd.RetSpeakUser>(usercmd.NetCmd.MSG_SPEAK_U, OnRetSpeakUser);
        tcpMessageData.RegHandle<usercmd.RetTeamMemPos>(usercmd.NetCmd.MSG_HB_HONOUR, OnRetTeamMemPos);
        tcpMessageData.RegHandle<usercmd.RetQuickRankList>(usercmd.NetCmd.MSG_RANK_NEW, OnRetQuickRankList);
        tcpMessageData.RegHandle<usercmd.RetQuickDeath>(usercmd.NetCmd.MSG_DEATH_NEW, OnRetQuickDeath);
        tcpMessageData.RegHandle<usercmd.RetEndQRoom>(usercmd.NetCmd.MSG_ENDROOM_NEW, OnRetEndQRoom);
        tcpMessageData.RegHandle<usercmd.RetPlayerState>(usercmd.NetCmd.MSG_COINS_LOSS, OnRetPlayerState);
        tcpMessageData.RegHandle<usercmd.RetAddComment>(usercmd.NetCmd.MSG_CMT, OnRetAddComment);

        tcpMessageData.RegHandle<usercmd.Barrage>(usercmd.NetCmd.MSG_BARRAGE_2, OnBarrageBuff);
        tcpMessageData.RegHandle<usercmd.RetBeJoined>(usercmd.NetCmd.MSG_BE_JOIN, OnRetBeJoined);
        tcpMessageData.RegHandle<usercmd.Lovers>(usercmd.NetCmd.SER_LOVE, OnGiftToAnchor);
        tcpMessageData.RegHandle<usercmd.Anchor>(usercmd.NetCmd.MSG_ANCHOR, OnPlayerAnchor);
        tcpMessageData.RegHandle<usercmd.Anchor>(usercmd.NetCmd.MSG_UNANCHOR, OnPlayerUnAnchor);
        // Registered by raw id instead of a NetCmd constant. The same OnGiveGift name is
        // overloaded for the team server's broadcast message.
        tcpMessageData.RegHandle<usercmd.GiftInfo>(1001, OnGiveGift);
        tcpMessageData.RegHandle<usercmd.OpenBoxTime>(usercmd.NetCmd.MSG_OPENTIMEGIFT, OnOpenBoxTTL);
        tcpMessageData.RegHandle<usercmd.PlayerInRoom>(usercmd.NetCmd.MSG_PLAYERINROOM, OnGetPlayerList);


        //udp
        var udpMessageData = NetManager.getUdpMessageData;
        udpMessageData.RegHandle<usercmd.MsgUdpLogin>(usercmd.NetCmd.MSG_UDP_CONNECT, OnMsgUdpConnectOk);                //udp连接成功
        udpMessageData.RegHandle<usercmd.MsgSceneUdpMove>(usercmd.NetCmd.MSG_SCENE_UDPMOVE, OnMsgSceneUdpMove);

        //默认使用https通信
        HttpClient.defaultEnKey = GameData.HttpsLoginKey;

    }

    //UDP连接
    public void ToMsgUdpConnect()
    {
        NetManager.UdpConnect(ServerIP, ServerPort);
        NetManager.UdpSend(usercmd.NetCmd.MSG_UDP_CONNECT, new usercmd.MsgUdpLogin()
        {
            id = LocalDataManager.ID
        });
    }
    /// <summary>
    /// Only an echo carrying this player's id turns UDP on, so echoes for other ids are ignored.
    /// </summary>
    public static void OnMsgUdpConnectOk(usercmd.MsgUdpLogin ok)
    {
        if (ok.id == LocalDataManager.ID)
        {
            UseUdp = true;
        }
    }

    /// <summary>
    /// Never cleared in this class, so once set it stays true for the session.
    /// </summary>
    public static bool UseUdp = false;

    /// <summary>
    /// One buffer reused for every UDP move, so each send overwrites the previous contents.
    /// </summary>
    usercmd.MsgUdpMove udpmove = new usercmd.MsgUdpMove();
    public void ToMsgUdpMove(usercmd.MsgMove move)
    {
        udpmove.id = LocalDataManager.ID;
        // Packs direction and strength into one number: way shifted left 7 bits plus power. power
        // comes from MsgMove as 0..100, which fits in 7 bits (max 127). Example: way 3, power 50
        // gives 3*128+50 = 434.
        udpmove.power = (uint)((move.way << 7) + move.power);
        NetManager.UdpSend(usercmd.NetCmd.MSG_SCENE_UDPMOVE, udpmove);

    }
    /// <summary>
    /// Unpacks each ball's 64-bit `pos` into four 16-bit fields: x from bits 48-63, y from 32-47,
    /// nx from 16-31 and ny from 0-15. Example: 0x0001000200030004 gives x 1, y 2, nx 3, ny 4.
    /// Balls go from last to first through one reused BallMove, so a consumer that kept the object
    /// would see it overwritten.
    /// </summary>
    public static void OnMsgSceneUdpMove(usercmd.MsgSceneUdpMove move)
    {
        int len = move.balls.Count;
        usercmd.BallMove m = new usercmd.BallMove();
        PlayerManager.instance.bugReport.AddGet(UnityEngine.Time.time);
        while (len-- > 0)
        {
            m.id = move.balls[len].id;
            m.x = (int)((move.balls[len].pos >> 48) & 0xffff);
            m.y = (int)((move.balls[len].pos >> 32) & 0xffff);

            m.nx =(int) ((move.balls[len].pos >> 16)&0xffff);
            m.ny =(int) (move.balls[len].pos & 0xffff);
            OnMsgMove(m);
        }
    }

    public static void OnErrorMsg(usercmd.RetErrorMsg msg)
    {
        if (msg != null)
            ErrCodeTips(msg.RetCode, msg);
    }

    /// <summary>
    /// Resets local game state with ReadyGame and then GameStart before sending the login, so
    /// leftovers from the previous room are gone before the server's reply arrives. It asks for UDP
    /// and stamps PingSendTime, from which OnMsgLoginResult derives PingTimeSpan.
    /// </summary>
    public void MsgLogin(string pname, string key, bool isNew = false)
    {
        Debuger.Log("MsgLogin");
        usercmd.MsgLogin tmp = new usercmd.MsgLogin();
        tmp.key = key;
        tmp.name = pname;
        tmp.IsUdp = true;
        PlayerManager.instance.ReadyGame();
        PlayerManager.instance.GameStart();     //清理上次游戏
        NetManager.instance.Send(usercmd.NetCmd.MSG_LOGIN, tmp);

        MicPhoneCenterPlugins.instance.InitUDPAudio();
        PlayerManager.instance.PingSendTime = System.DateTime.Now;
        ReportTool.SendGameStep(ReportTool.GameStep.SendLogin);

    }

    /// <summary>
    /// Handles only successful results, and a failed result is ignored here. It copies the room
    /// snapshot into PlayerManager, adds the local player before the others and then the balls, and
    /// marks the game socket as logged in. It stops all coroutines, which ends CheckConnectedNet
    /// before its failure count runs.
    /// </summary>
    public static void OnMsgLoginResult(usercmd.MsgLoginResult result)
    {
        Debuger.Log("----------------------------MsgLoginResult---------------------------");
        if (result.ok)
        {
            instance.curLoginKey = 0;
            PlayerManager.instance.curLoginResult = result;
            PlayerManager.instance.cleanRoom();
            PlayerManager.instance.StartTime = Time.time;
            PlayerManager.instance.netFrame = result.frame;
            // The server sends time in milliseconds. For example, 1500 becomes 1.5 seconds.
            PlayerManager.instance.netTime = result.time / 1000f;
            PlayerManager.instance.GameStartTime = System.DateTime.Now;
            PlayerManager.instance.SelfPlayerID = result.id;
            PlayerManager.instance.RoomName = result.RoomName;
            PlayerManager.instance.TeamID = result.tname;
            // Room type starts as Free, becomes Team when tname is positive, and becomes Flash
            // when LifeNum is positive. Flash wins when both are set because it is checked last.
            PlayerManager.instance.curRoomType = RoomType.Free;
            PlayerManager.instance.PingTimeSpan = System.DateTime.Now - PlayerManager.instance.PingSendTime;
            PlayerManager.instance.CoopID = result.UnCoop;

            if (result.tname > 0)
            {
                PlayerManager.instance.curRoomType = RoomType.Team;
            }
            if (result.LifeNum > 0)
            {
                PlayerManager.instance.curRoomType = RoomType.Flash;
            }
            GameData.Back.gameObject.SetActive(true);
            switch (PlayerManager.instance.curRoomType)
            {
                case RoomType.Free:
                    GameData.Back.sharedMaterial.mainTexture = ResManager.GetResouse<Texture2D>("Back01");
                    break;
                case RoomType.Team:
                    GameData.Back.sharedMaterial.mainTexture = ResManager.GetResouse<Texture2D>("Back02");
                    break;
                case RoomType.Flash:
                    GameData.Back.sharedMaterial.mainTexture = ResManager.GetResouse<Texture2D>("Back03");
                    break;
            }

            PlayerManager.instance.selfplayerid = (int)result.id;

            usercmd.MsgPlayer selfPlayer = new usercmd.MsgPlayer();
            selfPlayer.id = result.id;
            selfPlayer.name = result.name;
            selfPlayer.local = result.Local;
            selfPlayer.tname = result.tname;
            selfPlayer.LifeNum = result.LifeNum;
            selfPlayer.Objects.AddRange(result.Objects.ToArray());
            selfPlayer.Corp = result.Corp;
            PlayerManager.instance.AddPlayer(selfPlayer);

            foreach (usercmd.MsgPlayer pl in result.others)
            {
                PlayerManager.instance.AddPlayer(pl);
            }

            foreach (usercmd.MsgBall ball in result.balls)
            {
                PlayerManager.instance.AddPreBall(ball);
            }

            PlayerManager.instance.ReadyGameOK();
            ReconnectBoxPanel.Hide();

            NetManager.instance.LoginOk = true;
            instance.StopAllCoroutines();
            // SoundId 0 clears the eat sound. A nonzero id missing from PlayerLevelConfig leaves
            // the previous sound in place.
            if (result.SoundId == 0)
                PlayerManager.instance.eatSound = string.Empty;
            else
            {
                Config.ConfigObj.PlayerLevelConfig cfgLevel = Config.ConfigObj.PlayerLevelConfig.Get((int)result.SoundId);
                if (cfgLevel != null)
                {
                    PlayerManager.instance.eatSound = cfgLevel.Sound;
                }
            }          
            ReportTool.SendGameStep(ReportTool.GameStep.GetLoginOk);

        }
    }
    public static void OnMsgTop(usercmd.MsgTop top)
    {
        PlayerManager.instance.UpdateTopPlayers(top);
    }

    public static void OnMsgTeamTop(usercmd.RetTeamRankList top)
    {
        PlayerManager.instance.UpdateTopPlayers(top);
    }

    public static void OnMsgAddPlayer(usercmd.MsgAddPlayer player)
    {
        PlayerManager.instance.AddPlayer(player.player);
    }

    public static void OnMsgRemovePlayer(usercmd.MsgRemovePlayer player)
    {
        PlayerManager.instance.RemovePlayer(player.id);
    }

    public static void OnMsgScene(usercmd.MsgScene scene)
    {
        PlayerManager.instance.UpdateScene(scene);
    }

    public static void OnRetTeamMemPos(usercmd.RetTeamMemPos pos)
    {
        PlayerManager.instance.UpdateTeamMember(pos);
    }

    public static void OnMsgMove(usercmd.BallMove move)
    {
        PlayerManager.instance.MoveBall(move);
    }

    /// <summary>
    /// One buffer reused for every outgoing move.
    /// </summary>
    usercmd.MsgMove move = new usercmd.MsgMove();
    /// <summary>
    /// Magnitude is clamped to 0..1, scaled to 0..100 and truncated. Example: a direction of length
    /// 0.756 sends power 75, and length 2 sends 100. The direction itself becomes `way` through
    /// GameData.
    /// </summary>
    public void MsgMove(ref Vector3 dir)
    {
        move.power = (int)(Mathf.Clamp01(dir.magnitude) * 100);
        move.way = GameData.Vec3ToWay(ref dir);
        NetManager.instance.Send(usercmd.NetCmd.MSG_MOVE, move);
    }

    public void MsgBreak(usercmd.MsgBreak brek)
    {
        NetManager.instance.Send(usercmd.NetCmd.MSG_BREAK, brek);

    }

    public static void OnMsgBreak(usercmd.MsgBreak brek)
    {
        if (brek.BeBreak == 0) //我自己分裂的
        {
            SoundManager.instance.PlayEvent(SoundType.SelfSpilt, false, 1.0f);
        }
        else
        {
            SoundManager.instance.PlayEvent(SoundType.OtherSpilt, false, 1.0f);
        }
        PlayerManager.instance.OnMsgBreak();
    }

    public void MsgFeed(usercmd.MsgFeed feed)
    {
        NetManager.instance.Send(usercmd.NetCmd.MSG_FEED, feed);
    }

    public static void OnMsgFeed(usercmd.MsgFeed feed)
    {
        SoundManager.instance.PlayEvent(SoundType.Pop, false, 1.0f);
        PlayerManager.instance.OnMsgFeed();
    }

    /// <summary>
    /// Sends the chosen name together with the skin id that UINetData reports for that name.
    /// </summary>
    public void MsgRelife(string playerName)
    {
        Debuger.Log("MsgRelife");
        usercmd.MsgRelife relife = new usercmd.MsgRelife();
        relife.name = playerName;
        relife.NameSkin = (uint)UINetData.checkUserSkin(playerName);
        NetManager.instance.Send(usercmd.NetCmd.MSG_RELIFE, relife);
    }
    
    /// <summary>
    /// Stamps the send time so OnMsgClientHeartBeat can turn the reply into a round-trip time.
    /// MsgLogin also writes this stamp, so the latest send wins.
    /// </summary>
    public void SendClientHeartBeat()
    {
        NetManager.instance.Send(NetCmd.MSG_SER_HEARTBEAT, new ClientHeartBeat());
        PlayerManager.instance.PingSendTime = System.DateTime.Now;
    }
    /// <summary>
    /// Round trip measured from the most recent PingSendTime to this reply.
    /// </summary>
    public static void OnMsgClientHeartBeat(ClientHeartBeat beat)
    {
        PlayerManager.instance.PingTimeSpan = System.DateTime.Now - PlayerManager.instance.PingSendTime;
    }
    public static void OnMsgRelife(usercmd.MsgRelife msg)
    {
        Debuger.Log("OnMsgRelife");
        PlayerManager.instance.Relife(msg);
    }

    public static void OnMsgRename(usercmd.MsgRename msg)
    {
        PlayerManager.instance.Rename(msg);
    }

    public static void OnMsgDeath(usercmd.MsgDeath msg)
    {
        PlayerManager.instance.Death(msg);
        ReportTool.SendGameStep(ReportTool.GameStep.Death);
    }

    public static void OnMsgEndRoom(usercmd.MsgEndRoom msg)
    {
        Debuger.Log("OnMsgEndRoom");
        PlayerManager.instance.EndRoom(msg);
    }

    static void OnAddWatched(usercmd.RetAddWatcher msg)
    {
        PlayerManager.instance.AddWatcher(msg);
    }

    //语音
    static void OnRetVoiceInfo(usercmd.RetVoiceInfo info)
    {
        if (!MicPhoneCenter.isOpenMic)
            return;
        if (Debuger.EnableLog)
            Debuger.Log("OnRetVoiceInfo:" + info.Address);
        if (PlayerManager.instance.RoomID != info.RoomId)
        {
            MicPhoneCenter.instance.SetIP(info.Address);
            PlayerManager.instance.RoomID = info.RoomId;
            if (LocalDataManager.IsTalkON)
                MicPhoneCenter.instance.RegisterMic();
        }
    }

    /// <summary>
    /// Only one pending callback exists. A second ToSpeak before the reply replaces the first
    /// callback.
    /// </summary>
    public void ToSpeak(System.Action<int> onok)
    {
        if (Debuger.EnableLog)
            Debuger.Log("ToSpeak");
        OnOk = onok;
        NetManager.instance.Send(NetCmd.MSG_TO_SPEAK, new usercmd.ReqToSpeak());
    }

    private static System.Action<int> OnOk;
    /// <summary>
    /// Acts only for the real local player, not a watcher, and only on MSG_ERROR_NONE. Recording
    /// starts for speak.Time, the pending callback runs once with the returned Money, and sending
    /// goes through the plugin or built-in audio path.
    /// </summary>
    static void OnToSpeak(usercmd.RetToSpeak speak)
    {
        if (!MicPhoneCenter.isOpenMic)
            return;
        if (PlayerManager.instance.isRealSelf)
        {
            if (Debuger.EnableLog)
                Debuger.Log("OnToSpeak:" + speak.RetCode);
            if (speak.RetCode == NetCmd.MSG_ERROR_NONE)
            {
                MicPhoneCenter.instance.StartRecordMic(speak.Time);
                if (OnOk != null)
                {
                    OnOk((int)speak.Money);
                    OnOk = null;
                }
                if (MicPhoneCenterPlugins.isUsePluginsAudio)
                {
                    MicPhoneCenterPlugins.instance.StartSendNetSpeak();
                }
                else
                {
                    MicPhoneCenter.instance.StartSendNetSpeak();
                }
            }
        }
    }

    /// <summary>
    /// Records who is talking and shows the mic on that ball for everyone. For other speakers it
    /// also sets the end time and starts playback. Network audio is received only when local talk
    /// is on.
    /// </summary>
    static void OnRetSpeakUser(usercmd.RetSpeakUser user)
    {
        if (!MicPhoneCenter.isOpenMic)
            return;
        if (Debuger.EnableLog)
            Debuger.Log("OnRetSpeakUser:" + user.Name);

        MicPhoneCenter.instance.TalkingPlayerID = user.Id;
        MicPhoneCenter.instance.TalkingPlayerName = user.Name;
        MicPhoneCenter.instance.IsBaned = user.IsBaned;
        PlayerManager.instance.ShowBallMic(true, user.Id, user.NeedTm);
        if (user.Id != LocalDataManager.ID)
        {
            MicPhoneCenter.instance.OverTime = Time.time + user.NeedTm;
            MicPhoneCenter.instance.StartPlayMic(user.TotalTm, user.NeedTm);
            if (LocalDataManager.IsTalkON)
            {
                if (MicPhoneCenterPlugins.isUsePluginsAudio)
                {
                    MicPhoneCenterPlugins.instance.StartReciveNetSpeak(user.TotalTm);
                }
                else
                {
                    MicPhoneCenter.instance.StartReciveNetSpeak();
                }
            }
        }
    }
    //闪电战
    static void OnRetQuickRankList(usercmd.RetQuickRankList list)
    {
        PlayerManager.instance.UpdateTopPlayers(list);
    }
    static void OnRetQuickDeath(usercmd.RetQuickDeath death)
    {
        Debuger.Log("OnRetQuickDeath");
        PlayerManager.instance.QuickDeath(death);
    }
    /// <summary>
    /// Empty request asking the server to end the quick room. OnRetEndQRoom passes the result on.
    /// </summary>
    public void ReqEndQRoom()
    {
        Debuger.Log("ReqEndQRoom");
        NetManager.instance.Send(NetCmd.MSG_ENDROOM_NEW, new usercmd.ReqEndQRoom() { });
    }
    static void OnRetEndQRoom(usercmd.RetEndQRoom endqroom)
    {
        Debuger.Log("OnRetEndQRoom");
        PlayerManager.instance.EndQRoom(endqroom);
    }

    /// <summary>
    /// Sends the state value over the COINS_LOSS command. The reply updates PlayerManager through
    /// OnRetPlayerState.
    /// </summary>
    public void ReqPlayerState(uint state)
    {
        if (Debuger.EnableLog)
            Debuger.Log("ReqPlayerState");
        usercmd.ReqPlayerState req = new usercmd.ReqPlayerState();
        req.State = state;
        NetManager.instance.Send(NetCmd.MSG_COINS_LOSS, req);
    }

    static void OnRetPlayerState(usercmd.RetPlayerState playerState)
    {
        if (Debuger.EnableLog)
            Debuger.Log("OnRetPlayerState");

        PlayerManager.instance.UpdatePlayerState(playerState);
    }
    /// <summary>
    /// Marks a comment as added only when the end-of-room view belongs to the real local player.
    /// </summary>
    static void OnRetAddComment(usercmd.RetAddComment comment)
    {
        if (PlayerManager.instance.EndRoomisRealSelf)
            PlayerManager.instance.HaveAddComment = true;
    }
    //===========弹幕=========
    public void SendBarrage(usercmd.Barrage msg)
    {
        NetManager.instance.Send(usercmd.NetCmd.MSG_BARRAGE_2, msg);
    }
    /// <summary>
    /// Entries are queued for the UI only while barrages are enabled locally. Null or disabled
    /// entries are dropped without notice.
    /// </summary>
    static void OnBarrageBuff(usercmd.Barrage buff)
    {
        if (buff != null && LocalDataManager.DanMuOpen)
        {
            UINetData.BarrageList.Enqueue(buff);
        }
    }
    /// <summary>
    /// Shown only while the local player is in a game. A remark for the joining id is added to the
    /// account name in green label markup.
    /// </summary>
    static void OnRetBeJoined(usercmd.RetBeJoined join)
    {
        
        if (join != null && UICenter.instance.CurUIPanel == UIPanelType.PlayerInGame)
        {
            var account = join.Account;
            if (!string.IsNullOrEmpty(UINetData.Instance.GetRemark(join.Id, true)))
            {
                account += string.Format("[00ff00]{0}[-]", UINetData.Instance.GetRemark(join.Id, true));
            }
            PopMessageUIItem.Show(LanguageManager.GetLanguage(1988,account),PopMessageUIItem.PopType.Success);
        }
    }



    public void SendGiftToAnchor(usercmd.GiftInfo msg)
    {
        NetManager.instance.Send(usercmd.NetCmd.SER_LOVE, msg);
    }
    /// <summary>
    /// Works only in the player or viewer game panels. Each lover with a positive count becomes a
    /// Type 100 barrage, and a positive TotalCnt adds one summary barrage. These go through
    /// OnBarrageBuff, so they are dropped when barrages are off.
    /// </summary>
    public static void OnGiftToAnchor(usercmd.Lovers msg)
    {
        if (msg != null)
        {
            if (UICenter.instance.CurUIPanel == UIPanelType.PlayerInGame || UICenter.instance.CurUIPanel == UIPanelType.ViewerInGame)
            {
                if (LateDanMuLoveList.instante != null && LocalDataManager.DanMuOpen)
                {
                    LateDanMuLoveList.instante.SetLoverInfo(msg);
                }
                
                for (int i = 0; i < msg.LoveInterval.Count; i++)
                {
                    usercmd.LoveUser user = msg.LoveInterval[i];
                    if (user != null && user.LoveCnt>0)
                    {
                        usercmd.Barrage buff = new usercmd.Barrage();
                        buff.Content = LanguageManager.GetLanguage(4097, user.Account, user.LoveCnt);
                        buff.Watcher = new usercmd.Watcher();
                        buff.Watcher.NickName = user.Account;
                        buff.Watcher.UID = user.UID;
                        buff.Type = 100;
                        OnBarrageBuff(buff);
                    }
                }
                if (msg.TotalCnt > 0)
                {
                    usercmd.Barrage buff = new usercmd.Barrage();
                    buff.Content = LanguageManager.GetLanguage(4098, msg.TotalCnt);
                    buff.Watcher = new usercmd.Watcher();
                    buff.Type = 100;
                    OnBarrageBuff(buff);
                }


            }
            
        }
    }



    public void SendPlayerAnchor()
    {
        usercmd.Anchor buff = new usercmd.Anchor();
        NetManager.instance.Send(usercmd.NetCmd.MSG_ANCHOR, buff);
    }
    public void SendPlayerUnAnchor()
    {
        usercmd.Anchor buff = new usercmd.Anchor();
        NetManager.instance.Send(usercmd.NetCmd.MSG_UNANCHOR, buff);
    }
    /// <summary>
    /// The real local player updates its own live flag and panel. Others show the viewer tip and
    /// start the live audio clip, skipping any component that is not present.
    /// </summary>
    public static void OnPlayerAnchor(usercmd.Anchor msg)
    {
        if (PlayerManager.instance.isRealSelf)
        {
            UINetData.Instance.IsLiving = true;
            
            if (PlayerInGameUIPanel.instance != null)
            {
                PlayerInGameUIPanel.instance.OnAnchorLiving(true);
            }
        }
        else
        {
            if (ViewerInGameUIPanel.instance!=null)
            {
                ViewerInGameUIPanel.instance.ShowLiveTip(true);
            }
            if (MicPhoneCenter.instance != null)
            {
                MicPhoneCenter.instance.StartLiveAudClip();
            }
        }
    }
    /// <summary>
    /// Same split as OnPlayerAnchor, but it clears the live state and stops the live audio clip.
    /// </summary>
    public static void OnPlayerUnAnchor(usercmd.Anchor msg)
    {
        if (PlayerManager.instance.isRealSelf)
        {
            
            UINetData.Instance.IsLiving = false;
            
            if (PlayerInGameUIPanel.instance != null)
            {
                PlayerInGameUIPanel.instance.OnAnchorLiving(false);
            }
        }
        else
        {
            if (ViewerInGameUIPanel.instance != null)
            {
                ViewerInGameUIPanel.instance.ShowLiveTip(false);
            }
            if (MicPhoneCenter.instance != null)
            {
                MicPhoneCenter.instance.StopLiveAudClip();
            }
        }        
    }

    public static void OnGiveGift(usercmd.GiftInfo msg)
    {
        GiveGiftPanel.Show(msg);
    }

    public static void OnOpenBoxTTL(usercmd.OpenBoxTime msg)
    {
    }

    /// <summary>
    /// Requests the room's player list. OnGetPlayerList hands the reply to the viewer panel if one
    /// exists.
    /// </summary>
    public void SendGetPlayerList()
    {
        NetManager.instance.Send(usercmd.NetCmd.MSG_PLAYERINROOM, new usercmd.PlayerInRoom());
    }
    public static void OnGetPlayerList(usercmd.PlayerInRoom msg)
    {
        if (ViewerInGameUIPanel.instance != null)
        {
            ViewerInGameUIPanel.instance.OnGetPlayerList(msg);
        }
    }
    /// <summary>
    /// Queued on Loom's main-thread queue with a 0.05 delay argument. It resets the UI to the name
    /// panel, ends the game, clears NetManager and logs in again over HTTP. That relogin is ignored
    /// when another HttpReqLogo ran less than 1.7 s earlier.
    /// </summary>
    public static void OnLostConnect()
    {
        Loom.QueueOnMainThread(() =>
        {
            PersonalHomePage.playerIDList.Clear(); //清除个人监测计时器
            NetManager.ClearAll();
            UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            UICenter.instance.ChangePanel(UIPanelType.GameName);
            SoundManager.instance.PlayBack(SoundType.None);
            SoundManager.instance.PlayEvent(SoundType.End, true, 1);

            PlayerManager.instance.StartCoroutine(PlayerManager.instance.GameOver(true));
            instance.StopAllCoroutines();
            instance.HttpReqLogo(PlayerHandle.Instance.OnRecordIDAndAccount);

            MicPhoneCenterPlugins.instance.InitUDPAudio();
            MicPhoneCenter.instance.DegisterMic();

        }, 0.05f);
    }

    /// <summary>
    /// Popups closed after a team reconnect starts, because they show team state that is now stale.
    /// </summary>
    public static List<UIPopPanelType> TeamClosePopPanelList = new List<UIPopPanelType>()
    {
        UIPopPanelType.InvidedPanel,
        UIPopPanelType.BeInvidePanel,
        UIPopPanelType.CreateRoomPopUI
    };

    /// <summary>
    /// Passes byframe true so a callback already waiting for team login is kept. The popups close
    /// only when a reconnect actually started, the player is not in a game, and the current popup
    /// is in the list.
    /// </summary>
    public static void OnLostTeamConnect()
    {
        Debuger.Log("OnLostTeamConnect");

        if (instance.ConnectTeamSever(null, true) && UICenter.instance.CurUIPanel != UIPanelType.PlayerInGame && TeamClosePopPanelList.Contains(UICenter.instance.CurUIPopPanel))
        {
            UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        }
    }

    /// <summary>
    /// Runs the same reset as OnLostConnect but synchronously. It does not clear NetManager or
    /// deregister the microphone.
    /// </summary>
    public static void OnBigErr()//强制退出
    {
        PersonalHomePage.playerIDList.Clear(); //清除个人监测计时器

        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        UICenter.instance.ChangePanel(UIPanelType.GameName);
        SoundManager.instance.PlayBack(SoundType.None);
        SoundManager.instance.PlayEvent(SoundType.End, true, 1);

        PlayerManager.instance.StartCoroutine(PlayerManager.instance.GameOver(true));
        instance.StopAllCoroutines();
        instance.HttpReqLogo(PlayerHandle.Instance.OnRecordIDAndAccount);

        MicPhoneCenterPlugins.instance.InitUDPAudio();

    }
    /// <summary>
    /// Clearing the cookie makes CheckTeamNet return early. The reconnect deadline moves 1000000 s
    /// ahead, about 11.6 days, so the team socket stays closed after another device took over the
    /// account.
    /// </summary>
    public static void OnLoginOther()
    {

        HttpClient.HaveCookie = false;
        NetManager.instanceTeam.Disconnect(true);
        SetNextReConnect(1000000);

        PlayerManager.instance.OverRoom();
        UICenter.instance.ChangePanel(UIPanelType.GameName);
        SoundManager.instance.PlayEvent(SoundType.End, true, 1);
        Resources.UnloadUnusedAssets();

        MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage("701"));
        PersonalHomePage.playerIDList.Clear(); //清除个人监测计时器
    }

    void OnDestroy()
    {
        try
        {
            NetManager.instance.Destory();
            NetManager.instanceTeam.Destory();
        }
        catch (Exception e)
        {
            Debuger.Log(e.Message);
        }
    }

    /// <summary>
    /// Remembered by GetGPS for SetGPS and SetGPSInfo, which choose between a location update and
    /// the two finder modes.
    /// </summary>
    int getGPSType = 0;
    /// <summary>
    /// Skipped only when config GPSIsOpen is exactly "0", and a missing entry allows it. The
    /// Android activity's GetGPS is called with the tips flag, and the result later reaches SetGPS.
    /// </summary>
    public void GetGPS(int isTips = 0, int _getGPSType = 0)
    {
        if (Config.ConfigManager.Instance.GetGameConfig("GPSIsOpen") != null && Config.ConfigManager.Instance.GetGameConfig("GPSIsOpen").Key == "0")
        {
            return;
        }
        getGPSType = _getGPSType;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("GetGPS", isTips);
    }

    /// <summary>
    /// Same config gate as GetGPS. It asks the activity for a points-of-interest page, and
    /// SetPoiSearch receives the '|'-separated result.
    /// </summary>
    public void GetPoiSearch(int page, int num, string types)
    {
        if (Config.ConfigManager.Instance.GetGameConfig("GPSIsOpen") != null && Config.ConfigManager.Instance.GetGameConfig("GPSIsOpen").Key == "0")
        {
            return;
        }
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("GetPoiSearch", page, num, types);
    }
    /// <summary>
    /// Last link parameter handled. UrlParmaHandler ignores a repeat of the same string.
    /// </summary>
    string lastUrlParma = string.Empty;
    public string updataGPSInfo;
    public double MyLatitude;
    public double MyLongitude;
    public string GetPhoneConacts()
    {
        string result = string.Empty;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        result = jo.Call<string>("GetPhoneConacts");
        return result;
    }
    /// <summary>
    /// Returns an empty id when the version check for 3.0.5 fails. A null from the activity is also
    /// turned into an empty string, so HttpReqLogo always sends a string.
    /// </summary>
    string GetClientID()
    {
        if (!VersionTool.Instance.CheckVersion("3.0.5"))
        {
            return string.Empty;
        }
        string result = string.Empty;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        result = jo.Call<string>("GetClientId");
        if (result == null)
        {
            result = string.Empty;
        }
        return result;
    }
    public void SetNoticeIconNumber(int number)
    {
    }
    public string GetIsJailBreak()
    {
        string isJailBreak = "0";
        if (Config.ConfigManager.Instance.GetGameConfig("isJailBreak") != null && Config.ConfigManager.Instance.GetGameConfig("isJailBreak").Key == "0")
        {
            return isJailBreak;
        }
        return isJailBreak;
    }

    /// <summary>
    /// Uses the cached, unescaped PlayerPrefs value when one exists. Until HttpReqLogo stores it,
    /// every call asks the device again.
    /// </summary>
    public string GetDeviceInfo()
    {
        string CachedDeviceInfo = Uri.UnescapeDataString(PlayerPrefs.GetString(DeviceInfoKey, string.Empty));
        if (string.IsNullOrEmpty(CachedDeviceInfo))
        {
            return getDeviceInfo();
        }
        else
        {
            return CachedDeviceInfo;
        }
    }

    /// <summary>
    /// Falls back to Unity's device identifier when the analytics plugin returns null.
    /// </summary>
    string getDeviceInfo()
    {
        string result = Umeng.Analytics.GetDeviceInfo();
        if (result == null)
        {
            result = SystemInfo.deviceUniqueIdentifier;
        }
        Debuger.Log("GetDeviceInfo: " + result);
        return result;
    }

    public void StartRecording(string path, int time)
    {
        Debuger.Log("录制地址: " + path + "时间: " + time);
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("StartRecording", time, path);
    }
    public void StopRecording()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("StopRecording");
    }
    public void PlayVoice(string path)
    {
        Debuger.Log("播放地址: " + path);
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("PlayVoice", path);
    }
    public void StopVoice()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("StopVoice");
    }
    /// <summary>
    /// Reads two system files as UTF-8 text, lower-cases them, and reports an emulator when either
    /// contains "intel" or "amd". Example: an x86 cpuinfo naming an Intel CPU returns true. Missing
    /// files are skipped, and false is returned when neither matches.
    /// </summary>
    public bool GetIsEmulator()
    {
        // Emulater param:
        string[] filesToCheck =
        {
            "/system/bin/cat",
            "/proc/cpuinfo"
        };

        foreach (string toCheck in filesToCheck)
        {
            if (System.IO.File.Exists(toCheck))
            {
                string fileText = System.IO.File.ReadAllText(toCheck, Encoding.UTF8);
                fileText = fileText.ToLower();

                if (fileText.Contains("intel") || fileText.Contains("amd"))
                {
                    Debuger.Log("信息: " + fileText);
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// The activity's StartBarcode receives an empty string, and BarcodeResult gets the scan.
    /// </summary>
    public void StartBarcode()
    {
        string result = string.Empty;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("StartBarcode", result);
    }

    /// <summary>
    /// Text that QRScanerPopUIPanel cannot handle shows message 4277.
    /// </summary>
    public void BarcodeResult(string result)
    {
        Debuger.Log("扫描结果: " + result);
        if (!QRScanerPopUIPanel.HandleQRText(result))
        {
            MessageBoxUIPanel.instance.Open(LanguageManager.GetLanguage(4277));
        }
    }
    /// <summary>
    /// Skipped only when config GetActionUrlParma is exactly "0". It gets the launch link from the
    /// activity, treats null as empty, and runs the same parsing as SetActionUrlParma.
    /// </summary>
    public string GetActionUrlParma()
    {
        if (Config.ConfigManager.Instance.GetGameConfig("GetActionUrlParma") != null && Config.ConfigManager.Instance.GetGameConfig("GetActionUrlParma").Key == "0")
        {
            return string.Empty;
        }
        string result = string.Empty;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        result = jo.Call<string>("GetActionUrlParma");
        if (result == null)
        {
            result = string.Empty;
        }
        UrlParmaHandler(result);
        Debuger.Log("GetActionUrlParma: " + result);
        return result;
    }
    public void UrlParmaHandler(string urlParma)
    {
        if (urlParma != string.Empty && lastUrlParma != urlParma)
        {
            lastUrlParma = urlParma;
            string[] urlStrs = urlParma.Split(new string[] { "://" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (urlStrs != null && urlStrs.Length == 2)
            {
                string[] urlOrg = urlStrs[1].Split('?');
                if (urlOrg != null && urlOrg.Length == 2)
                {
                    string cmdStr = urlOrg[0];
                    string[] paramStr = urlOrg[1].Split('&');
                    if (cmdStr != null && cmdStr == "addFriend")
                    {
                        foreach (var pa in paramStr)
                        {
                            string[] par = pa.Split('=');
                            if (par != null && par.Length == 2)
                            {
                                string key = par[0];
                                string val = par[1];
                                ulong followId;
                                if (key == "id" && ulong.TryParse(val, out followId))
                                {
                                    HttpAddFollow((err) =>
                                    {
                                        // Popup 4171 appears only when a response object came back
                                        // carrying the success code.
                                        if (err != null && err.RetCode == NetCmd.MSG_ERROR_ERROR_NONE)
                                        {
                                            PopMessageUIItem.Show(4171);
                                        }
                                    }, followId);
                                }

                            }
                        }
                    }
                }
            }
        }
    }

    #region Adanroid
    /// <summary>
    /// Entry point for a link pushed from outside, with null treated as empty. It shares the
    /// parsing and deduplication of UrlParmaHandler.
    /// </summary>
    public void SetActionUrlParma(string urlParma)
    {
        if (urlParma == null)
        {
            urlParma = string.Empty;
        }
        UrlParmaHandler(urlParma);
        Debuger.Log("GetActionUrlParma: " + urlParma);
    }
    public void PasteBoard(string copyStr)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("PasteBoard", copyStr);
    }
    /// <summary>
    /// Always stores the raw string. The shake and radar modes use it regardless of privacy, while
    /// the normal mode sends it only when isShowPos allows it.
    /// </summary>
    public void SetGPS(string info)
    {
        updataGPSInfo = info;
        if (getGPSType == LBSPopPanel.LBSType.yao || getGPSType == LBSPopPanel.LBSType.Radar)
        {
            SetGPSInfo(info);
        }
        else
        {
            if (!isShowPos())
            {
                return;
            }
            SetGPSInfo(info);
        }
    }

    /// <summary>
    /// Expects at least 7 '|'-separated fields. Index 1 is latitude, 2 longitude, 4 region name and
    /// 6 region code. Example: "t|10.5|20.25|a|b|c|d" gives lat "10.5", lon "20.25", name "b", code
    /// "d". The strings go to the server before double.Parse, which throws on a non-numeric value.
    /// </summary>
    public void SetGPSInfo(string info)
    {
        
        if (info != null && info != string.Empty)
        {
            string[] sArray = info.Split('|');

            Debuger.Log("SetGPS: "+sArray.Length);
            if (sArray.Length >= 7)
            {
                string lat = sArray[1];
                string log = sArray[2];
                string country = sArray[4];
                string CountryCode = sArray[6];

                if (getGPSType == LBSPopPanel.LBSType.Normal)
                {
                    UpdateLocation((err) =>
                    {
                        if (err.RetCode == NetCmd.MSG_ERROR_ERROR_NONE)
                        {
                            Debuger.Log("SetGPSOK: ");
                         }
                    }, lat, log, country, CountryCode);
                }
                else if (getGPSType == LBSPopPanel.LBSType.yao)
                {
                    YaoOpen(null, lat, log, CountryCode);
                }
                else if (getGPSType == LBSPopPanel.LBSType.Radar)
                {
                    RadarOpen(null, lat, log, CountryCode);
                }
                MyLatitude = double.Parse(lat);
                MyLongitude = double.Parse(log);
                Debuger.Log("经度: " + log + "纬度: " + lat + "省份: " + country + "getGPSType："+ getGPSType );
            }
        }
    }



    public void GetGPSError(string info)
    {

    }
    /// <summary>
    /// Hides the waiting UI even when no location panel is open to take the split fields.
    /// </summary>
    public void SetPoiSearch(string info)
    {
        UICenter.instance.ShowHideWaiting(false);
        if (LBSPopPanel.Instant != null)
        { 
            LBSPopPanel.Instant.UpdataInfo(info.Split('|'));
        }
    }
    
    /// <summary>
    /// Ignores the tips argument and asks an open location panel to query again.
    /// </summary>
    public void RefreshGPS(string isTips)
    {
        if (LBSPopPanel.Instant != null)
        {
            LBSPopPanel.Instant.GetPoiLocation();
        }
    }
    /// <summary>
    /// Expects "path|length" with an integer length, since int.Parse throws otherwise. The result
    /// goes to each present receiver: the record panel, the red-bag page and VoiceUtils.
    /// </summary>
    public void RecordOver(string strParma)
    {
        string[] infoParma = strParma.Split('|');
        string RecordPath = infoParma[0];
        int Length = int.Parse(infoParma[1]);
        if(RecordPopUIPanel.Instant != null)
        {
            RecordPopUIPanel.Instant.RecordComplete(RecordPath, Length);
        }
        if (RedBagSendPage.instance != null)
        {
            RedBagSendPage.instance.RecordComplete(RecordPath, Length);
        }
        if (VoiceUtils.Instance != null)
            VoiceUtils.Instance.RecordFinish(RecordPath, Length);
    }
    #endregion

    /// <summary>
    /// Saves the receipt under the current order before sending it. If the send never completes,
    /// IOSPayLostReceipt can resend it on a later call.
    /// </summary>
    public void PayIOSReceipt(string payReceipt)
    {
        Debuger.Log("payReceipt:" +payReceipt);
        LocalDataManager.SavePayIOSReceipt(LocalDataManager.PayOrderID, payReceipt);
        IOSPayResultHandler(LocalDataManager.PayOrderID, payReceipt);
    }

    /// <summary>
    /// Any response object clears the stored receipt, whatever its code, and the code is reported.
    /// A failed request leaves the receipt for a retry.
    /// </summary>
    void IOSPayResultHandler(string OrderID, string payReceipt)
    {
        IOSPayResult((err) =>
        {
            if (err != null)
            {
                LocalDataManager.ClearPayIOSReceipt(OrderID, payReceipt);
                GameReportTool.SendPayStep(GameReportTool.PayStep.IOSPayResult_Result, err.RetCode.ToString());
            }
        }, OrderID, payReceipt, GetDeviceInfo());
        GameReportTool.SendPayStep(GameReportTool.PayStep.IOSPayResult, string.Empty);
    }
    /// <summary>
    /// Each stored item is "order,receipt" with both parts URL-escaped. Items with fewer than two
    /// fields are skipped, and each valid one is resent through IOSPayResultHandler.
    /// </summary>
    public void IOSPayLostReceipt()
    {
        string[] lostPayReceiptArray = LocalDataManager.GetLostPayIOSReceipt();
        if (lostPayReceiptArray != null && lostPayReceiptArray.Length > 0)
        {
            foreach (var item in lostPayReceiptArray)
            {
                string[] strArray = item.Split(new char[] { ',' });
                if (strArray.Length >= 2)
                {
                    IOSPayResultHandler(Uri.UnescapeDataString(strArray[0]), Uri.UnescapeDataString(strArray[1]));
                }
            }
        }
    }
    /// <summary>
    /// Result "0" asks the pay server for the current order. On success with a product known to
    /// MushroomDic, type 1 shows the recharge tip and panel, and other types open the VIP unlock
    /// flow, queued on the main thread with a 0.3 delay argument. Any other result shows a failure
    /// tip only when online and not in a game. Each path reports a pay step.
    /// </summary>
    public void PayGetResult(string result)
    {
        Debuger.Log("result:" + result);
        if (result == "0")
        {
            ChongZhiLoadingPanel.Show(1);
            ReqGetPayResult((info, err) =>
            {
                if (info != null && info.Code == NetCmd.MSG_ERROR_NONE)
                {
                    PayTool.BackProduct_id = info.ProductId;
                    if (!string.IsNullOrEmpty(PayTool.BackProduct_id) && Config.ConfigObj.ShopConfig.MushroomDic.ContainsKey(PayTool.BackProduct_id))
                    {
                        Config.ConfigObj.MushroomConfig Info = Config.ConfigObj.ShopConfig.MushroomDic[PayTool.BackProduct_id];
                        if (Info != null)
                        {
                            Loom.QueueOnMainThread(() =>
                            {
                                if (Info.Type == 1)
                                {
                                    ChongZhiTipPopPanel.Show(0);
                                    if (RechargeUIPanel.Instance == null)
                                        RechargeUIPanel.Show(1);
                                }
                                else
                                {
                                    VIPUnlockPopPanel.VIPType = Info.Type;
                                    VIPUnlockPopPanel.Show();
                                    if (RechargeUIPanel.Instance != null)
                                    {
                                        RechargeUIPanel.Instance.CloseUI();
                                    }
                                    if (ShopUIPanel.instance != null)
                                    {
                                        ShopUIPanel.FisrtType = 5;
                                        ShopUIPanel.instance.Open();
                                    }
                                }
                            }, 0.3f);
                        }
                    }
                }
                ChongZhiLoadingPanel.Hide();
                if (info != null)
                {
                    GameReportTool.SendPayStep(GameReportTool.PayStep.ReqGetPayResult_Result, info.Code.ToString());
                }
                else if (err != null)
                {
                    GameReportTool.SendPayStep(GameReportTool.PayStep.ReqGetPayResult_Result, err.RetCode.ToString());
                }
            }, LocalDataManager.PayOrderID);
            GameReportTool.SendPayStep(GameReportTool.PayStep.ReqGetPayResult, string.Empty);
        }
        else
        {
            ChongZhiLoadingPanel.Hide();
            if (Application.internetReachability != NetworkReachability.NotReachable && !UICenter.instance.CheckInGame())
            {
                ChongZhiTipPopPanel.Show(1);
            }
        }
        GameReportTool.SendPayStep(GameReportTool.PayStep.PayGetResult, result);
    }
    /// <summary>
    /// Passes the platform's product list string straight to PayTool for parsing.
    /// </summary>
    public void PayReturnProductList(string productListStr)
    {
        PayTool.ParseProductList(productListStr);
    }
    private void OnLoginSendMessage(string userID)
    {
        if (string.IsNullOrEmpty(userID))
        {
            return;
        }
    }

    private void OnRegisterSendMessage(string userID)
    {
        if (string.IsNullOrEmpty(userID))
        {
            return;
        }
    }

    public void OnIosComment()
    {
    }


    public void SetAudioRoute(bool isopen)
    {
        Loom.RunAsync(() => {

        });
    }



    /// <summary>
    /// An explicit url wins. Otherwise config GameHelpUrl, when present, replaces the built-in
    /// default. The chosen URL is passed to the Android activity's OpenWebView.
    /// </summary>
    public void OpenWebView(string url = "")
    {
        string webUrl = "http://www.game-help.example/front/strategy/featuredindex";
        if (url != string.Empty)
        {
            webUrl = url;
        }
        else
        {
            if (Config.ConfigManager.Instance.GetGameConfig("GameHelpUrl") != null)
            {
                webUrl = Config.ConfigManager.Instance.GetGameConfig("GameHelpUrl").Key;
            }
        }
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("OpenWebView", webUrl);
    }

    public string GetKeyChainID()
    {
        string keyChainID = string.Empty;
        if (Config.ConfigManager.Instance.GetGameConfig("GetKeyChainID") != null && Config.ConfigManager.Instance.GetGameConfig("GetKeyChainID").Key == "0")
        {
            return keyChainID;
        }
        Debuger.Log("keyChainID: " + keyChainID);
        return keyChainID;
    }

    /// <summary>
    /// httpRequest takes alternating key/value arguments, and char keys such as 'u' work alongside
    /// string keys. The user, icon and optional photo id are sent.
    /// </summary>
    public void HttpReqChangeIcon(System.Action<RetErrorMsg> callBack, int icon, string photoid = "")
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpSMsgURL, usercmd.NetCmd.MSG_CHANGEICON, callBack, 'u', LocalDataManager.ID, 'i', icon, "p", photoid);
    }

    public void HttpReqSetUserSign(System.Action<RetErrorMsg> callBack, string sign)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpGMsgURL, usercmd.NetCmd.SER_USER_SIGN, callBack, 's', sign);
    }
    public void HttpReqDetailInfoSelf(System.Action<RetDetailInfo, RetErrorMsg> callBack)
    {
        HttpReqDetailInfo(callBack, LocalDataManager.ID);
    }
    /// <summary>
    /// Id 0 returns without a request, so the callback never runs. The chat module sees each result
    /// before the caller.
    /// </summary>
    public void HttpReqDetailInfo(System.Action<RetDetailInfo, RetErrorMsg> callBack, ulong Id)
    {
        if (Id == 0)
            return;

        var callback = new System.Action<RetDetailInfo, RetErrorMsg>((info, err) =>
            {
                chatspace.ChatModule.Instance.LisstenUpdateUser(info, err);
                if (callBack != null)
                    callBack(info, err);

            });

        NetManager.instance.httpRequest<RetDetailInfo, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_DETAILINFO, callback, 'u', Id);
    }

    /// <summary>
    /// Range sent as "min,max". With the defaults that is "0,6".
    /// </summary>
    public void HttpReqFollowList(System.Action<RetFollowList, RetErrorMsg> callBack, int min = 0, int max = 6)
    {
        NetManager.instance.httpRequest<RetFollowList, RetErrorMsg>(HttpGMsgURL, NetCmd.SER_FOLLOW, callBack, 'u', LocalDataManager.ID, 'p', string.Format("{0},{1}", min, max));
    }
    /// <summary>
    /// The caller's callback runs before the chat module is updated, the reverse of
    /// HttpReqDetailInfo.
    /// </summary>
    public void HttpReqFirendList(System.Action<RetFriendList, RetErrorMsg> callBack, int min = 0, int max = 6)
    {
        var callback = new System.Action<RetFriendList, RetErrorMsg>((info, err) =>
            {
                if (callBack != null)
                    callBack(info, err);
                chatspace.ChatModule.Instance.LisstenUpdateUser(info, err);
            });
        NetManager.instance.httpRequest<RetFriendList, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RET_FRIEND_LIST, callback, 'u', LocalDataManager.ID, 'p', string.Format("{0},{1}", min, max));
    }

    /// <summary>
    /// Chooses friends or follows from the local setting. callBack runs only on success with data
    /// and is called without a null check. Errors are dropped with no notice to the caller.
    /// </summary>
    public void HttpReqFriendOrFollowList(System.Action<List<RelationUser>> callBack, int min = 0, int max = 200)
    {
        if (LocalDataManager.isReqFriend)
        {
            HttpReqFirendList((msg, err) =>
            {
                if (err == null && msg != null)
                {
                    callBack(msg.Players);
                }
            }, min, max);
        }
        else
        {
            HttpReqFollowList((msg, err) =>
            {
                if (err == null && msg != null)
                {
                    callBack(msg.Players);
                }
            }, min, max);
        }


    }
    public void HttpReqOtherFollowList(System.Action<RetFollowList, RetErrorMsg> callBack, ulong id)
    {
        NetManager.instance.httpRequest<RetFollowList, RetErrorMsg>(HttpGMsgURL, NetCmd.SER_FOLLOW, callBack, 'u', id);
    }
    public void HttpReqFansList(System.Action<RetFansList, RetErrorMsg> callBack, int min = 0, int max = 6, int t = 0)
    {
        NetManager.instance.httpRequest<RetFansList, RetErrorMsg>(HttpGMsgURL, NetCmd.SER_FAN, callBack, 'u', LocalDataManager.ID, 'p', string.Format("{0},{1}", min, max), "t", t);
    }

    /// <summary>
    /// Page -1 picks a random page with Random.Range(0, 15), that is 0 to 14. Other values map to
    /// |page| % 15. For example, 17 gives 2 and -20 gives 5.
    /// </summary>
    public void HttpGetNearUser(System.Action<RetFollowList, RetErrorMsg> callBack, int page = -1)
    {
        NetManager.instance.httpRequest<RetFollowList, RetErrorMsg>(GameServer + "/getnearuser", NetCmd.MSG_RET_NEAR_USER_LIST, callBack, "page", page == -1 ? UnityEngine.Random.Range(0, 15) : Mathf.Abs(page) % 15);
    }
    /// <summary>
    /// Same page rule as HttpGetNearUser, on the same path but with command 1004.
    /// </summary>
    public void HttpGetNearRoom(System.Action<UsersNearRoom, RetErrorMsg> callBack, int page = -1)
    {
        NetManager.instance.httpRequest<UsersNearRoom, RetErrorMsg>(GameServer + "/getnearuser", 1004, callBack, "page", page == -1 ? UnityEngine.Random.Range(0, 15) : Mathf.Abs(page) % 15);
    }

    /// <summary>
    /// Sets NetManager's NeedLoading flag just before the request, so the caller decides whether
    /// the loading UI shows.
    /// </summary>
    public void HttpReRelationStat(System.Action<RetRelationStat, RetErrorMsg> callBack, bool loading = true)
    {
        NetManager.instance.NeedLoading = loading;
        NetManager.instance.httpRequest<RetRelationStat, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RETRELATIONSTAT, callBack, 'u', LocalDataManager.ID);
    }

    public void HttpReqBackList(System.Action<RetBlackList, RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest<RetBlackList, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_BANLIST, callBack, 'u', LocalDataManager.ID);
    }
    public void HttpReqBansList(System.Action<RetBanInfoList, RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest<RetBanInfoList, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RET_BAN_INFO_LIST, callBack, "toid", LocalDataManager.ID);
    }
    public void HttpReqMatchlist(System.Action<RetMatchList, RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest<RetMatchList, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_MATCHLIST, callBack, 'u', LocalDataManager.ID);
    }
    public void HttpReqMatchlist(System.Action<RetMatchList, RetErrorMsg> callBack, ulong id)
    {
        NetManager.instance.httpRequest<RetMatchList, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_MATCHLIST, callBack, 'u', id);
    }
    /// <summary>
    /// Time.time of the last accepted HttpReqLogo call, used for the 1.7 s throttle.
    /// </summary>
    float HttpReqLogoTime = 0;
    /// <summary>
    /// Account and hashed password of the last login attempt. ErrCodeTips prefills the account
    /// editor with LogoAccount after a bad password.
    /// </summary>
    public static string LogoAccount = string.Empty;
    public static string LogoPassword = string.Empty;
    /// <summary>
    /// Cleared when a login is sent and set when any response arrives. The delayed check reads it
    /// to decide whether to switch to a backup server.
    /// </summary>
    bool isLoginSuccess = false;
    //login接收决定url是否有变化
    public void HttpReqLogo(System.Action<RetLoginMsg, RetErrorMsg> callBack, string account = null, string password = null, int newaccount = 0, bool isclearroom = true)
    {
        if (Time.time - HttpReqLogoTime < 1.7f)
        {
            return;
        }
        HttpReqLogoTime = Time.time;
        if (isclearroom)
        {
            NetManager.instance.Disconnect(true);
            PlayerManager.instance.GameStart();     //清理上次游戏
            StopAllCoroutines();
        }
        UICenter.instance.ClearWaiting();

        if (account == null || password == null)//登陆过为空读取本地帐号
        {
            // Stored credentials are used only when there is a current account and a non-empty
            // saved account list. Otherwise both are sent empty.
            if (LocalDataManager.PlayerAccount.Length > 0 && LocalDataManager.GetAccountList().Length > 0)
            {
                account = LocalDataManager.PlayerAccount;
                password = LocalDataManager.PlayerPassword;
            }
            else
            {
                account = string.Empty;
                password = string.Empty;
            }
        }

        // A 32-character password is taken as already hashed and passed through, and an empty one
        // stays empty. Anything else, such as "abc", becomes its 32-character MD5 hex form.
        if (password.Length != 32 && password.Length > 0)
        {
            password = SecretInfo.ToMd5(password);
        }
        // The signature is the MD5 of "1" followed by the account, version, device, platform
        // string and secret key, joined in that order. The server side must build the same string.
        var sign = SecretInfo.ToMd5(1 + account + Driver.VERSION + GetDeviceInfo() + platform.platformString + GameData.HttpLoginSecretKey);

        string ClientId = GetClientID();
        bool IsEmulator = GetIsEmulator();
        string dev = GetDeviceInfo();
        string m = "0";
        // Sent as "1" when GetIsEmulator matched a CPU name, otherwise "0".
        if (IsEmulator)
        {
            m = "1";
        }

        string keyChainID = string.Empty;

        keyChainID = GetKeyChainID();


        LogoAccount = account;
        LogoPassword = password;
        Debuger.Log("NetManager.instance.httpRequest: " + ClientId + "isEmulator:" + IsEmulator + "HttpMsgURL: " + HttpAMsgURL);

        // The old cookie is dropped before the request, so RequestLogin and CheckTeamNet treat the
        // client as logged out until a new session exists.
        HttpClient.HaveCookie = false;
        isLoginSuccess = false;
        var loginOK = new System.Action<RetLoginMsg, RetErrorMsg>((login, err) =>
            {
                if (callBack != null)
                {
                    callBack(login, err);
                    if(login!=null)
                    {
                        // With a delay argument of 3, GPS and the launch link are requested, but
                        // only if a session cookie exists by then.
                        Loom.QueueOnMainThread(
               () => { 
                       if (UnityNetwork.HttpClient.HaveCookie)
                       {
                           GetGPS();
                           instance.GetActionUrlParma();
                       }
                   },
               3);
                
                        // The device id is stored only once, so later logins keep sending the
                        // first value through GetDeviceInfo.
                        if (string.IsNullOrEmpty(PlayerPrefs.GetString(DeviceInfoKey, string.Empty)))
                        {
                            PlayerPrefs.SetString(DeviceInfoKey, Uri.EscapeDataString(dev));
                        }
                    }
                }
                // Set on any response, even an error or a missing callback, so a server that
                // answered is never swapped for a backup.
                isLoginSuccess = true;
                ReportTool.SendGameStep(ReportTool.GameStep.MsgLogin);

            });
        NetManager.instance.httpRequest<RetLoginMsg, RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_REQLOGIN, loginOK, 'a', account, 'p', password, "ver", Driver.VERSION, "dev", dev, "device", platform.platformString, "r", newaccount, "sign", sign, "clientid", ClientId, "m", m, "keyChainID", keyChainID
            );
        // The check queued here runs once per call. If no response has set the flag by then, the
        // next backup base replaces the current ones.
        Loom.QueueOnMainThread(
               () => { if (!isLoginSuccess)
               {
                   SetBackupServerUrl();
               } },
               7);
    }

    /// <summary>
    /// Returns true until the player's own detail info has loaded. After that it returns false only
    /// when that info has ShowPos off.
    /// </summary>
    public bool isShowPos()
    {
        if (UINetData.Instance.SelfPlayerDetailInfo != null && !UINetData.Instance.SelfPlayerDetailInfo.ShowPos)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// Sends the caller's arguments unchanged, so they must already be alternating key/value pairs.
    /// </summary>
    public void HttpFillInfo(System.Action<RetErrorMsg> callBack, params object[] args)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_RETFILLINFO, callBack, args);
    }

    public void HttpAddStar(System.Action<RetErrorMsg> callBack, ulong Id)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_ADDSTAR, callBack, 'u', Id);
    }
    /// <summary>
    /// Each follow overload plays the follow sound before the request, whatever the outcome.
    /// Targets are chosen by id, by id with a follow type, or by account name.
    /// </summary>
    public void HttpAddFollow(System.Action<RetErrorMsg> callBack, ulong Id)
    {
        SoundManager.instance.PlayEvent("UI_Guanzhu", true, 1);
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_ADDFOLLOW, callBack, 'u', Id);
    }
    public void HttpAddFollow(System.Action<RetErrorMsg> callBack, ulong Id, int type)
    {
        SoundManager.instance.PlayEvent("UI_Guanzhu", true, 1);
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_ADDFOLLOW, callBack, 'u', Id, "ft", type);
    }
    public void HttpAddFollow(System.Action<RetErrorMsg> callBack, string usrName)
    {
        SoundManager.instance.PlayEvent("UI_Guanzhu", true, 1);
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_ADDFOLLOW, callBack, 'a', usrName);
    }
    /// <summary>
    /// The chat module hears about the unfollow before the caller's callback, which may be null.
    /// </summary>
    public void HttpUnFollow(System.Action<RetErrorMsg> callBack, ulong Id)
    {
        SoundManager.instance.PlayEvent("UI_Guanzhu_Quxiao", true, 1);
        var callback = new System.Action<RetErrorMsg>((err) =>
            {
                chatspace.ChatModule.Instance.LisstenUnFollow(err, Id);
                if (callBack != null)
                    callBack(err);
            });
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_DELFOLLOW, callback, 'u', Id);
    }
    public void HttpRetFriendsList(System.Action<RetFriendIdList, RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest<RetFriendIdList, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RET_FRIEND_ID, callBack);

    }
    /// <summary>
    /// An empty or null list sends nothing, and the callback is never called.
    /// </summary>
    public void HttpCheckFollows(System.Action<RetCheckFollows, RetErrorMsg> callBack, string follows)
    {
        if (!string.IsNullOrEmpty(follows))
            NetManager.instance.httpRequest<RetCheckFollows, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_CHK_FLW, callBack, 'f', follows);
    }
    public void HttpCheckFollowsEx(System.Action<RetCheckFollows, RetErrorMsg> callBack, ulong id, ulong id2)
    {
        NetManager.instance.httpRequest<RetCheckFollows, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_CHK_FLW, callBack, 'u', id, 'f', id2);
    }
    public void HttpEatNumRankList(System.Action<RetEatNumRankList, RetErrorMsg> callBack, int day)
    {        
        NetManager.instance.httpRequest<RetEatNumRankList, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_EATNUMRANKLIST, callBack, 't', day);
    }

    public void HttpMVPNumRankList(System.Action<RetMvpNumRankList, RetErrorMsg> callBack, int day)
    {
        // Always asks for range "1,100" along with the day value.
        NetManager.instance.httpRequest<RetMvpNumRankList, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_MVPNUMRANKLIST, callBack, 't', day, "p", "1,100");
    }

    public void HttpStarsNumRankList(System.Action<RetStarsNumRankList, RetErrorMsg> callBack, int day)
    {
        NetManager.instance.httpRequest<RetStarsNumRankList, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_STARSNUMRANKLIST, callBack, 't', day);
    }
    public void HttpRetFansNumRankList(System.Action<RetFansNumRankList, RetErrorMsg> callBack, int day)
    {
        NetManager.instance.httpRequest<RetFansNumRankList, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_FANSNUMRANKLIST, callBack, 't', day);
    }
    public void HttpRetFlowersRankList(System.Action<RetFlowersRankList, RetErrorMsg> callBack, int day)
    {
        NetManager.instance.httpRequest<RetFlowersRankList, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_FLOWERNUM_RANKLIST, callBack, 't', day);
    }

    public void HttpRetTeamAddr(System.Action<RetTeamAddr, RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest<RetTeamAddr, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RET_TEAM_ADDR, callBack);
    }

    public void ReqCheckTeam(System.Action<ReqCheckTeam, RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest<ReqCheckTeam, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_REQ_CHK_TEAM, callBack);
    }


    public void GetAuthCode(System.Action<usercmd.RetErrorMsg> callBack, string phone)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpAMsgURL, NetCmd.RET_ASK_AUTHCODE, callBack, "tel", phone);
    }

    public void BindTel(System.Action<usercmd.RetErrorMsg> callBack, string a, string p, string phone, string code, string isJailBreak)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_RET_BINDTEL, callBack, "a", a, "p", p, "tel", phone, "code", code, "jb", isJailBreak);
    }

    public void FindEMoney(System.Action<usercmd.RetErrorMsg> callBack, string account, string phone)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RET_ASKFORSTAR, callBack, "a", account, "tel", phone);
    }
    //ret_rank_list
    public void RetGLevelRankList(System.Action<RetGLevelRankList, RetErrorMsg> callBack, int day)
    {
        // Level ranking for a day value, filtered by the city currently chosen in
        // ChangeCityPopPanel.
        NetManager.instance.httpRequest<RetGLevelRankList, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RET_GAMELEVEL_LIST, callBack, "t", day, "location", ChangeCityPopPanel.CurLocation);
    }

    //闯骑排行榜
    public void RetGChuangQiRankList(System.Action<RetMedalRankList, RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest<RetMedalRankList, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RET_MEDAL_RANKLIST, callBack);
    }
    //全服的爱心排行（new）

    public void RetLoveNumRankList(System.Action<RetLoveNumRankList, RetErrorMsg> callBack, int type)
    {
        // Love ranking sent to the game server's "/lovelist" path rather than the shared message
        // endpoint, with the same city filter.
        NetManager.instance.httpRequest<RetLoveNumRankList, RetErrorMsg>(GameServer+"/lovelist", NetCmd.MSG_GETLOVENUMRANKLIST, callBack, "type", type, "location", ChangeCityPopPanel.CurLocation);
    }
    public void RetHonorList(System.Action<RetHonorList, RetErrorMsg> callBack, ulong playerid)
    {
        NetManager.instance.httpRequest<RetHonorList, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RET_DRESSUP_RANKLIST, callBack, "u", playerid);
    }
    public void RetBuyWidget(System.Action<usercmd.RetErrorMsg> callBack, int item_id)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_BUY_WIDGET, callBack, "id", item_id);
    }
    public void RetUseWidget(System.Action<usercmd.RetErrorMsg> callBack, int item_id)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_USE_WIDGET, callBack, "id", item_id);
    }

    public void RetUnloadWidget(System.Action<usercmd.RetErrorMsg> callBack, int item_id)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_UNLOAD_WIDGET, callBack, "id", item_id);
    }
    public void RequestShopItemsInfo(System.Action<usercmd.RetWidgetShop, usercmd.RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest<usercmd.RetWidgetShop, usercmd.RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RET_WIDGET_SHOP_LIST, callBack);
    }


    public void RetQuickTicket(System.Action<usercmd.RetQuickTicket, usercmd.RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest<usercmd.RetQuickTicket, usercmd.RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RET_QUICK_TICKET_LIST, callBack);
    }
    public void RetTicketList(System.Action<usercmd.RetTicketList, usercmd.RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest<usercmd.RetTicketList, usercmd.RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RET_TICKET_LIST, callBack);
    }
    public void BuyTicket(System.Action<usercmd.RetErrorMsg> callBack, int id, int usediyongquan = 0)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_BUY_TICKET, callBack, "id", id, "t", usediyongquan);
    }
    public void RetSetIconBox(System.Action<usercmd.RetErrorMsg> callBack, int id)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_SET_ICON_BOX, callBack, "id", id);
    }
    public void RetComposeImage(System.Action<usercmd.RetErrorMsg> callBack, int id)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_COMPOSE_IMAGE, callBack, "id", id);
    }
    public void RetOpenBox(System.Action<usercmd.RetOpenBox, usercmd.RetErrorMsg> callBack, int id)
    {
        NetManager.instance.httpRequest<usercmd.RetOpenBox, usercmd.RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_OPEN_BOX, callBack, "id", id);
    }
    public void RetFriendList(System.Action<RetFriendList, RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest<RetFriendList, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RET_FRIEND_LIST, callBack);
    }
    /// <summary>
    /// Social requests from here on go to the sns message endpoint, while ranking and shop requests
    /// above use the game server's.
    /// </summary>
    public void RetAddLove(System.Action<usercmd.RetErrorMsg> callBack, ulong t)// 添加愛心
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_ADDLOVE, callBack, "t", t);
    }
    /// <summary>
    /// Love list for target `t`, with the page and range values passed as given and a default love
    /// type of 1.
    /// </summary>
    public void RetGetLoveList(System.Action<usercmd.RetLoveList, usercmd.RetErrorMsg> callback, ulong t, int p, int r, int lovetype = 1)
    {
        NetManager.instance.httpRequest<RetLoveList, RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_RETLOVE, callback, "t", t, "p", p, "r", r, "lovetype", lovetype);
    }

    public void RetLeaveMessage(System.Action<RetErrorMsg> callBack, ulong id, string content)// 留言
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_SND_MSG, callBack, "u", id, "t", content);
    }

    public void RetReplayMessage(System.Action<RetErrorMsg> callBack, string mid, string content)// 回复留言
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_REPLAY_MSG, callBack, "mid", mid, "t", content);
    }
    public void RetDeleteMessage(System.Action<RetErrorMsg> callBack, string mid)// 删除留言
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_DEL_MSG, callBack, "mid", mid);
    }
    public void RetAddMesStar(System.Action<RetErrorMsg> callBack, string mid)// 留言点赞
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_ADD_MES_STAR, callBack, "mid", mid);
    }
    public void RetDelMsgStar(System.Action<RetErrorMsg> callBack, string mid)// 取消赞
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_DEL_MSG_STAR, callBack, "mid", mid);
    }
    /// <summary>
    /// Paging of a player's message board, keyed by message id `mid`. The corp versions further
    /// down use the same commands on the corps endpoint with "cid".
    /// </summary>
    public void RetNextMessage(System.Action<RetRecentMessages, RetErrorMsg> callback, ulong id, string mid)
    {
        NetManager.instance.httpRequest<RetRecentMessages, RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_RET_NEXT_MSG, callback, "u", id, "mid", mid);
    }
    public void GetNewMessages(System.Action<RetNewMessages, RetErrorMsg> callback, ulong id, string mid)
    {
        NetManager.instance.httpRequest<RetNewMessages, RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_RET_NEW_MSG, callback, "u", id, "mid", mid);
    }
    public void GetTopMessages(System.Action<RetGetTopMessages, RetErrorMsg> callback, ulong id)
    {
        NetManager.instance.httpRequest<RetGetTopMessages, RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_GET_TOP_MSG, callback, "u", id);
    }
    public void RetPhotoList(System.Action<RetPhotoList, RetErrorMsg> callback, ulong id)
    {
        NetManager.instance.httpRequest<RetPhotoList, RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_RET_PHOTO_LIST, callback, "t", id);
    }
    public void DelPhoto(System.Action<RetErrorMsg> callback, string id)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_DEL_PHOTO, callback, "t", id);
    }
    public void ShowPhoto(System.Action<RetErrorMsg> callback, string id)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_SHOW_PHOTO, callback, "t", id);
    }
    public void PraisePhoto(System.Action<RetErrorMsg> callback, string id)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_ADD_PHOTO_POINT, callback, "t", id);
    }

    public void DelPraisePhoto(System.Action<RetErrorMsg> callback, string id)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_DEL_PHOTO_POINT, callback, "t", id);
    }

    public void AddAudience(System.Action<RetErrorMsg> callback, ulong id)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_ADD_WATCH, callback, "t", id);
    }

    public void SetEmulator(System.Action<RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_REQ_EMULCHECK, callback);
    }


    /// <summary>
    /// Also used by ErrCodeTips when the season changes, and there PlayerHandle handles the reply.
    /// </summary>
    public void RetCheckSeason(System.Action<RetCheckSeason, RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<RetCheckSeason, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RET_CHECK_SEASON, callback);
    }

    //签到
    public void GetSigninInfo(System.Action<SigninInfo, usercmd.RetErrorMsg> callback, int year, int month)
    {
        // Sign-in days for a given year and month. Sign-in and reward claims below name only month
        // and day.
        NetManager.instance.httpRequest<usercmd.SigninInfo, usercmd.RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_GET_SIGNIN_DAYS, callback, "year", year, "month", month);
    }
    // ADD_SIGNIN
    public void AddSignin(System.Action<RetAddSignin, RetErrorMsg> callback, int month, int day)
    {
        NetManager.instance.httpRequest<RetAddSignin, RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_ADD_SIGNIN, callback, "month", month, "day", day);
    }

    public void AddSignins(System.Action<usercmd.RetAddSignins, usercmd.RetErrorMsg> callback, int month, int day)
    {
        NetManager.instance.httpRequest<usercmd.RetAddSignins, usercmd.RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_ADD_SIGNIN_ADB, callback, "month", month, "day", day);
    }



    public void RecvSReward(System.Action<RetRecvSReward, RetErrorMsg> callback, int month, int day)
    {
        NetManager.instance.httpRequest<RetRecvSReward, RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_RECV_SREWARD, callback, "month", month, "day", day);
    }

    public void RetRelationList(System.Action<RetRelationList, RetErrorMsg> callback, ulong pid, uint roomid)
    {
        NetManager.instance.httpRequest<RetRelationList, RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_RETRELATIONLIST, callback, "u", pid, "rid", roomid);
    }

    //检查爱心关系
    public void RetCheckLoveList(System.Action<usercmd.RetCheckLoveList, usercmd.RetErrorMsg> callback, string list)
    {
        NetManager.instance.httpRequest<usercmd.RetCheckLoveList, usercmd.RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_CHECKLOVE, callback, "f", list);
    }
    public void GetSnsUserInfo(System.Action<usercmd.SnsUserInfo, usercmd.RetErrorMsg> callback, ulong id)
    {
        NetManager.instance.httpRequest<usercmd.SnsUserInfo, usercmd.RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_SNS_USER_INFO, callback, "toid", id);
    }

    //添加备注
    public void AddRemark(System.Action<usercmd.RetErrorMsg> callback, ulong id, string text)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_ADD_REMARKS, callback, "u", id, "t", text);
    }

    //添加拉黑
    public void AddBanList(System.Action<usercmd.RetErrorMsg> callback, ulong id)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_ADD_BANLIST, callback, "toid", id);
    }
    //删除拉黑
    public void DelBanList(System.Action<usercmd.RetErrorMsg> callback, ulong id)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_DEL_BANLIST, callback, "toid", id);
    }

    //举报


    public void AddReport(System.Action<usercmd.RetErrorMsg> callback, int type, string mid, int rtype)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_ADD_REPORT, callback, "class", type, "rid", mid, "rtype", rtype);
    }


    //意见反馈
     public void AddAdvice(System.Action<usercmd.RetErrorMsg> callback, int type, string advice, string url, string version, ulong id, string account, string dev, string net, string content)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpAdviceURL, 3004, callback, "type", type, "advice", advice, "purls", url, "version", version, "id", id, "account",account,"dev",dev,"net",net,"content", content);

    }

    public void CheckReported(System.Action<usercmd.IsReportMsg, usercmd.RetErrorMsg> callback, int type, string mid)
    {
        NetManager.instance.httpRequest<usercmd.IsReportMsg, usercmd.RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_ISREPORTED, callback, "class", type, "rid", mid);
    }

    public void RetReportMsgList(System.Action<usercmd.RetReportMsgList, usercmd.RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<usercmd.RetReportMsgList, usercmd.RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_RET_REPORT, callback);
    }

    public void GetRemarkList(System.Action<usercmd.RetGetRemarkList, usercmd.RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<usercmd.RetGetRemarkList, usercmd.RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_RET_REMARKS, callback);
    }

    public void RetLevelTotalNum(System.Action<usercmd.RetLevelTotalNum, usercmd.RetErrorMsg> callback, int level, int scores)
    {
        NetManager.instance.httpRequest<usercmd.RetLevelTotalNum, usercmd.RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_RET_LEVEL_NUM, callback, "level", level, "scores", scores);
    }

    public void AddComments(System.Action<RetErrorMsg> callback, int reslut = 0)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_ADD_COMMENTS, callback, "t", reslut);
    }

    /// <summary>
    /// Clears NeedLoading so location updates show no loading UI. The request names longitude
    /// before latitude, the reverse of the parameter order.
    /// </summary>
    public void UpdateLocation(System.Action<RetErrorMsg> callback, string Latitude, string Longitude, string city, string cityCode)
    {
        NetManager.instance.NeedLoading = false;
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_UPDATEGPS, callback, "longitude", Longitude, "latitude", Latitude, "city", city, "citycode", cityCode);
    }

    public void UpdateLocalDesc(System.Action<RetErrorMsg> callback,string desc)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_UPDATE_LOCALDESC, callback, "desc", desc);
    }

    public void GetUsersNearby(System.Action<UsersNearby, RetErrorMsg> callback, int skip=0,int limit=20)
    {
        NetManager.instance.httpRequest<UsersNearby, RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_RET_LOCATION_USERS, callback, "skip", skip,"limit", limit);
    }


    public void QuickSetAccount(System.Action<RetErrorMsg> callback, string userName)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_SETNEWACCOUNT, callback, "a", userName);
    }
    public void RetCheckConnect(System.Action<RetCheckConnect, RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<RetCheckConnect, RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_REQ_CONNECT_CHECK, callback);
    }
    public void AuthCodeNew(System.Action<usercmd.RetErrorMsg> callback, string tel)
    {
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_GET_SMS, callback, "tel", tel);
    }
    //找回帐号
    public void ResetAccount(System.Action<RetErrorMsg> callback, string a, string tel, string code)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_XXX_ACCOUNT, callback, "a", a, "tel", tel, "code", code);
    }
    public void CanResetAccount(System.Action<RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_REQ_XXXACCOUNT, callback);
    }


    //消息界面单个用户爱心总排行值
    public void GetWeekLoveInfo(System.Action<WeekLoveInfo, RetErrorMsg> callback, ulong ID)
    {
        // Sent to the account message endpoint although it reads love data.
        NetManager.instance.httpRequest<WeekLoveInfo, RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_GET_WEEKLYLOVE, callback, "uid", ID);
    }

    public void GetWeixinReward(System.Action<RetErrorMsg> callback,string code,int type)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpRewardURL, NetCmd.MSG_RET_WX_REWARD, callback,"code",code,"type",type);
    }

    public void GetWeixinRewardCheck(System.Action<RetRewardCheck, RetErrorMsg> callback)
    {
        // UINetData is updated before the caller's callback, which may be null. The type list is
        // sent as the literal "1|2".
        var delegateCallBack = new System.Action<RetRewardCheck, RetErrorMsg>((info, err) =>
        {
            UINetData.Instance.UpdateWeixinReward(info, err);
            if (callback != null)
                callback(info, err);
        });

        NetManager.instance.httpRequest<RetRewardCheck, RetErrorMsg>(HttpRewardURL, NetCmd.MSG_RET_WX_REWARD_CHECK, delegateCallBack, "type","1|2");
    }

    public void GetWeixinRewardOpen(System.Action<RetRewardOpenCheck, RetErrorMsg> callback)
    {
        // Same wrapper pattern as GetWeixinRewardCheck with type "2", updating the open state in
        // UINetData.
        var delegateCallBack = new System.Action<RetRewardOpenCheck, RetErrorMsg>((info, err) =>
        {
            UINetData.Instance.UpdateWeixinOpen(info, err);
            if (callback != null)
                callback(info, err);
        });

        NetManager.instance.httpRequest<RetRewardOpenCheck, RetErrorMsg>(HttpRewardURL, NetCmd.MSG_RET_WX_REWARD_OPEN, delegateCallBack, "type", "2");
    }

    public void RetEMoneyState(System.Action<RetEMoneyState, RetErrorMsg> callback)
    {
        // Runs with no loading UI because NeedLoading is cleared first.
        NetManager.instance.NeedLoading = false;
        NetManager.instance.httpRequest<RetEMoneyState, RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_REQ_EMONEY_STATE, callback);
    }
    //添加个性化音效
    public void SetSoundId(System.Action<RetErrorMsg> callback, int soundID)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_REQ_SOUNDID, callback, "sid", soundID);
    }

    public void RedRetCheckRedEnvelope(System.Action<RetCheckRedEnvelope, RetErrorMsg> callback)
    {
        // Red envelope calls all go to the game server's "/redenv" path, each with its own
        // command.
        NetManager.instance.httpRequest<RetCheckRedEnvelope, RetErrorMsg>(GameServer+"/redenv", NetCmd.MSG_RET_CHECK_REDENVELOPE, callback);
    }

    public void RedRetRedEnvelopeList(System.Action<RetRedEnvelopeList, RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<RetRedEnvelopeList, RetErrorMsg>(GameServer + "/redenv", NetCmd.MSG_RET_REDENVELOPE_LIST, callback);
    }
    
    public void RedOpenRedEnvelope(System.Action<RetErrorMsg> callback, string rid)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/redenv", NetCmd.MSG_OPEN_REDENVELOPE, callback, "rid", rid);
    }

    public void RedGetRedEnvelope(System.Action<RetGetRedEnvelope, RetErrorMsg> callback, string rid)
    {
        NetManager.instance.httpRequest<RetGetRedEnvelope, RetErrorMsg>(GameServer + "/redenv", NetCmd.MSG_GET_REDENVELOPE, callback, "rid", rid);
    }
    public void RedSendRedEnvelope(System.Action<RetErrorMsg> callback, string text)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/redenv", NetCmd.MSG_SEND_REDENVELOPE, callback, "text", text);
    }

    /// <summary>
    /// Shake-finder open request without loading UI. Only the region code is sent under the key
    /// "city".
    /// </summary>
    public void YaoOpen(System.Action<RetErrorMsg> callback, string Latitude, string Longitude, string cityCode)
    {
        NetManager.instance.NeedLoading = false;
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(GameServer + "/findfriend", NetCmd.MSG_GPSFINDOPEN, callback, "longitude", Longitude, "latitude", Latitude, "city", cityCode);
    }
    public void YaoGetUser(System.Action<UsersNearby, RetErrorMsg> callback, int time)
    {
        NetManager.instance.NeedLoading = false;
        NetManager.instance.httpRequest<UsersNearby, RetErrorMsg>(GameServer + "/findfriend", NetCmd.MSG_GPSFINDFRIEND, callback, "time", time);
    }
    public void YaoUpdateTime(System.Action<RetErrorMsg> callback)
    {
        NetManager.instance.NeedLoading = false;
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/findfriend", NetCmd.MSG_GPSUPFINDTIME, callback);
    }

    /// <summary>
    /// Radar open request mirroring YaoOpen but with the map-finder command. SetGPSInfo calls both
    /// with a null callback.
    /// </summary>
    public void RadarOpen(System.Action<RetErrorMsg> callback, string Latitude, string Longitude, string cityCode)
    {
        NetManager.instance.NeedLoading = false;
        NetManager.instance.httpRequest<usercmd.RetErrorMsg>(GameServer + "/findfriend", NetCmd.MSG_DITUFINDOPEN, callback, "longitude", Longitude, "latitude", Latitude, "city", cityCode);
    }
    public void RadarGetUser(System.Action<UsersNearby, RetErrorMsg> callback)
    {
        NetManager.instance.NeedLoading = false;
        NetManager.instance.httpRequest<UsersNearby, RetErrorMsg>(GameServer + "/findfriend", NetCmd.MSG_DITUFINDFRIEND, callback);
    }
    public void RadarClosed(System.Action<RetErrorMsg> callback = null)
    {
        NetManager.instance.NeedLoading = false;
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/findfriend", NetCmd.MSG_DITUFINDCLOSE, callback);
    }

    /// <summary>
    /// Wraps the callback so a null one is never invoked. The id list string and type are sent
    /// unchanged.
    /// </summary>
    public void BatchAddFollow(System.Action<usercmd.BatchAddFollowRet, RetErrorMsg> callback, string uids,int type=0)
    {
        var delegateCallBack = new System.Action<usercmd.BatchAddFollowRet, usercmd.RetErrorMsg>((info, err) =>
        {

            if (callback != null)
                callback(info, err);
        });
        
        NetManager.instance.httpRequest<usercmd.BatchAddFollowRet, usercmd.RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_BATCH_ADD_FOLLOW, delegateCallBack, "uids", uids, "type", type);
    }

    /// <summary>
    /// Asks the finder service for the room address of `uid`.
    /// </summary>
    public void FFJoinGame(System.Action<YaoJoinGame, RetErrorMsg> callback, ulong uid)
    {
        NetManager.instance.httpRequest<YaoJoinGame, RetErrorMsg>(GameServer + "/findfriend", NetCmd.MSG_GETUSERADDR, callback,"uid", uid);
    }


    public void GetPreTeamMemList(System.Action<usercmd.RetPreTeamMemList, usercmd.RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<usercmd.RetPreTeamMemList, usercmd.RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_PRETEAM_MEMLIST, callback);
    }


    public void GetUserBaseInfo(System.Action<RetUserBaseInfo, RetErrorMsg> callback, string acc)
    {
        NetManager.instance.httpRequest<RetUserBaseInfo, RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_GET_BASE_INFO, callback, "a", acc);
    }

    public void GetUserBaseInfo(System.Action<RetUserBaseInfo, RetErrorMsg> callback, ulong id)
    {
        NetManager.instance.httpRequest<RetUserBaseInfo, RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_GET_BASE_INFO, callback, "u", id);
    }




    //修改手机绑定
    public void ChangetelAskTel(System.Action<UserTel, RetErrorMsg> callback)
    {
        // Phone-change steps share the "/changetel" path and differ only by command and fields.
        NetManager.instance.httpRequest<UserTel, RetErrorMsg>(GameServer + "/changetel", NetCmd.MSG_CHANGEGET_TEL_GET, callback);
    }

    public void ChangetelAskChangeTel(System.Action<RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/changetel", NetCmd.MSG_CHANGEGET_TEL_REQ, callback);
    }

    public void ChangetelChangeTelFirstCode(System.Action<RetErrorMsg> callback,string code)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/changetel", NetCmd.MSG_CHANGEGET_TEL_OLDCODE, callback, "code", code);
    }
    public void ChangetelAskSecondCode(System.Action<RetErrorMsg> callback,string tel)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/changetel", NetCmd.MSG_CHANGEGET_TEL_NEWCODE, callback, "tel", tel);
    }
    public void ChangetelCheckBindTel(System.Action<RetErrorMsg> callback, string tel)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/changetel", NetCmd.MSG_CHANGEGET_TEL_CODECHECK, callback, "tel", tel);
    }
    public void ChangetelChangeTelSecondCode(System.Action<RetErrorMsg> callback,string code,string dev , string oldCode)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/changetel", NetCmd.MSG_CHANGEGET_TEL_NEW, callback, "code",code,"dev",dev,"oldCode", oldCode);
    }

    #region PBE

    public void PbesurveyPbeRight(System.Action<UserPbeRight, RetErrorMsg> callback)
    {
        // Survey calls share the "/pbesurvey" path.
        NetManager.instance.httpRequest<UserPbeRight, RetErrorMsg>(GameServer + "/pbesurvey", NetCmd.MSG_PBESURVEY_GET,callback);
    }

    public void PbesurveyPbeRightAnswer(System.Action<RetErrorMsg> callback,string r)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/pbesurvey", NetCmd.MSG_PBESURVEY_REWARDED, callback,"r",r);
    }

    public void PbesurveyPbeSureyAnswer(System.Action<RetErrorMsg> callback,string answer)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/pbesurvey", NetCmd.MSG_PBESURVEY_SURVEY, callback, "answer", answer);
    }

    public void PbesurveyPbeRightCode(System.Action<PbeCode, RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<PbeCode, RetErrorMsg>(GameServer + "/pbesurvey", NetCmd.MSG_PBESURVEY_CODE, callback);
    }

    #endregion

    public void GetRetRoomMatchList(System.Action<RetRoomMatchList, RetErrorMsg> callback, string roomid)
    {
        NetManager.instance.httpRequest<RetRoomMatchList, RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_ROOM_MATCH_LIST, callback, "s", roomid);
    }

    #region《账户信息+绑定手机》
    /// <summary>
    /// 绑定手机-1
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="tel"></param>
    public void AccoptCheckBindTel(System.Action<RetErrorMsg> callback, string tel)
    {
        // Account and phone binding calls share the "/accopt" path.
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/accopt", NetCmd.MSG_ACCOPT_BIND_TEL_CHECK, callback, "tel", tel);
    }

    /// <summary>
    /// 绑定手机-发送手机验证
    /// </summary>
    /// <param name="callback"></param>
    public void AccoptAskBindCode(System.Action<RetErrorMsg> callback,string tel)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/accopt", NetCmd.MSG_ACCOPT_BIND_TEL_CODE, callback, "tel", tel);
    }

    /// <summary>
    /// 绑定手机-提交绑定
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="code"></param>
    /// <param name="dev"></param>
    /// <param name="tel"></param>
    /// <param name="p"></param>
    public void AccoptBindTel(System.Action<RetErrorMsg> callback, string code, string dev, string tel,string p)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/accopt", NetCmd.MSG_ACCOPT_BIND_TEL_SUBMIT, callback, "code", code, "dev", dev,"tel",tel,"p",p);
    }

    /// <summary>
    /// 用户账户信息界面
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="dev"></param>
    public void AccoptAskChangeAccount(System.Action<RetAskChangeAcc, RetErrorMsg> callback, string dev)
    {
        NetManager.instance.httpRequest<RetAskChangeAcc, RetErrorMsg>(GameServer + "/accopt", NetCmd.MSG_ASK_CHANGE_ACCOUNT, callback,"dev",dev);
    }

    /// <summary>
    /// 账户信息-检查账户是否有效
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="name"></param>
    public void AccoptCheckAccount(System.Action<CheckAccountRet, RetErrorMsg> callback, string name)
    {
        NetManager.instance.httpRequest<CheckAccountRet, RetErrorMsg>(GameServer + "/accopt", NetCmd.MSG_ACCOPT_CHECK_ACCOUNT, callback, "name", name);
    }

    /// <summary>
    /// 账户信息-修改账户
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="name"></param>
    /// <param name="dev"></param>
    public void AccoptChangeAccount(System.Action<RetErrorMsg> callback, string name,string dev)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/accopt", NetCmd.MSG_ASK_CHANGE_ACCOUNT_SUBMIT, callback, "name", name,"dev",dev);
    }

    /// <summary>
    /// 账户信息-发送手机验证码
    /// </summary>
    /// <param name="callback"></param>
    public void AccoptAskTelCode(System.Action<RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/accopt", NetCmd.MSG_ASK_TEL_CODE, callback);
    }

    /// <summary>
    /// 账户信息-提交手机验证
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="dev"></param>
    /// <param name="code"></param>
    public void AccoptSubmitTelCode(System.Action<RetErrorMsg> callback, string dev,string code)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/accopt", NetCmd.MSG_SUBMIT_TEL_CODE, callback,"dev",dev ,"code", code);
    }

    /// <summary>
    /// 账户信息-修改用户密码
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="oldStr"></param>
    /// <param name="newStr"></param>
    public void AccoptChangePasswd(System.Action<RetErrorMsg> callback, string oldStr,string newStr)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/accopt", NetCmd.MSG_ASK_CHANGE_PWD_SUBMIT, callback, "old", oldStr,"new",newStr);
    }

    /// <summary>
    /// 修改密码-获取验证码
    /// </summary>
    /// <param name="callback"></param>
    public void AskChangePwdCode(System.Action<RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/accopt", NetCmd.MSG_ASK_CHANGE_PWD_CODE, callback);
    }

    public void CheckChangePwdCode(System.Action<RetErrorMsg> callback, string dev, string code)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/accopt", NetCmd.MSG_ASK_CHANGE_PWD_CODECHECK, callback, "dev", dev, "code", code);
    }



    public void SubmitNewPwd(System.Action<RetErrorMsg> callback, string code, string passwd)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/accopt", NetCmd.MSG_ASK_CHANGE_PWD_NEW, callback, "code", code, "passwd", passwd);
    }
    #endregion

    #region 帐户找回

    public void ReqAuthCode(System.Action<RetErrorMsg> callback, string d, string tel)
    {
        // Account recovery uses httpRequestNoLogin instead of httpRequest, on the "/account" path.
        NetManager.instance.httpRequestNoLogin<RetErrorMsg>(GameServer + "/account", NetCmd.MSG_REQ_AUTHCODE, callback, "d", d, "tel", tel);
    }

    public void ReqResetPassword(System.Action<RetResetPassword, RetErrorMsg> callback, string d, string tel, string code, string p)
    {
        NetManager.instance.httpRequestNoLogin<RetResetPassword, RetErrorMsg>(GameServer + "/account", NetCmd.MSG_REQ_RESETPASSWORD, callback, "d", d, "tel", tel, "code", code, "p", p);
    }

    #endregion

    #region 禁言
    //禁言
    public void ToBanVoice(System.Action<RetErrorMsg> callback, ulong pid, uint rid)
    {
        // Voice ban and unban name the player and room, and both go to the account endpoint.
        NetManager.instance.httpRequest<RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_TO_BANVOICE, callback, "u", pid, "rid", rid);
    }
    //解禁言
    public void ToUnBanVoice(System.Action<RetErrorMsg> callback, ulong pid, uint rid)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_TO_UNBANVOICE, callback, "u", pid, "rid", rid);
    }
    #endregion

    #region 召回
    public void RetRecallList(System.Action<RetRecallList, RetErrorMsg> callback)
    {
        // Recall calls share the "/recall" path.
        NetManager.instance.httpRequest<RetRecallList, RetErrorMsg>(GameServer + "/recall", NetCmd.MSG_RET_RECALL_LIST, callback);
    }
    public void RetRecallReward(System.Action<RetRecallReward, RetErrorMsg> callback, ulong id)
    {
        NetManager.instance.httpRequest<RetRecallReward, RetErrorMsg>(GameServer + "/recall", NetCmd.MSG_RET_RECALL_REWARD, callback, "u", id);

    }
    //SET_RECALL_USER
    public void SetRecallUser(System.Action<RetErrorMsg> callback, ulong id)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/recall", NetCmd.MSG_SET_RECALL_USER, callback, "u", id);

    }
    //        VIEW_RECALL_LIST 
    public void ViewRecallList(System.Action<RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/recall", NetCmd.MSG_VIEW_RECALL_LIST, callback);
    }
    #endregion

    #region 排位赛
    public void RetLadderInfo(System.Action<usercmd.RetLadderInfoList, usercmd.RetErrorMsg> callback, ulong id)
    {
        // Same command as the string overload. The id goes under "u", as a number here and as an
        // id list string there.
        NetManager.instance.httpRequest<usercmd.RetLadderInfoList, usercmd.RetErrorMsg>(GameServer + "/ladder", NetCmd.MSG_RET_LADDER_INFO, callback, "u", id);
    }


    public void RetLadderInfo(System.Action<RetLadderInfoList, RetErrorMsg> callback, string idlist)
    {
        NetManager.instance.httpRequest<RetLadderInfoList, RetErrorMsg>(GameServer + "/ladder", NetCmd.MSG_RET_LADDER_INFO, callback, "u", idlist);
    }

    public void UseGuardBar(System.Action<RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/ladder", NetCmd.MSG_USE_GUARDBAR, callback);
    }


    public void RetGetForceFollow(System.Action<RetGetForceFollow, RetErrorMsg> callback, ulong ID)
    {
        NetManager.instance.httpRequest<RetGetForceFollow, RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_GET_FORCE_FOLLOW, callback, "u", ID);
    }
    public void GetInterestList(System.Action<RetInterestList, RetErrorMsg> callback, int currPage)
    {
        NetManager.instance.httpRequest<RetInterestList, RetErrorMsg>(HttpAMsgURL, NetCmd.MSG_INTEREST, callback, "i", currPage);
    }
    public void RetCorpCupRank(System.Action<CorpList, RetErrorMsg> callBack, int type)
    {
        // Corp cup ranking filtered by the chosen city. The fans ranking below sends no city.
        NetManager.instance.httpRequest<CorpList, RetErrorMsg>(GameServer + "/corps", NetCmd.MSG_RET_CORPCUPS_LIST, callBack, "type", type, "location", ChangeCityPopPanel.CurLocation);
    }

    public void RetCorpFansRank(System.Action<CorpList, RetErrorMsg> callBack, int type)
    {
        NetManager.instance.httpRequest<CorpList, RetErrorMsg>(GameServer + "/corps", NetCmd.MSG_RET_CORPFANS_LIST, callBack, "type", type);
    }

    #endregion

    public void RetWatchGetPlayerList(System.Action<WatchedPlayerList, RetErrorMsg> callBack, ulong roomid, string idlist)
    {
        // Watch channel lists share the "/watchchannel" path and take a room id with an id list.
        NetManager.instance.httpRequest<WatchedPlayerList, RetErrorMsg>(GameServer + "/watchchannel", NetCmd.MSG_RET_WATCHED_PLAYERLIST, callBack, "roomid", roomid, "idlist", idlist);
    }
    //战队赛
    public void RetWatchGetCorpList(System.Action<PlayerCorpList, RetErrorMsg> callBack, ulong roomid, string corpid)
    {
        NetManager.instance.httpRequest<PlayerCorpList, RetErrorMsg>(GameServer + "/watchchannel", NetCmd.MSG_RET_WATCHED_CORPLIST, callBack, "roomid", roomid, "corpid", corpid);
    }

    //每日、每周、每月热播排行榜玩家
    public void RetWatchGetHotPlayers(System.Action<HotGameRoom, RetErrorMsg> callBack, ulong roomid, string idlist)
    {
        NetManager.instance.httpRequest<HotGameRoom, RetErrorMsg>(GameServer + "/watchchannel", NetCmd.MSG_RET_HOT_LIST, callBack, "roomid", roomid, "idlist", idlist);
    }

    //主播列表
    public void RetWatchGetAnchorList(System.Action<AncherPlayerList, RetErrorMsg> callBack, ulong roomid, string idlist)
    {
        NetManager.instance.httpRequest<AncherPlayerList, RetErrorMsg>(GameServer + "/watchchannel", NetCmd.MSG_RET_ANCHER_LIST, callBack, "roomid", roomid, "idlist", idlist);
    }



    //////////////////////////////////第四期//////////////
    //请求地主的宝箱
    public void HttpReqNewBoxList(System.Action<RetNewBoxList, RetErrorMsg> callBack)
    {
        //发送请求
        NetManager.instance.httpRequest<RetNewBoxList, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RET_NEW_BOX_LIST, callBack);
    }
    //请求打开宝箱
    public void HttpReqOpenNewBox(System.Action<RetErrorMsg> callBack, uint idx)
    {
        //发送请求
        NetManager.instance.httpRequest<RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_OPEN_NEW_BOX, callBack, "idx", idx);
    }
    //加速
    public void HttpReqClrNewBoxCd(System.Action<RetClrNewBoxCd, RetErrorMsg> callBack, uint idx, uint type)
    {
        // Speeding up a box names its slot index and the type of speed-up.
        Debuger.Log("HttpReqClrNewBoxCd" + idx);
        //发送请求
        NetManager.instance.httpRequest<RetClrNewBoxCd, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_CLR_NEW_BOX_CD, callBack, "idx", idx, "t", type);
    }
    //领取奖励
    public void HttpReqRecvNewBox(System.Action<RetRecvNewBox, RetErrorMsg> callBack, uint idx)
    {
        //发送请求
        NetManager.instance.httpRequest<RetRecvNewBox, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RECV_NEW_BOX, callBack, "idx", idx);
    }
    //团队宝箱
    public void HttpReqTeamBoxInfo(System.Action<RetTeamBoxInfo, RetErrorMsg> callBack, uint idx)
    {
        NetManager.instance.httpRequest<RetTeamBoxInfo, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RET_TEAM_BOX_INFO, callBack, "idx", idx);
    }
    //黑店
    public void HttpReqBlackShopList(System.Action<RetBlackShopList, RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest<RetBlackShopList, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_GET_BSHOP_LIST, callBack);
    }
    //买宝箱
    public void HttpReqBuyStoneBox(System.Action<RetBuyStoneBox, RetErrorMsg> callBack, int id)
    {
        NetManager.instance.httpRequest<RetBuyStoneBox, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_BUY_SBOX, callBack, "id", id);
    }
    //开真宝箱
    public void HttpReqpenZhenBox(System.Action<RetOpenZhenBox, RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest<RetOpenZhenBox, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_OPEN_ZBOX, callBack);
    }
    //领取公告奖励
    public void HttpReqGetNoticeAward(System.Action<RetErrorMsg> callBack, string id, string version)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RECV_NOTICE_BOX, callBack, "id", id, "d", version);
    }
    //解锁大礼包
    public void HttpReqUnLockNewBox(System.Action<RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_UNLOCK_NEW_BOX, callBack);
    }

    //送礼物
    public void RetSendGift(System.Action<RetErrorMsg> callBack,int type, ulong toid, string roomaddr, uint roomid)
    {
        // Gift calls share the "/gift" path. Command MSG_OPEN_BOX there differs from the widget
        // box call of the same name on the message endpoint.
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/gift", NetCmd.MSG_SEND_GIFT, callBack, "type", type, "toid", toid, "roomaddr", roomaddr, "roomid", roomid);
    }
    //打开宝箱
    public void RetOpenBox(System.Action<RetErrorMsg> callBack,uint roomid, ulong toid)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/gift", NetCmd.MSG_OPEN_BOX, callBack, "roomid", roomid, "toid", toid);
    }
    //礼物总数
    public void RetGiftSum(System.Action<RetGiftSum, RetErrorMsg> callBack, ulong toid)
    {
        NetManager.instance.httpRequest<RetGiftSum, RetErrorMsg>(GameServer + "/gift", NetCmd.MSG_GIFT_SUM, callBack, "toid",toid);
    }
    //送礼物记录
    public void RetGiftList(System.Action<RetGiftList, RetErrorMsg> callBack, ulong toid, int type)
    {
        NetManager.instance.httpRequest<RetGiftList, RetErrorMsg>(GameServer + "/gift", NetCmd.MSG_RET_GIFT_LIST, callBack, "toid", toid, "type", type);
    }
    //打开宝箱
    public void RetGiftOpenBox(System.Action<RetOpenBox, RetErrorMsg> callBack,uint roomid, ulong toid, long index)
    {
        NetManager.instance.httpRequest<RetOpenBox, RetErrorMsg>(GameServer + "/gift", NetCmd.MSG_OPEN_BOX, callBack, "roomid", roomid, "toid", toid, "index", index);
    }
    //领取用户总数据
    public void RetGetUserSumInfo(System.Action<RetUserSumInfo, RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest<RetUserSumInfo, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RET_USER_SUM_INFO, callBack);
    }
    //开通VIP

    public void HttpReqOpenVip(System.Action<RetOpenVip, RetErrorMsg> callBack,int id)
    {
        // Always requests one unit of the chosen VIP item.
        NetManager.instance.httpRequest<RetOpenVip, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_OPEN_VIP, callBack, "id", id, "num", 1);
    }
    //获取VIP信息
    public void HttpReqVipInfo(System.Action<RetVipInfo, RetErrorMsg> callBack)
    {
        // UINetData is updated before the caller's callback, which may be null.
        var delegateCallBack = new System.Action<RetVipInfo, RetErrorMsg>((info, err) =>
        {
            UINetData.Instance.UpdateVipInfo(info, err);
            if (callBack != null)
                callBack(info, err);
        });
        NetManager.instance.httpRequest<RetVipInfo, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_VIP_INFO, delegateCallBack);
    }
    //领取礼包

    public void HttpRecvVipBox(System.Action<RetRecvVipBox, RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest<RetRecvVipBox, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RECV_BOX, callBack);
    }
    //获取被订阅者的状态
    public void RetSubscribeDynamic(System.Action<RetErrorMsg> callBack, int login, int game, ulong toid)
    {
        // Subscription settings share the "/subscribe" path.
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer+"/subscribe", NetCmd.MSG_SUBSCRIBE_DYNAMIC, callBack, "login", login, "game", game, "toid", toid);
    }
    //查询是否订阅

    public void RetCheckSubRelation(System.Action<SubType, RetErrorMsg> callBack, ulong toid)
    {
        NetManager.instance.httpRequest<usercmd.SubType, usercmd.RetErrorMsg>(GameServer + "/subscribe", NetCmd.MSG_CHECK_SUBSCRIBE, callBack, "toid", toid);
    }




    //Adapter  支付方式
    //　Channel_id  充值渠道ID 
    //　Amount      充值数量
    //　Os_type     操作系统类型(ios-0, android-1)
    //　Product_id  充值商品ID
    //　Product_name     商品名称
    //　Device_type      设备型号
    //　Device_udid      设备标示 udid
    //　Extra            用户需要透传的参数
    //　Os_version       系统版本号(某些渠道的支付sdk传递此参数)
    //　Vendor_params    用户需要透传的参数，原样返回给游戏开发者

    public void PayGetOrder(System.Action<ReqGetOrder, RetErrorMsg> callBack, string Adapter, string Channel_id, int Amount,
        int Os_type, string Product_id, string Product_name, string Device_type, string Device_udid, string Extra,
        string Os_version, string Vendor_params)
    {
        // Order creation on the pay server with loading UI off. Every field is sent unchanged
        // under its own name.
        NetManager.instance.NeedLoading = false;
        NetManager.instance.httpRequest<ReqGetOrder, RetErrorMsg> (PayServer + "/pay", NetCmd.MSG_REQ_ORDER, callBack, "Adapter", Adapter, "Channel_id", Channel_id, "Amount", Amount, "Os_type", Os_type, "Product_id", Product_id, "Product_name", Product_name, "Device_type", Device_type, "Device_udid", Device_udid, "Extra", Extra, "Os_version", Os_version, "Vendor_params", Vendor_params);
    }
    //订单收集
    //            order_id，订单ID
    //            receipt，苹果离线小票
    //            device_udid，设备ID
    public void IOSPayResult(System.Action<RetErrorMsg> callBack, string order_id, string receipt, string device_udid)
    {
        NetManager.instance.NeedLoading = false;
        NetManager.instance.httpRequest<RetErrorMsg>(PayServer + "/pay", NetCmd.MSG_REQ_IOS_RESULT, callBack, "order_id", order_id, "receipt", receipt, "device_udid", device_udid);
    }
    //查询订单结果
    //            OrderId, 订单ID,数字, 必填项
    public void ReqGetPayResult(System.Action<RetGetResult, RetErrorMsg> callBack,string order_id)
    {
        NetManager.instance.NeedLoading = false;
        // Pay result lookup with loading UI off. PayGetResult calls it with the stored order id.
        NetManager.instance.httpRequest<RetGetResult, RetErrorMsg>(PayServer + "/pay", NetCmd.MSG_REQ_Result, callBack, "OrderId", order_id);
    }

    public void RetSnsDataSet(System.Action< RetErrorMsg> callBack, int t = 1,int v=0)
    {
        // Sns setting change on "/set", with type 1 and value 0 by default.
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/set", NetCmd.MSG_RET_SET, callBack, "t", t, "v", v);
    }

    public void RetGetGamePond(System.Action<RetGetGamePond, RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest<RetGetGamePond, RetErrorMsg>(HttpGMsgURL, NetCmd.MSG_RET_ROOM_GET_MONEY, callBack);
    }

    public void BuyEMoneyInfo(System.Action<RetBuyEMoneyInfo, RetErrorMsg> callBack, int type)
    {
        // Buy-money info and purchase share "/buymoney".
        NetManager.instance.httpRequest<RetBuyEMoneyInfo, RetErrorMsg>(GameServer + "/buymoney", NetCmd.MSG_RET_BUY_INFO,callBack,"type",type);
    }

    public void ReqBuyEMoney(System.Action<RetErrorMsg> callBack)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(GameServer + "/buymoney", NetCmd.MSG_REQ_BUY_EMONEY, callBack);
    }


    #region 消息回复

    //拿最新数据
    public void RetNextMessage(System.Action<RetMyMessageReplies, RetErrorMsg> callback, string mid, int num=-10)
    {
        // This overload and GetNewMessages below send the same command and differ only in the
        // default direction of `num`: -10 here and 10 there.
        NetManager.instance.httpRequest<RetMyMessageReplies, RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_RET_ALL_MYREPLIE, callback,"mid", mid,"num", num);
    }
    
    public void GetNewMessages(System.Action<RetMyMessageReplies, RetErrorMsg> callback, string mid, int num = 10)
    {
        NetManager.instance.httpRequest<RetMyMessageReplies, RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_RET_ALL_MYREPLIE, callback, "mid", mid, "num", num);
    }

    public void RetCleanMsgRep(System.Action<RetErrorMsg> callback, string mid)
    {

    }

    public void RetNewMsgReplies(System.Action<RetNewMsgRepliesFlag, RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<RetNewMsgRepliesFlag, RetErrorMsg>(HttpSMsgURL, NetCmd.MSG_RET_NEW_REPLY, callback);
    }



    #endregion

    #region 战队

    public void GetCorpInfo(System.Action<CorpInfo, RetErrorMsg> callback, ulong cid)
    {
        // Corp requests use HttpCorpsURL, the game server base plus "/corps".
        NetManager.instance.httpRequest<CorpInfo, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_GET_CORP_INFO, callback, "cid", cid);
    }


    public void GetCorpInviting(System.Action<CorpInviting, RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<CorpInviting, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_GET_CORP_INVITING, callback);
    }

    public void CheckCorpName(System.Action<RetErrorMsg> callback, string cname)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CHECK_CORP_NAME, callback, "n", cname);
    }

    public void CreateCorp(System.Action<CorpInfo, RetErrorMsg> callback, string cname, int icon)
    {
        NetManager.instance.httpRequest<CorpInfo, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CREATE_CORP, callback, "n", cname, "logo", icon);
    }

    public void GetCorpMembersList(System.Action<RetCorpMembersList, RetErrorMsg> callback, ulong cid, int min = 0, int max = 9,int state=0)
    {
        // Member page sent as "min,max", "0,9" with the defaults, together with a state filter.
        NetManager.instance.httpRequest<RetCorpMembersList, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_GET_CORP_MEMBER_LIST, callback, "cid", cid, "p", string.Format("{0},{1}", min, max),"state",state);
    }

    public void GetFollowListJoineCorp(System.Action<RetCorpMembersList, RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<RetCorpMembersList, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_GET_CORP_JOIN_LIST, callback);
    }

    /// <summary>
    /// Joins ids with '|'. For example, [5,7,9] becomes "5|7|9". The list must hold at least one
    /// id, because the first element is read without a check.
    /// </summary>
    public void InviteCreateCorp(System.Action<RetErrorMsg> callback, ulong cid, List<ulong> uidlist)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(uidlist[0].ToString());
        for (int i = 1; i < uidlist.Count; i++)
        {
            sb.Append("|" + uidlist[i].ToString());
        }
        NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_PRE_INVITE, callback, "cid", cid, "uid", sb.ToString());
    }

    public void AgreeToCreateCorp(System.Action<RetErrorMsg> callback, ulong cid, uint agree)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_PRE_AGREE, callback, "cid", cid, "agree", agree);
    }
    public void AgreeToJoinCorp(System.Action<RetErrorMsg> callback, ulong cid, uint agree)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_INVITE_AGREE, callback, "cid", cid, "agree", agree);
    }

    public void ExitCorp(System.Action<RetErrorMsg> callback, ulong cid)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_EXIT, callback, "cid", cid);
    }

    public void UpdateCorpDesc(System.Action<RetErrorMsg> callback, string desc)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_UPDATE_CORP_DESC, callback, "desc", desc);
    }

    public void InviteJoinCorp(System.Action<RetErrorMsg> callback, ulong id, ulong cid)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_INVITE, callback, "uid", id, "cid", cid);
    }

    /// <summary>
    /// Same '|' joining as InviteCreateCorp, with the same need for a non-empty list.
    /// </summary>
    public void InviteJoinCorp(System.Action<RetErrorMsg> callback, List<ulong> id, ulong cid)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(id[0].ToString());
        for (int i = 1; i < id.Count; i++)
        {
            sb.Append("|" + id[i].ToString());
        }
        NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_INVITE, callback, "uid", sb.ToString(), "cid", cid);
    }

    public void KickCorpMembers(System.Action<RetErrorMsg> callback, ulong cid, ulong id)
    {
        // The member to remove goes under "mid" and the corp under "cid".
        NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_FIRE_CORP_MEMBER, callback, "mid", id, "cid", cid);
    }

    public void RetCorpLeaveMessage(System.Action<RetErrorMsg> callBack, ulong id, string content)// 留言
    {
        // Corp board messages reuse the player board commands and target the corp with "cid".
        NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_SND_MSG, callBack, "cid", id, "t", content);
    }

    public void RetCorpReplayMessage(System.Action<RetErrorMsg> callBack, string mid, string content)// 回复留言
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_REPLAY_MSG, callBack, "mid", mid, "t", content);
    }
    
    public void RetCorpDeleteMessage(System.Action<RetErrorMsg> callBack, string mid)// 删除留言
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_DEL_MSG, callBack, "mid", mid);
    }

    public void RetCorpAddMesStar(System.Action<RetErrorMsg> callBack, string mid)// 留言点赞
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_ADD_MES_STAR, callBack, "mid", mid);
    }
    
    public void RetCorpDelMsgStar(System.Action<RetErrorMsg> callBack, string mid)// 取消赞
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_DEL_MSG_STAR, callBack, "mid", mid);
    }

    public void RetCorpNextMessage(System.Action<RetRecentMessages, RetErrorMsg> callback, ulong id, string mid)
    {
        NetManager.instance.httpRequest<RetRecentMessages, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_RET_NEXT_MSG, callback, "cid", id, "mid", mid);
    }

    public void GetCorpNewMessages(System.Action<RetNewMessages, RetErrorMsg> callback, ulong id, string mid)
    {
        NetManager.instance.httpRequest<RetNewMessages, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_RET_NEW_MSG, callback, "cid", id, "mid", mid);
    }

    public void GetCorpTopMessages(System.Action<RetGetTopMessages, RetErrorMsg> callback, ulong id)
    {
        NetManager.instance.httpRequest<RetGetTopMessages, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_GET_TOP_MSG, callback, "cid", id);
    }

    public void GetCorpHonour(System.Action<CorpCupsHistory, RetErrorMsg> callback, ulong cid)
    {
        NetManager.instance.httpRequest<CorpCupsHistory, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_GET_CORP_CUPS, callback, "cid", cid);
    }



    public void UpdateCorpLogo(System.Action<RetErrorMsg> callback, ulong cid, string logo, int classiclogo = 0)
    {
        // Custom logo path and classic logo id go together, and classiclogo defaults to 0.
        NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_UPDATE_CORP_LOGO, callback, "cid", cid, "p", logo, "logoid", classiclogo);
    }

    public void RetCorpPhotoList(System.Action<RetPhotoList, RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<RetPhotoList, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_RET_PHOTO_LIST, callback);
    }

    /// <summary>
    /// One flag picks the add-fan or remove-fan command for the corp.
    /// </summary>
    public void HttpFansCorp(bool addfans, ulong cid, System.Action<RetErrorMsg> callback)
    {
        if (addfans)
        {

            NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_ADD_CORP_FANS, callback, "cid", cid);
        }
        else
        {

            NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_DEL_CORP_FANS, callback, "cid", cid);
        }
    }

    public void HttpFansCorpList(System.Action<CorpList, RetErrorMsg> callback, int start, int count)
    {
        NetManager.instance.httpRequest<CorpList, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_FANS_LIST, callback, "start", start, "num", count);
    }

    public void ChangeCorpLeader(System.Action<RetErrorMsg> callback, ulong toid)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_CHANGE_LEADER, callback, "toid", toid);
    }

    public void GetCorpRoutineNum(System.Action<CorpRoutineNum, RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<CorpRoutineNum, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_ROUTINE_NUM, callback);
    }

    public void GetCorpRoutine(System.Action<CorpRoutineList, RetErrorMsg> callback, ulong startid, int num, ulong cid)
    {
        // Routine page starting at `startid` with `num` entries for corp `cid`.
        NetManager.instance.httpRequest<CorpRoutineList, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_ROUTINELIST, callback, "startid", startid,
            "num", num, "cid", cid);
    }

    public void RoutineReply(System.Action<RetErrorMsg> callback, ulong rid, ulong type, int agree, ulong uid, ulong cid)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_ROUTINEREPLY, callback, "rid", rid, "type", type,
            "agree", agree, "uid", uid, "cid", cid);
    }

    public void GetCorpRecommend(System.Action<CorpRecommendInfo, RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<CorpRecommendInfo, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_RECOMMEND, callback);
    }

    public void CheckCorpWeekReward(System.Action<CorpWeekTargetReward, RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<CorpWeekTargetReward, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_WEEK_REWARD_CHECK, callback);
    }

    public void GetCorpWeekReward(System.Action<RetOpenBox, RetErrorMsg> callback, uint week)
    {
        NetManager.instance.httpRequest<RetOpenBox, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_WEEK_REWARD, callback, "week", week);
    }

    public void DistributeRewardBox(System.Action<RetErrorMsg> callback, ulong toid, uint num)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_GIVE_REWARD, callback, "toid", toid, "num", num);
    }

    public void CorpFansList(System.Action<RetFansList, RetErrorMsg> callback, uint start, uint num)
    {
        NetManager.instance.httpRequest<RetFansList, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_PRE_FANS, callback, "start", start, "num", num);
    }

    public void CorpSearch(System.Action<CorpList, RetErrorMsg> callback, int start, int num, string sname)
    {
        NetManager.instance.httpRequest<CorpList, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_PRE_SEARCH, callback, "start", start, "num", num, "name", sname);
    }

    public void GetUserCorpTips(System.Action<UserCorpTips, RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<UserCorpTips, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_TIPS, callback);
    }

    public void GetUserCorpInfo(System.Action<UserCorpInfo, RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<UserCorpInfo, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_USER_CORP_INFO, callback);
    }

    public void AskJoinCorp(System.Action<RetErrorMsg> callback, ulong corpid)
    {
        NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_USER_ASK_JOIN, callback, "cid", corpid);
    }

    public void AskJoinCorpNum(System.Action<AskJoinCorpUserCnt, RetErrorMsg> callback)
    {
        NetManager.instance.httpRequest<AskJoinCorpUserCnt, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_ASK_USER_NUM, callback);
    }

    public void GetAskJoinCorpList(System.Action<AskJoinCorpList, RetErrorMsg> callback, ulong askid, int num)
    {
        NetManager.instance.httpRequest<AskJoinCorpList, RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_ASK_USER_PRE, callback, "askid", askid, "num", num);
    }

    public void AgreeAskJoinCorp(System.Action<RetErrorMsg> callback, ulong askid, int yes = 1)
    {
        // Answers a join request, agreeing by default with 1.
        NetManager.instance.httpRequest<RetErrorMsg>(HttpCorpsURL, NetCmd.MSG_CORP_ASK_USER_OPT, callback, "askid", askid, "agree", yes);
    }



    #endregion


    //////////Team////////////
    public void NetManagerTeamInit()
    {
        NetManager.instanceTeam.HaertTimeScale = 3;
        NetManager.instanceTeam.listenClose(OnLostTeamConnect);
        var messageData = NetManager.instanceTeam.getTcpMessageData;
        //登录返回
        messageData.RegHandle<RetTeamLogin>(NetCmd.MSG_TEAM_LOGIN, OnLoginTeamSever);
        messageData.RegHandle<RetOnlineFriendList>(NetCmd.MSG_TEAM_ONLINE_FRIEND, OnRetOnlineFriendList);
        messageData.RegHandle<RetTeamInvite>(NetCmd.MSG_TEAM_INVITE, OnRetTeamInvite);
        messageData.RegHandle<RetDoInvite>(NetCmd.MSG_TEAM_DO_INVITE, OnRetDoInvite);
        messageData.RegHandle<RetTeamInviteList>(NetCmd.MSG_TEAM_LIST, OnRetTeamInviteList);
        messageData.RegHandle<RetStartGame>(NetCmd.MSG_TEAM_START_GAME, OnRetStartGame); 
        messageData.RegHandle<RetDissolveTeam>(NetCmd.MSG_TEAM_DISSOLVE, OnRetDissolveTeam); 
        messageData.RegHandle<RetChangeName>(NetCmd.MSG_TEAM_CHANGE_NAME, OnRetChangeName);
        messageData.RegHandle<RetTeamKickUser>(NetCmd.MSG_TEAM_KICK_USER, OnRetTeamKickUser); 
        messageData.RegHandle<RetErrorCmd>(NetCmd.MSG_TEAM_ERR, OnRetErrorCmd);
        messageData.RegHandle<usercmd.RetSendNotice>(NetCmd.MSG_TEAM_SEND_NOTICE, OnRetSendNotice);
        messageData.RegHandle<usercmd.RetStopNotice>(NetCmd.MSG_TEAM_STOP_NOTICE, OnRetStopNotice);
        // Heartbeat reply by raw id 10, the same id CheckTeamNet sends.
        messageData.RegHandle<ReqHeartBeat>(10, OnSendREqHeartBeat);
        messageData.RegHandle<RetNewbieList>(NetCmd.MSG_TEAM_ONLINE_NEWBIE, OnRetOnlineNewbieList);
        messageData.RegHandle<RetPushMsgCmd>(NetCmd.MSG_TEAM_PUSH_MSG, OnRetPushMsgCmd);
        messageData.RegHandle<RetErrorMsg>(NetCmd.MSG_ROOM_CREATE_OK, OnToCreateRoom);
        messageData.RegHandle<RetSetRoomData>(NetCmd.MSG_ROOM_INFO_OK, OnRetSetRoomData);
        messageData.RegHandle<RetRoomTeamList>(NetCmd.MSG_ROOM_TEAM_LIST, OnRetRoomTeamList);
        messageData.RegHandle<RetRoomInvite>(NetCmd.MSG_ROOM_INVITE, OnRetRoomInvite);
        messageData.RegHandle<RetDoRoomInvite>(NetCmd.MSG_ROOM_DO_INVITE, OnReqDoRoomInvite);
        messageData.RegHandle<RetDissRoom>(NetCmd.MSG_ROOM_DISS, OnDissRoom);
        messageData.RegHandle<RetRChgName>(NetCmd.MSG_ROOM_CHANGE_NAME, OnRetChgName);
        messageData.RegHandle<RetIntoRoom>(NetCmd.MSG_INTO_ROOM, OnRetIntoRoom);
        messageData.RegHandle<RetExitRoom>(NetCmd.MSG_EXIT_ROOM, OnRetExitRoom);
        messageData.RegHandle<RetChangeTeam>(NetCmd.MSG_CHGTEAM, OnRetChangeTeam);
        messageData.RegHandle<RetSetTeamName>(NetCmd.MSG_SET_TEAM_NAME, OnRetSetTeamName);
        messageData.RegHandle<RetTReConnect>(NetCmd.MSG_GET_TEAMROOM_INFO, OnRetTReConnect);
        messageData.RegHandle<RetCorpInfo>(NetCmd.MSG_GET_CORPS_SUCC, OnCreateZhanDuiOk);
        messageData.RegHandle<RetCreateTeam>(NetCmd.MSG_CREATE_TEAM, OnRetCreateTeam);

        messageData.RegHandle<RetTKickUser>(NetCmd.MSG_T_KICK_USER, OnRetTKickUser);
        messageData.RegHandle<RetSetTMemPriv>(NetCmd.MSG_TSET_MEMPRIV, OnRetSetTMemPriv);
        //战队赛
        messageData.RegHandle<RetCreateBattle>(NetCmd.MSG_CREATE_BATTLE, OnReqCreateBattle);
        messageData.RegHandle<RetBattleMemList>(NetCmd.MSG_BATTLE_MEM_LIST, OnReqBattleMemList);
        messageData.RegHandle<RetBattleInvite>(NetCmd.MSG_BATTLE_INVITE, OnReqBattleInvite);
        messageData.RegHandle<RetDoBattleInvite>(NetCmd.MSG_BATTLE_DO_INVITE, OnReqDoBattleInvite);
        messageData.RegHandle<RetBChgName>(NetCmd.MSG_BATTLE_CHANGE_NAME, OnReqBChgName);
        messageData.RegHandle<RetDissBattle>(NetCmd.MSG_BATTLE_DISS, OnReqDissBattle);
        messageData.RegHandle<RetStartBGame>(NetCmd.MSG_BATTLE_START, OnReqStartBGame);
        messageData.RegHandle<RetBReConnect>(NetCmd.MSG_GET_BATTLE_INFO, OnRetBReConnect);
        messageData.RegHandle<ReqBroadGiveGift>(NetCmd.MSG_BROADGIVEGIFT, OnGiveGift);
    }


    /// <summary>
    /// True once the current time reaches OpenTime. OpenTime starts at load time, so the server
    /// counts as open until a check sets a time in the future.
    /// </summary>
    public static bool isTeamSeverOpen
    {
        get { return (DateTime.Now - OpenTime).TotalSeconds >= 0; }
    }

    /// <summary>
    /// Seconds until opening: positive before it, negative after. Example: an OpenTime 120 s ahead
    /// returns about 120.
    /// </summary>
    public static int GetSeverOpenTime()
    {
        return (int)(OpenTime - DateTime.Now).TotalSeconds;
    }

    static DateTime OpenTime = DateTime.Now;
    /// <summary>
    /// Sends the check before storing `onok`. Only one callback waits, so a newer call replaces an
    /// older one.
    /// </summary>
    public void CheckTeamSeverOpenTime(bool needloading = false, System.Action onok = null)
    {
        Debuger.Log("CheckTeamSeverOpenTime");

        NetManager.instance.NeedLoading = needloading;
        ReqCheckTeam(OnCheckTeamSeverOpenTime);

        OnTeamSeverTime = onok;
    }
    static System.Action OnTeamSeverTime = null;
    /// <summary>
    /// Only a successful reply moves OpenTime and runs the waiting callback, and it runs it once.
    /// Errors leave both untouched.
    /// </summary>
    public void OnCheckTeamSeverOpenTime(usercmd.ReqCheckTeam time, usercmd.RetErrorMsg msg)
    {
        if (msg == null && time != null)
        {
            Debuger.Log("OnCheckTeamSeverOpenTime");
            OpenTime = DateTime.Now.AddSeconds(time.OpenTime);
            if (OnTeamSeverTime != null)
            {
                OnTeamSeverTime();
                OnTeamSeverTime = null;
            }
        }
    }

    /// <summary>
    /// Starts a day ahead, so no team heartbeat goes out until OnLoginTeamSever sets a real time.
    /// </summary>
    public static DateTime nextHeartBeatTime = DateTime.Now.AddDays(1);
    /// <summary>
    /// Next time CheckTeamNet calls OnLostTeamConnect. realLinkTeamTime is the earliest time
    /// ConnectTeamSever will actually start a new attempt.
    /// </summary>
    static public DateTime reconnectTeamTime = DateTime.Now;
    static public DateTime realLinkTeamTime = DateTime.Now;
    public static void SetNextReConnect(double time)
    {
        reconnectTeamTime = DateTime.Now.AddSeconds(time);
    }
    public static void SetRealReConnect(double time)
    {
        realLinkTeamTime = DateTime.Now.AddSeconds(time);
    }
    /// <summary>
    /// byframe true keeps any callback already waiting for team login, and false replaces it with
    /// `onok`. It returns false and does nothing while realLinkTeamTime lies ahead. Otherwise it
    /// pushes both timers 5 s ahead, drops the team socket and asks the game server for the team
    /// address.
    /// </summary>
    public bool ConnectTeamSever(System.Action onok = null, bool byframe = false)
    {
        if (!byframe)
        {
            OnConnectTeamSeverAndLoginOK = onok;
        }
        if (realLinkTeamTime > DateTime.Now)
        {
            return false;
        }
        SetNextReConnect(5);
        SetRealReConnect(5);
        NetManager.instanceTeam.Disconnect(true);
        NetManager.instance.NeedLoading = false;
        HttpRetTeamAddr(OnConnectTeamSever);
        return true;
    }
    static System.Action OnConnectTeamSeverAndLoginOK = null;
    private Coroutine teamConnectCoroutine = null;
    /// <summary>
    /// Expects "host:port". Only the previous team connection coroutine is stopped, not room
    /// connections. It allows 5 attempts, hides the waiting UI, and on each failure FailAC
    /// schedules another reconnect 5 s later instead of an internal restart. An error reply also
    /// retries after 5 s.
    /// </summary>
    public void OnConnectTeamSever(usercmd.RetTeamAddr data, usercmd.RetErrorMsg msg)
    {
        if (msg == null && data != null)
        {
            Debuger.Log("TeamSever: " + data.Address);

            string[] endPoint = data.Address.Split(':');
            if (teamConnectCoroutine != null)
            {
                StopCoroutine(teamConnectCoroutine);
            }
            NetManager.instanceTeam.ReConnectTimes = 5;
            NetManager.instanceTeam.RestSocket();
            teamConnectCoroutine = StartCoroutine(CheckConnectedNet(NetManager.instanceTeam, endPoint[0], int.Parse(endPoint[1]), () => { LoginTeamSever(LocalDataManager.PlayerName, data.Key); }, () =>
            {
                SetNextReConnect(5);
            }, false));
        }
        else
        {
            SetNextReConnect(5);
        }
        


    }
    /// <summary>
    /// When the team socket is not logged in, it keeps `onok` if one is given and asks for an
    /// immediate reconnect, which CheckTeamNet picks up next frame.
    /// </summary>
    public bool IsTeamServerConnectd(System.Action onok = null)
    {
        if (!NetManager.instanceTeam.isConnectedLoginOK)
        {
            if (onok != null)
            {
                OnConnectTeamSeverAndLoginOK = onok;
            }
            SetNextReConnect(0);
            return false;
        }
        return true;
    }

    
    /// <summary>
    /// Team login with the player name, the key from the team address reply and the client version.
    /// </summary>
    public void LoginTeamSever(string playername, string key)
    {
        Debuger.Log("LoginTeamSever");
        usercmd.ReqTeamLogin req = new usercmd.ReqTeamLogin();
        req.Name = playername;
        req.Key = key;
        req.ClientVer = Driver.VERSION;
        NetManager.instanceTeam.Send(usercmd.NetCmd.MSG_TEAM_LOGIN, req);
    }

    /// <summary>
    /// True while Time.time has not passed LeftLastRoomTime, which OnLoginTeamSever sets to login
    /// time plus RemTime. Example: RemTime 30 keeps it true for 30 s after team login.
    /// </summary>
    static public bool IFNeedReLoginTeamRoom
    {
        get
        {
            return (Time.time - LeftLastRoomTime <= 0);
        }
    }

    /// <summary>
    /// Stores a one-shot callback and sends an empty RetCreateTeam object as the request.
    /// </summary>
    public void ReqCreateTeam(System.Action onok = null)
    {
        OnRetCreateTeamOk = onok;
        NetManager.instanceTeam.Send(NetCmd.MSG_CREATE_TEAM, new RetCreateTeam());
    }

    /// <summary>
    /// Team login succeeded. The reconnect deadline moves 20 s ahead, the first heartbeat is due in
    /// 10 s, and the waiting callback runs once. Chat is then asked to resync.
    /// </summary>
    public static void OnLoginTeamSever(usercmd.RetTeamLogin ok)
    {
        Debuger.Log("登录Team成功");
        SetNextReConnect(20);
        nextHeartBeatTime = DateTime.Now.AddSeconds(10);
        NetManager.instanceTeam.LoginOk = true;
        LeftLastRoomTime = Time.time + ok.RemTime;
        if (OnConnectTeamSeverAndLoginOK != null)
        {
            OnConnectTeamSeverAndLoginOK();
            OnConnectTeamSeverAndLoginOK = null;
        }
        chatspace.ChatModule.Instance.ToReqChatSyn();
    }
    public static System.Action ChangeNameOK;
    static public float LeftLastRoomTime = 0;
    ////////////////////创建组队/////////////////
    public static void OnRetCreateTeam(usercmd.RetCreateTeam info)
    {
        if (instance.OnRetCreateTeamOk != null)
        {
            instance.OnRetCreateTeamOk();
            instance.OnRetCreateTeamOk = null;
        }
        else
        {
            InvidedPanel.curInvideType = InvideType.Team;
            UICenter.instance.OpenPopPanel(UIPopPanelType.InvidedPanel);
        }
    }
    System.Action OnRetCreateTeamOk = null;
    /// <summary>
    /// Shows the waiting UI until OnRetOnlineFriendList hides it.
    /// </summary>
    public void ReqOnlineFriendList()
    {
        Debuger.Log("ReqOnlineFriendList");
        UICenter.instance.ShowHideWaiting(true);
        NetManager.instanceTeam.Send(usercmd.NetCmd.MSG_TEAM_ONLINE_FRIEND, new usercmd.ReqOnlineFriendList());
    }

    public static void OnRetOnlineFriendList(usercmd.RetOnlineFriendList list)
    {
        UICenter.instance.ShowHideWaiting(false);
        Debuger.Log("OnRetOnlineFriendList");
        if (InvidingPanel.instance != null)
            InvidingPanel.instance.RefreshPanel1(list.Players);
    }


    public void ReqOnlineNewbieList()
    {
        Debuger.Log("ReqOnlineNewbieList");
        UICenter.instance.ShowHideWaiting(true);
        NetManager.instanceTeam.Send(NetCmd.MSG_TEAM_ONLINE_NEWBIE, new usercmd.ReqNewbieList());
    }

    public static void OnRetOnlineNewbieList(usercmd.RetNewbieList list)
    {
        UICenter.instance.ShowHideWaiting(false);
        Debuger.Log("OnRetOnlineNewbieList");
        if (InvidingPanel.instance != null)
            InvidingPanel.instance.RefreshPanel2(list.Players);
    }

    public void ReqTeamInvite(List<ulong> ids, uint type=0)
    {
        usercmd.ReqTeamInvite inv = new usercmd.ReqTeamInvite();
        inv.Ids.AddRange(ids.ToArray());
        inv.InvType = type;
        NetManager.instanceTeam.Send(usercmd.NetCmd.MSG_TEAM_INVITE, inv);
    }

    /// <summary>
    /// Ignores invites while creating a room, and while the inviting panel is in create-room mode.
    /// In game or on results it respects the no-invite setting, and GPS or shake invites respect
    /// the no-nearby-invite setting. Only invites that pass all checks open the invite box.
    /// </summary>
    public static void OnRetTeamInvite(usercmd.RetTeamInvite inv)
    {
        Debuger.Log("OnRetTeamInvite");

        if (UICenter.instance.CurUIPopPanel == UIPopPanelType.CreateRoomPopUI)
        {
            return;
        }

        if (InvidingPanel.instance != null && InvidingPanel.isCreateRoom)
        {
            return;
        }

        if (UICenter.instance.CurUIPanel == UIPanelType.PlayerInGame ||
            UICenter.instance.CurUIPanel == UIPanelType.GameResult)
        {
            if (LocalDataManager.NoTeamInvide)
                return;
        }
        if (inv.InvType == (uint)InvideType.ByGPS || inv.InvType == (uint)InvideType.ByYaoB)
        {
            if (LocalDataManager.NoTeamNearInvide)
                return;
        }
        InvideBoxPanel.instance.Open(inv);
    }

    /// <summary>
    /// One callback slot shared by ReqDoInvite and ToReqDoRoomInvite, so the later request replaces
    /// the earlier callback.
    /// </summary>
    public System.Action DoInviteOK;
    /// <summary>
    /// Time of the latest team action. Many team requests and replies refresh it, and
    /// OnRetStartGame compares it with the game start time to drop stale start messages.
    /// </summary>
    public DateTime ReqStartTeamGameTime = DateTime.Now;

    public void ReqDoInvite(ulong leaderid, bool isDashen, System.Action okAction, uint yes = 1, uint type = 0, string qrcode = "")
    {
        DoInviteOK = okAction;
        usercmd.ReqDoInvite req = new usercmd.ReqDoInvite();
        req.LeaderId = leaderid;
        req.Options = yes;
        req.IsNewbie = isDashen;
        req.InvType = type;
        req.QrCode = qrcode;
        NetManager.instanceTeam.Send(usercmd.NetCmd.MSG_TEAM_DO_INVITE, req);
        ReqStartTeamGameTime = System.DateTime.Now;
    }

    /// <summary>
    /// The shared callback runs only on MSG_ERROR_NONE and is then cleared. The team action time is
    /// refreshed either way.
    /// </summary>
    public static void OnRetDoInvite(usercmd.RetDoInvite ok)
    {
        Debuger.Log("OnRetDoInvite:" + ok.RetCode);
        if (ok.RetCode == usercmd.NetCmd.MSG_ERROR_NONE && instance.DoInviteOK != null)
        {
            instance.DoInviteOK();
            instance.DoInviteOK = null;
        }
        instance.ReqStartTeamGameTime = System.DateTime.Now;
    }

    public void ReqTeamInviteList()
    {
        NetManager.instanceTeam.Send(usercmd.NetCmd.MSG_TEAM_LIST, new usercmd.ReqTeamInviteList());
    }

    /// <summary>
    /// A one-shot chat callback gets the list first. Then whichever invite popup is open shows the
    /// players.
    /// </summary>
    public static void OnRetTeamInviteList(usercmd.RetTeamInviteList list)
    {
        Debuger.Log("OnRetTeamInviteList");
        if (ChatWindowPanel.InviteAction != null)
        {
            ChatWindowPanel.InviteAction(list);
            ChatWindowPanel.InviteAction = null;
        }
        if (UICenter.instance.CurUIPopPanel == UIPopPanelType.InvidedPanel)
        {
            InvidedPanel.curTeamInfo = list;
            InvidedButton.SelfPanel.RefreshPanel(list.Players);
        }
        else if (UICenter.instance.CurUIPopPanel == UIPopPanelType.BeInvidePanel)
        {
            BeInvidePanel.curTeamInfo = list;
            BeInvideButton.SelfPanel.RefreshPanel(list.Players);
        }
        instance.ReqStartTeamGameTime = System.DateTime.Now;
    }

    public void ReqTeamKickUser(ulong kuser)
    {
        NetManager.instanceTeam.Send(NetCmd.MSG_TEAM_KICK_USER, new ReqTeamKickUser() { Id = kuser });
    }

    /// <summary>
    /// Matters only when the kicked id is this player and the invited popup is open, which is then
    /// closed with message 4791.
    /// </summary>
    public static void OnRetTeamKickUser(usercmd.RetTeamKickUser kickuser)
    {
        if (kickuser.Id == LocalDataManager.ID)
        {
            if (UICenter.instance.CurUIPopPanel == UIPopPanelType.BeInvidePanel)
            {
                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                PopMessageUIItem.Show(4791);
            }
        }
    }

    /// <summary>
    /// Waiting UI capped at 3 and the action time stamped, so OnRetStartGame accepts the reply that
    /// follows.
    /// </summary>
    public void ReqStartTeamGame()
    {
        UICenter.instance.ShowHideWaiting(true);
        WaitNetPanel.maxTime = 3;
        NetManager.instanceTeam.Send(usercmd.NetCmd.MSG_TEAM_START_GAME, new usercmd.ReqStartGame());
        ReqStartTeamGameTime = System.DateTime.Now;
    }

    public void ReqJoinTeamGame(uint uid)
    {
        UICenter.instance.ShowHideWaiting(true);
        WaitNetPanel.maxTime = 3;
        usercmd.ReqJoinTeamGame req = new usercmd.ReqJoinTeamGame();
        req.RoomId = uid;
        NetManager.instanceTeam.Send(NetCmd.MSG_REQ_JOIN_TROOM, req);
        ReqStartTeamGameTime = System.DateTime.Now;
    }

    /// <summary>
    /// A start message counts as stale when the game's start time is later than the last team
    /// action and already past. It is also skipped when the player is already in a team or flash
    /// game. Example: team action at t=0, game login at t=5, message at t=7: ignored. Otherwise it
    /// stores the "host:port" and key, allows 3 attempts, and connects with FailAC null so failures
    /// restart automatically.
    /// </summary>
    public static void OnRetStartGame(usercmd.RetStartGame msg)
    {
        UICenter.instance.ClearWaiting();
        if ((PlayerManager.instance.GameStartTime - instance.ReqStartTeamGameTime).TotalSeconds > 0)
        {
            if ((System.DateTime.Now - PlayerManager.instance.GameStartTime).TotalSeconds > 0)
            {
                Debuger.Log("team超时忽略");
                return;
            }
        }
        if(UICenter.instance.CurUIPanel==UIPanelType.PlayerInGame)
        {
            if(PlayerManager.instance.curRoomType==RoomType.Team||PlayerManager.instance.curRoomType==RoomType.Flash)
            {
                return;
            }
        }


        instance.curModel = ModeType.TEAM;
        Debuger.Log("TeamRoomIP: " + msg.Address);
        PlayerManager.instance.HttpGetFriendList();
        string[] endPoint = msg.Address.Split(':');
        instance.ServerIP = endPoint[0];
        instance.ServerPort = int.Parse(endPoint[1]);
        instance.LoginKey = msg.Key;
        instance.StopAllCoroutines();
        NetManager.instance.ReConnectTimes = 3;
        instance.StartCoroutine(instance.CheckConnectedNet(NetManager.instance, endPoint[0], int.Parse(endPoint[1]), () => { instance.MsgLogin(LocalDataManager.PlayerName, msg.Key, PlayerManager.IsNew); }, null));
    }

    /// <summary>
    /// Stores a one-shot callback and sends the dissolve request.
    /// </summary>
    public void ReqDissolveTeam(System.Action onok = null)
    {
        OnRetDissolveTeamOk = onok;
        NetManager.instanceTeam.Send(usercmd.NetCmd.MSG_TEAM_DISSOLVE, new usercmd.RetDissolveTeam());
    }

    System.Action OnRetDissolveTeamOk = null;
    /// <summary>
    /// Runs the waiting callback once. If the invited popup is open it is closed with message 4159.
    /// </summary>
    public static void OnRetDissolveTeam(usercmd.RetDissolveTeam team)
    {
        Debuger.Log("OnRetDissolveTeam");
        if (instance.OnRetDissolveTeamOk != null)
        {
            instance.OnRetDissolveTeamOk();
            instance.OnRetDissolveTeamOk = null;
        }

        if (UICenter.instance.CurUIPopPanel == UIPopPanelType.BeInvidePanel)
        {
            UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            PopMessageUIItem.Show(4159);
        }
    }

    public void ReqChangeName(string newname, System.Action OK = null)
    {
        usercmd.ReqChangeName cn = new usercmd.ReqChangeName();
        cn.Name = newname;
        ChangeNameOK = OK;
        NetManager.instanceTeam.Send(NetCmd.MSG_TEAM_CHANGE_NAME, cn);
    }

    /// <summary>
    /// The waiting callback runs only on MSG_ERROR_NONE, and a failure leaves it in place for the
    /// next reply.
    /// </summary>
    public static void OnRetChangeName(usercmd.RetChangeName cn)
    {
        if (cn.RetCode == NetCmd.MSG_ERROR_NONE)
        {
            Debuger.Log("改名成功");
            if (ChangeNameOK != null)
            {
                ChangeNameOK();
                ChangeNameOK = null;
            }
        }
    }

    /// <summary>
    /// Wraps the team error into a RetErrorMsg so ErrCodeTips can use its Params.
    /// </summary>
    public static void OnRetErrorCmd(usercmd.RetErrorCmd err)
    {
        NetworkUpdater.ErrCodeTips(err.RetCode, new RetErrorMsg { RetCode = err.RetCode, Params = err.Params });
    }
    /// <summary>
    /// Runs every frame, and only while a session cookie exists. When the team socket is not logged
    /// in, a reconnect is requested at once. OnLostTeamConnect is rate-limited by realLinkTeamTime,
    /// so attempts happen about every 5 s. Once logged in, a heartbeat goes out when due, and a
    /// failed send requests a reconnect.
    /// </summary>
    public void CheckTeamNet()
    {
        if (!HttpClient.HaveCookie)
        {
            return;
        }

        if (!NetManager.instanceTeam.isConnectedLoginOK)
        {
            SetNextReConnect(0);
        }

        if (reconnectTeamTime <= DateTime.Now)
        {
            Debuger.Log("[组队] 断线重连");
            OnLostTeamConnect();
            return;
        }



        if (!NetManager.instanceTeam.isConnectedLoginOK || nextHeartBeatTime > DateTime.Now)
        {
            return;
        }

        if (!NetManager.instanceTeam.Send(10, new ReqHeartBeat()))
        {
            SetNextReConnect(0);
            return;
        }

        // The next heartbeat follows 5 s after a send unless a reply moves it. Example: login at
        // t0 sets the deadline to t20 and the heartbeat to t10. The send at t10 sets t15, and a
        // reply at t10.1 moves them to t30.1 and t25.1.
        nextHeartBeatTime = DateTime.Now.AddSeconds(5);
    }

    /// <summary>
    /// Each reply pushes the reconnect deadline 20 s ahead, so 20 s without a reply triggers a
    /// reconnect.
    /// </summary>
    public static void OnSendREqHeartBeat(usercmd.ReqHeartBeat beat)
    {
        //发送心跳要包
        SetNextReConnect(20);
        nextHeartBeatTime = DateTime.Now.AddSeconds(15);
    }
    public static void OnRetSendNotice(usercmd.RetSendNotice Info)
    {
        if (Info != null)
        {
            Debuger.Log("OnRetSendNotice:text:" + Info.TextVer);
            switch (Info.MsgType)
            {
                case NoticeShowType.ShowInSeverNotice:
                    SeverNoticeMessage.instance.Open(Info);
                    break;
                case NoticeShowType.ShowInChatNotice:
                    var chatkey = string.Concat('@', 0);
                    var contact = chatspace.ChatData.Instance.GetContact(chatkey);
                    if(contact!=null && contact.GetChatItem(Info.NoticeId)!=null)
                    {
                        return;
                    }
                    UICenter.instance.StartCoroutine(chatspace.ChatUtils.LoadingSysNotice(Info.TextVer.ToString(), (sucess, text) => {
                        if (!sucess) return;
                       
                        var chat = chatspace.DataConvert.RetSendNoticeToChatItem(Info, text);
                        System.Action chatFunc = () => {
                            var key = chatspace.ChatUtils.GetContactUniqueID(chat);
                            if (chatspace.ChatData.Instance.IsCurContact(key)
                                && ChatWindowPanel.IsExist)
                            {
                                ChatWindowPanel.Instance.OnReqChatTalk(chat);
                            }

                            if (ChatContactPanel.IsExist)
                            {
                                ChatContactPanel.Instance.OnReqChatTalk(chat);
                            }
                            if (GameCenterPanel.IsExist)
                            {
                                GameCenterPanel.Instance.RefreshRed();
                            }
                        };
                        chatspace.ChatData.Instance.UpdateContent(chat, chatFunc);
                       
                    }));
                    break;
            }
        }
    }
    public static void OnRetStopNotice(usercmd.RetStopNotice Info)
    {
        if (Info != null)
        {
            Debuger.Log("OnRetStopNotice:NoticeId:" + Info.NoticeId);
            switch (Info.MsgType)
            {
                case NoticeShowType.ShowInChatNotice:
                    var key = string.Concat('@', 0);

                    var contact = chatspace.ChatData.Instance.GetContact(key);
                    if(contact!=null)
                    {
                        contact.RemoveChatItem(Info.NoticeId, true);
                    }
                    

                    break;

            }
        }
    }
    
    /// <summary>
    /// Love-type pushes merge into a visible love item of the same CType by adding flowers and
    /// return without queueing. Other message and love pushes are queued, and on the name panel
    /// PushItem.OnClose is called. Follow, box and online pushes go to their own handlers.
    /// </summary>
    public static void OnRetPushMsgCmd(usercmd.RetPushMsgCmd push)
    {
        if (push != null)
        {
            switch (push.MsgType)
            {
                case NetCmd.Pushmsg_Message:
                case NetCmd.Pushmsg_Love: //爱心
                    if (BaseGameNameUIPanel.instance != null && BaseGameNameUIPanel.instance.PushItemList!=null)
                    {
                        for (int i = 0; i < BaseGameNameUIPanel.instance.PushItemList.Count; i++)
                        {
                            var itemPush = BaseGameNameUIPanel.instance.PushItemList[i];
                            if(itemPush!=null && itemPush.currMsg!=null && itemPush.currMsg.MsgType == NetCmd.Pushmsg_Love && push.NComm.CType == itemPush.currMsg.NComm.CType)
                            {
                                push.NComm.Flowers += itemPush.currMsg.NComm.Flowers;
                                itemPush.SetInfo(push);
                                return;
                            }
                        }
                    }
                    UINetData.PushList.Enqueue(push);
                    if (UICenter.instance.CurUIPanel == UIPanelType.GameName && PushItem.OnClose!=null)
                    {
                        PushItem.OnClose();
                    }
                    break;
                case NetCmd.Pushmsg_FollowUser:
                    //关注
                    OnFollowNotice(push.FUser);
                    break;
                case NetCmd.Pushmsg_OBoxMsg:
                    OnOpenTeamBox(push.OBox);
                    break;
                case NetCmd.Pushmsg_RBoxMsg:
                    OnRecvTeamBox(push.RBox);
                    break;
                case NetCmd.Pushmsg_FState:
                    OnOnlineTip(push);
                    break;
                case NetCmd.Pushmsg_FRoom:
                    OnOnlineTip(push);
                    break;
            }
        }
    }
    /// <summary>
    /// Closes the first visible love item whose CType equals `type`. It reads
    /// BaseGameNameUIPanel.instance without a null check.
    /// </summary>
    public static void OnCleanPush(int type)
    {
        if (BaseGameNameUIPanel.instance.PushItemList != null)
        {
            for (int i = 0; i < BaseGameNameUIPanel.instance.PushItemList.Count; i++)
            {
                var itemPush = BaseGameNameUIPanel.instance.PushItemList[i];
                if (itemPush != null && itemPush.currMsg != null && itemPush.currMsg.MsgType == NetCmd.Pushmsg_Love && type == (long)itemPush.currMsg.NComm.CType )
                {
                    itemPush.Close();
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Follow notices are queued and shown only outside a game.
    /// </summary>
    public static void OnFollowNotice(usercmd.RetPushMsgCmd.FollowUser user)
    {
        if (!UICenter.instance.CheckInGame())
        {
            BeAddFollowTips.followlist.Enqueue(user);
            BeAddFollowTips.Show();
        }
    }
    /// <summary>
    /// Skipped when config ON_DingYue is exactly "0", or when UICenter says online tips are
    /// suppressed.
    /// </summary>
    public static void OnOnlineTip(usercmd.RetPushMsgCmd push)
    {
        if (Config.ConfigManager.Instance.GetGameConfig("ON_DingYue") != null && Config.ConfigManager.Instance.GetGameConfig("ON_DingYue").Key == "0")
        {
            return;
        }
        if (!UICenter.instance.CheckNoOnlineTip())
        {
            BeOnlineTips.OnlineTipQueue.Enqueue(push);
            BeOnlineTips.Show();
        }
    }
    /// <summary>
    /// Creates a room named from text 4010 and the player's account, with Model 2 and Priv 0. The
    /// waiting UI stays up until OnToCreateRoom.
    /// </summary>
    public void ToCreateRoom(System.Action onok = null)
    {
        OnCreateRoomOk = onok;
        UICenter.instance.ShowHideWaiting(true);
        usercmd.ReqCreateRoom info = new usercmd.ReqCreateRoom();
        info.Name = LanguageManager.GetLanguage(4010, LocalDataManager.PlayerAccount);
        info.Model = 2;
        info.Priv = 0;
        NetManager.instanceTeam.Send(NetCmd.MSG_ROOM_CREATE_OK, info);
    }

    static System.Action OnCreateRoomOk = null;
    /// <summary>
    /// The creation result arrives on the same command id as a plain RetErrorMsg. Success requests
    /// the team list and then runs the one-shot callback. Failure goes to ErrCodeTips. The waiting
    /// UI is hidden in both cases.
    /// </summary>
    private static void OnToCreateRoom(usercmd.RetErrorMsg err)
    {
        if (err.RetCode == NetCmd.MSG_ERROR_NONE)
        {
            instance.ReqRoomTeamList();
            if (OnCreateRoomOk != null)
            {
                OnCreateRoomOk();
                OnCreateRoomOk = null;
            }
           
        }
        else
        {
            ErrCodeTips(err.RetCode, err);
        }
        UICenter.instance.ShowHideWaiting(false);
    }

    /// <summary>
    /// The reconnect prompt appears only on the name panel, but the waiting UI is cleared
    /// regardless.
    /// </summary>
    private static void OnRetTReConnect(usercmd.RetTReConnect TRC)
    {
        if (UICenter.instance.CurUIPanel == UIPanelType.GameName)
        {
            CreateRoomReconect.Show(TRC);
        }
        UICenter.instance.ShowHideWaiting(false);
    }

    public void ToReqSetRoomData(usercmd.ReqSetRoomData roomdata)
    {
        Debuger.Log("ToReqSetRoomData");
        if (roomdata != null)
        {
            NetManager.instanceTeam.Send(NetCmd.MSG_ROOM_INFO_OK, roomdata);
        }
    }

    public static void OnRetSetRoomData(usercmd.RetSetRoomData roomdata)
    {
        Debuger.Log("OnRetSetRoomData");
        if (CreateRoomPopUI.instance != null)
        {
            CreateRoomPopUI.instance.OnSetRoomInfo(roomdata);
        }
    }

    /// <summary>
    /// Id 0 is ignored and no request is sent. OnRetTKickUser shows 4272 and closes the popup.
    /// </summary>
    public void ToReqTKickUser(ulong id)
    {
        Debuger.Log("ToReqTKickUser" + id);
        if (id == 0)
            return;
        usercmd.ReqTKickUser req = new usercmd.ReqTKickUser();
        req.UId = id;
        NetManager.instanceTeam.Send(NetCmd.MSG_T_KICK_USER, req);
    }

    public static void OnRetTKickUser(usercmd.RetTKickUser user)
    {
        Debuger.Log("OnRetTKickUser");
        PopMessageUIItem.Show(4272);
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }

    /// <summary>
    /// Id 0 is ignored. The reply is shown only if the create-room popup is current.
    /// </summary>
    public void ToReqSetTMemPriv(ulong id, uint priv)
    {
        Debuger.Log("ToReqSetTMemPriv" + id);
        if (id == 0)
            return;
        usercmd.ReqSetTMemPriv req = new usercmd.ReqSetTMemPriv();
        req.UId = id;
        req.Priv = priv;
        NetManager.instanceTeam.Send(NetCmd.MSG_TSET_MEMPRIV, req);
    }

    public static void OnRetSetTMemPriv(usercmd.RetSetTMemPriv user)
    {
        Debuger.Log("OnRetSetTMemPriv");
        if (UICenter.instance.CurUIPopPanel == UIPopPanelType.CreateRoomPopUI)
        {
            CreateRoomPopUI.instance.OnRetSetTMemPriv(user);
        }
    }

    public void ToReqRandomUserNum(uint type)
    {
        Debuger.Log("ToReqRandomUserNum" + type);
        usercmd.ReqRandomUserNum req = new usercmd.ReqRandomUserNum();
        req.RType = type;
        NetManager.instanceTeam.Send(NetCmd.MSG_RANDOM_USER_NUM, req);
    }

    /// <summary>
    /// Shows the waiting UI until OnRetRoomTeamList clears it and stamps the team action time.
    /// </summary>
    public void ReqRoomTeamList()
    {
        UICenter.instance.ShowHideWaiting(true);
        NetManager.instanceTeam.Send(NetCmd.MSG_ROOM_TEAM_LIST, new usercmd.ReqRoomTeamList());
    }

    public static void OnRetRoomTeamList(usercmd.RetRoomTeamList list)
    {
        CreateRoomPopUI.OnRetRoomTeamList(list);
        UICenter.instance.ClearWaiting();
        instance.ReqStartTeamGameTime = System.DateTime.Now;
    }

    public void ToReqRoomInvite(List<ulong> ids)
    {
        usercmd.ReqRoomInvite invite = new usercmd.ReqRoomInvite();
        invite.Ids.AddRange(ids);
        NetManager.instanceTeam.Send(NetCmd.MSG_ROOM_INVITE, invite);
    }

    /// <summary>
    /// Room invites are dropped while any invite popup or panel is open, while creating a room, and
    /// in game or on results. This has no player setting, unlike OnRetTeamInvite.
    /// </summary>
    public static void OnRetRoomInvite(usercmd.RetRoomInvite invite)
    {
        Debuger.Log("OnRetRoomInvite");
        if (InvidingPanel.instance != null
            || UICenter.instance.CurUIPopPanel == UIPopPanelType.BeInvidePanel
            || UICenter.instance.CurUIPopPanel == UIPopPanelType.InvidedPanel)
        {
            return;
        }
        if (UICenter.instance.CurUIPopPanel == UIPopPanelType.CreateRoomPopUI)
        {
            return;
        }
        if (UICenter.instance.CurUIPanel == UIPanelType.PlayerInGame ||
            UICenter.instance.CurUIPanel == UIPanelType.GameResult)
        {
            return;
        }
        InvideBoxPanel.instance.Open(invite);
    }

    /// <summary>
    /// Uses the same DoInviteOK slot as ReqDoInvite. OnReqDoRoomInvite runs it once on success.
    /// </summary>
    public void ToReqDoRoomInvite(ulong leaderid, uint op, System.Action ok)
    {
        usercmd.ReqDoRoomInvite invite = new usercmd.ReqDoRoomInvite();
        invite.LeaderId = leaderid;
        invite.Options = op;
        DoInviteOK = ok;
        NetManager.instanceTeam.Send(NetCmd.MSG_ROOM_DO_INVITE, invite);
    }

    public static void OnReqDoRoomInvite(usercmd.RetDoRoomInvite msg)
    {
        Debuger.Log("OnReqDoRoomInvite:" + msg.RetCode);
        if (msg.RetCode == NetCmd.MSG_ERROR_NONE && instance.DoInviteOK != null)
        {
            instance.DoInviteOK();
            instance.DoInviteOK = null;
        }
        instance.ReqStartTeamGameTime = System.DateTime.Now;
    }

    /// <summary>
    /// Closes the popup at once without waiting for the reply. OnDissRoom runs the stored callback
    /// once.
    /// </summary>
    public void ToDissRoom(System.Action onok)
    {
        OnDissRoomOK = onok;
        NetManager.instanceTeam.Send(NetCmd.MSG_ROOM_DISS, new usercmd.ReqDissRoom());
        UICenter.instance.OpenPopPanel(UIPopPanelType.None);
    }
    public static System.Action OnDissRoomOK;
    public static void OnDissRoom(usercmd.RetDissRoom diss)
    {
        Debuger.Log("OnDissRoom");
        if (OnDissRoomOK != null)
        {
            OnDissRoomOK();
            OnDissRoomOK = null;
        }
    }

    public void ToReqRchgName(string newname)
    {
        usercmd.ReqRChgName rname = new usercmd.ReqRChgName();
        rname.Name = newname;
        NetManager.instanceTeam.Send(NetCmd.MSG_ROOM_CHANGE_NAME, rname);
    }

    public static void OnRetChgName(usercmd.RetRChgName rname)
    {
        Debuger.Log("OnRetChgName");
        if (CreateRoomPopUI.instance != null)
        {
            CreateRoomPopUI.instance.OnPlayerChangeName(rname);
        }
    }

    public static void OnRetIntoRoom(usercmd.RetIntoRoom intoroom)
    {
        Debuger.Log("OnRetIntoRoom");
        if (CreateRoomPopUI.instance != null)
        {
            CreateRoomPopUI.instance.OnIntoRoom(intoroom);
        }
    }

    public static void OnRetExitRoom(usercmd.RetExitRoom eroom)
    {
        Debuger.Log("OnRetExitRoom");
        if (CreateRoomPopUI.instance != null)
        {
            CreateRoomPopUI.instance.OnExitRoom(eroom);
        }
    }

    public void ToReqChangeTeam(uint oldteam, uint newteam)
    {
        Debuger.Log("ToReqChangeTeam");
        usercmd.ReqChangeTeam cteam = new usercmd.ReqChangeTeam();
        cteam.OldTId = oldteam;
        cteam.NewTId = newteam;
        NetManager.instanceTeam.Send(NetCmd.MSG_CHGTEAM, cteam);
    }

    public static void OnRetChangeTeam(usercmd.RetChangeTeam cteam)
    {
        Debuger.Log("OnRetChangeTeam");
        if (CreateRoomPopUI.instance != null)
        {
            CreateRoomPopUI.instance.OnChangeTeam(cteam);
        }
    }

    public void ToReqSetTeamName(uint teamid, string tname)
    {
        usercmd.ReqSetTeamName req = new usercmd.ReqSetTeamName();
        req.TeamId = teamid;
        req.TName = tname;
        NetManager.instanceTeam.Send(NetCmd.MSG_SET_TEAM_NAME, req);
    }

    public static void OnRetSetTeamName(usercmd.RetSetTeamName stn)
    {
        if (CreateRoomPopUI.instance != null)
        {
            CreateRoomPopUI.instance.OnChangeTeamName(stn);
        }
    }

    /// <summary>
    /// Waiting UI on and the action time stamped, so the start message that follows is accepted.
    /// </summary>
    public void StartRoomGame()
    {
        UICenter.instance.ShowHideWaiting(true);
        NetManager.instanceTeam.Send(NetCmd.MSG_START_RGAME, new usercmd.ReqStartRGame());
        ReqStartTeamGameTime = System.DateTime.Now;
    }
    /// <summary>
    /// Password and QR code are empty by default. RequestLogin also uses this for password rooms
    /// after the player types the password.
    /// </summary>
    public void JoinCreateRoom(ulong playerid,string password = "", string QRCode = "" )
    {
        UICenter.instance.ShowHideWaiting(true);
        usercmd.ReqJoinTRoom info = new usercmd.ReqJoinTRoom();
        info.UserId = playerid;
        info.Passwd = password;
        info.QrCode = QRCode;
        NetManager.instanceTeam.Send(NetCmd.MSG_JOIN_TROOM, info);
        ReqStartTeamGameTime = System.DateTime.Now;
    }

    /// <summary>
    /// Shows the creation result only on the name panel or the corp main popup. Otherwise it is
    /// stored in UINetData for later display.
    /// </summary>
    public static void OnCreateZhanDuiOk(usercmd.RetCorpInfo info)
    {
        if (UICenter.instance.CurUIPanel == UIPanelType.GameName||UICenter.instance.CurUIPopPanel==UIPopPanelType.ZhanDuiMainPanel)
        {
            ZhanDuiCreateOKPop.Show(info);
        }
        else
        {
            UINetData.Instance.CorpCreateOKInfo = info;
        }
    }

    #region 战队赛
    /// <summary>
    /// The waiting UI stays on until OnReqCreateBattle, which runs the one-shot callback on success
    /// or shows the error.
    /// </summary>
    public void ReqCreateBattle(System.Action onok)
    {
        UICenter.instance.ShowHideWaiting(true);
        OnCreateBattleOK = onok;
        NetManager.instanceTeam.Send(NetCmd.MSG_CREATE_BATTLE, new usercmd.ReqCreateBattle());
    }
    System.Action OnCreateBattleOK = null;
    public static void OnReqCreateBattle(usercmd.RetCreateBattle cb)
    {
        UICenter.instance.ShowHideWaiting(false);
        if (cb.RetCode == NetCmd.MSG_ERROR_NONE)
        {
            if (instance.OnCreateBattleOK != null)
            {
                instance.OnCreateBattleOK();
                instance.OnCreateBattleOK = null;
            }
        }
        else
        {
            ErrCodeTips(cb.RetCode);
        }
    }



    public void ReqBattleMemList()
    {
        NetManager.instanceTeam.Send(NetCmd.MSG_BATTLE_MEM_LIST, new usercmd.ReqBattleMemList());
    }

    /// <summary>
    /// Only the open invite popup is refreshed. The invited popup also records the leader id, and
    /// the team action time is stamped.
    /// </summary>
    public static void OnReqBattleMemList(usercmd.RetBattleMemList list)
    {
        if (UICenter.instance.CurUIPopPanel == UIPopPanelType.InvidedPanel)
        {
            InvidedButton.SelfPanel.RefreshPanel(list.Mems);
        }
        else if (UICenter.instance.CurUIPopPanel == UIPopPanelType.BeInvidePanel)
        {
            BeInvideButton.SelfPanel.laederID = list.LeaderId;
            BeInvideButton.SelfPanel.RefreshPanel(list.Mems);
        }
        instance.ReqStartTeamGameTime = System.DateTime.Now;
    }

    public void ReqBattleInvite(List<ulong> ids)
    {
        usercmd.ReqBattleInvite invite = new usercmd.ReqBattleInvite();
        invite.Ids.AddRange(ids);
        NetManager.instanceTeam.Send(NetCmd.MSG_BATTLE_INVITE, invite);
    }

    public static void OnReqBattleInvite(usercmd.RetBattleInvite invite)
    {
        InvideBoxPanel.instance.Open(invite);
    }

    private System.Action OnDoBattleInvite = null;
    /// <summary>
    /// Has its own callback slot, apart from DoInviteOK, and stamps the action time before sending.
    /// </summary>
    public void ReqDoBattleInvite(ulong leader, uint options, System.Action onok)
    {
        ReqStartTeamGameTime = System.DateTime.Now;
        OnDoBattleInvite = onok;
        NetManager.instanceTeam.Send(NetCmd.MSG_BATTLE_DO_INVITE, new usercmd.ReqDoBattleInvite
        {
            LeaderId = leader,
            Options = options
        });
    }

    public static void OnReqDoBattleInvite(usercmd.RetDoBattleInvite invide)
    {
        if (invide.RetCode == NetCmd.MSG_ERROR_NONE)
        {
            if (instance.OnDoBattleInvite != null)
            {
                instance.OnDoBattleInvite();
                instance.OnDoBattleInvite = null;
            }
        }
        else
        {
            ErrCodeTips(invide.RetCode);
        }
        instance.ReqStartTeamGameTime = System.DateTime.Now;
    }

    public void ReqBChgName(string pname)
    {
        NetManager.instanceTeam.Send(NetCmd.MSG_BATTLE_CHANGE_NAME, new usercmd.ReqBChgName { Name = pname });
    }

    public static void OnReqBChgName(usercmd.RetBChgName cname)
    {

    }

    public void ReqDissBattle(System.Action onok = null)
    {
        OnReqDissBattleOK = onok;
        NetManager.instanceTeam.Send(NetCmd.MSG_BATTLE_DISS, new usercmd.ReqDissBattle());
    }
    System.Action OnReqDissBattleOK = null;

    /// <summary>
    /// Like OnRetDissolveTeam: the waiting callback runs once, and an open invited popup closes
    /// with message 4159.
    /// </summary>
    public static void OnReqDissBattle(usercmd.RetDissBattle diss)
    {
        if (instance.OnReqDissBattleOK != null)
        {
            instance.OnReqDissBattleOK();
            instance.OnReqDissBattleOK = null;
        }

        if (UICenter.instance.CurUIPopPanel == UIPopPanelType.BeInvidePanel)
        {
            UICenter.instance.OpenPopPanel(UIPopPanelType.None);
            PopMessageUIItem.Show(4159);
        }
    }

    /// <summary>
    /// Waiting UI on until OnReqStartBGame opens the corp ready panel.
    /// </summary>
    public void ReqStartBGame(uint type = 0)
    {
        UICenter.instance.ShowHideWaiting(true);
        NetManager.instanceTeam.Send(NetCmd.MSG_BATTLE_START, new usercmd.ReqStartBGame { Type = type });
        ReqStartTeamGameTime = DateTime.Now;
    }

    public static void OnRetBReConnect(usercmd.RetBReConnect bc)
    {
        UICenter.instance.ShowHideWaiting(false);
        CreateRoomReconect.Show(bc);
    }

    public static void OnReqStartBGame(usercmd.RetStartBGame bgame)
    {
        UICenter.instance.ShowHideWaiting(false);
        ZhanDuiReadyPanel.Show(bgame);
    }
    /// <summary>
    /// Refetches the box list. A null list ends the refresh. Otherwise UINetData is updated and any
    /// open box pages, plus the name panel, refresh.
    /// </summary>
    public static void OnOpenTeamBox(usercmd.OpenTeamBox Info)
    {
        instance.HttpReqNewBoxList((list, err) =>
        {
            if (list == null)
                return;
            UINetData.Instance.OnChsetsInfo(list);
            if (ShopBoxUIPage.Instance != null)
            {
                ShopBoxUIPage.Instance.RefreshChests();
            }
            if (ChestsOpenPanel.Instance != null)
            {
                ChestsOpenPanel.Instance.ShowAccelerateTeamBox();
            }
            if (UICenter.instance.CurUIPanel == UIPanelType.GameName)
            {
                BaseGameNameUIPanel.instance.CheckChestsState();
            }
        });
    }
    /// <summary>
    /// Shows text 4740 naming the account that received the team box.
    /// </summary>
    public static void OnRecvTeamBox(usercmd.RecvTeamBox Info)
    {
        PopMessageUIItem.Show(LanguageManager.GetLanguage(4740, Info.Account), PopMessageUIItem.PopType.Success);
    }

    /// <summary>
    /// Team-server broadcast version of the gift popup, overloaded beside the game-socket handler.
    /// </summary>
    public static void OnGiveGift(usercmd.ReqBroadGiveGift msg)
    {
        GiveGiftPanel.Show(msg);
    }


    #endregion
}
