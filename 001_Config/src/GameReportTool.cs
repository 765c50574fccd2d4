/*
 * Sends payment-step reports to a report server as a GET request whose params field is a
 * comma-joined list of order, player, device and network details. SendPayStep gathers the values
 * and starts HttpBugRequest on Driver.Instance, and nothing is sent when that instance is null.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameReportTool
{
    public enum GameSendType
    {
        PayStep = 88,
    }
    public enum PayStep
    {
        PayGetOrder = 1,//1 获取订单
        PayGetOrder_Result = 2,//1获取订单 2获取订单结果 3商店(电信)支付结果 4自己的支付结果 5请求支付结果 6请求支付结果的结果 7IOS支付渠道验证结果
        BuyMoney = 3,
        PayGetResult = 4,//play+渠道"#"+商店cp+消费点"#"+操作方式+"#"+下单冻结情况
        ReqGetPayResult = 5,
        ReqGetPayResult_Result = 6,
        IOSPayResult = 7,
        IOSPayResult_Result = 8,
    }
    /// <summary>
    /// Report type placed in the URL; SendPayStep sets it to 88 before each request.
    /// </summary>
    static int sendType = 10;
    /// <summary>
    /// 发送购买步骤
    /// </summary>
    /// <param name="step">步骤</param>
    /// <param name="param">特殊参数</param>
    public static void SendPayStep(PayStep step, string param = "")
    {
        GameReportTool.sendType = (int)GameReportTool.GameSendType.PayStep;
        string channel = string.Empty;
        if (!string.IsNullOrEmpty(Umeng.Analytics.ChannelId))
            channel = Umeng.Analytics.ChannelId;
        // EscapeDataString turns commas in param, the account and the device model into %2C, so
        // they do not add extra fields to the comma-separated list.
        if (Driver.Instance != null)
            Driver.Instance.StartCoroutine(HttpBugRequest((int)step, LocalDataManager.PayOrderID, LocalDataManager.PayProductID, Uri.EscapeDataString(param ?? string.Empty), PayTool.PriceLocal,
                                          LocalDataManager.ID, Uri.EscapeDataString(LocalDataManager.PlayerAccount), Time.realtimeSinceStartup,
                                          NetworkUpdater.instance.GetDeviceInfo(), NetworkUpdater.instance.GetIsJailBreak(), Driver.VERSION, channel,
                                          Uri.EscapeDataString(SystemInfo.deviceModel).Trim(new char[] { ',' }), Application.platform,
                                          Uri.EscapeDataString(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ? "WiFi" : "2G/3G/4G")));
    }
    static IEnumerator HttpBugRequest(params object[] args)
    {
        string url = "http://report.example/report?type=" + GameReportTool.sendType.ToString() + "&params=";
        // Joins the arguments with commas, so (4, A, 1.5) gives params=4,A,1.5; at least one
        // argument is needed because the last one is read by index.
        for (int i = 0, length = args.Length - 1; i < length; i++)
        {
            url += args[i].ToString() + ",";
        }
        url += args[args.Length - 1].ToString();
        WWW www = new WWW(url);
        Debuger.Log("[report反馈]" + www.url);
        yield return www;
        if (www.text != null)
        {
            Debuger.Log("[report反馈]" + www.text);
        }
        if (www.error != null)
        {
            Debuger.Log("[report反馈]" + www.error);
        }
    }
}
