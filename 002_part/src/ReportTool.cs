/*
 * Reports game progress steps to a remote HTTP endpoint, at most once per step number on each
 * device. SendGameStep checks and records a PlayerPrefs flag through isFirstSendStep and builds a
 * comma-joined parameter list. It then starts HttpBugRequest as a coroutine on Driver.Instance.
 * Steps from 8 upward also carry the player ID and account held in the two static fields, which
 * must be set before those steps are sent.
 */
using UnityEngine;
using System.Collections;
using System;

public class ReportTool
{
    public static ulong LocalDataManagerID = 0;
    public static string LocalDataManagerPlayerAccount = string.Empty;

    //8及以后的步骤带账号信息
    public class GameStep {
        public const int MsgLogin = 8;//账号登录成功
        public const int JoinGame = 12;//进入游戏
        public const int SendLogin = 13;//发送房间登录
        public const int GetLoginOk = 14;//房间登录成功
        public const int Death = 15;//死亡
    }

    /// <summary>
    /// Sets the flag before any request is made. A step whose request fails, or is never started
    /// because Driver.Instance is null, is still not sent again.
    /// </summary>
    public static bool isFirstSendStep(int step) {
        if (PlayerPrefs.HasKey("FirstSendGameStep_" + step.ToString())) {
            return false;
        }

        PlayerPrefs.SetString("FirstSendGameStep_" + step.ToString(), "true");
        return true;
    }

    public static void SendGameStep(int step) {
        if (!isFirstSendStep(step)) {
            return;
        }

        // Below 8 the account fields are left out; from 8 upward LocalDataManagerID and the
        // escaped account come right after the timestamp.
        if (step < 8) {
            if (null != Driver.Instance) {
                Driver.Instance.StartCoroutine(HttpBugRequest(new object[] {
                    step,
                    Time.realtimeSinceStartup,
                    Uri.EscapeDataString(SystemInfo.deviceModel).Trim(new char[] { ',' }),
                    Application.platform,
                    Uri.EscapeDataString(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ? "WiFi" : "2G/3G/4G")
                }));
            }
        }
        else {
            if (null != Driver.Instance) {
                Driver.Instance.StartCoroutine(HttpBugRequest(new object[] {
                   step,
                    Time.realtimeSinceStartup,
                    LocalDataManagerID,
                    Uri.EscapeDataString(LocalDataManagerPlayerAccount),
                    Uri.EscapeDataString(SystemInfo.deviceModel).Trim(new char[] { ',' }),
                    Application.platform,
                    Uri.EscapeDataString(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ? "WiFi" : "2G/3G/4G")
                }));
            }
        }
    }

    static IEnumerator HttpBugRequest(params object[] args) {
        string request_url = "http://report.gamereport.example/report?type=5&params=";

        int i = 0;
        int lengthPre = args.Length - 1;
        // Writes every argument but the last with a comma after it, then the last one bare, so
        // (13, 4.2, 7) becomes "13,4.2,7".
        while (i < lengthPre) {
            request_url = request_url + args[i].ToString() + ",";
            ++i;
        }

        request_url += args[i].ToString();

        WWW www = new WWW(request_url);
        Debuger.Log("[report反馈]" + www.url);
        yield return www;

        if (null != www.text) {
            Debuger.Log("[report反馈]" + www.text);
        }

        if (null != www.error) {
            Debuger.Log("[report反馈]" + www.error);
        }
    }
}
