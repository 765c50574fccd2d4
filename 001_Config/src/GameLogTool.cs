/*
 * Provides an on-screen log viewer. When EnabelTool is set, it captures Unity log messages, groups
 * identical ones with a counter, and draws them in a scroll view over the left half of the screen.
 * The latest message is also saved to PlayerPrefs and shown again as a warning on the next start.
 * Separately, touching the screen with five fingers toggles the FPS overlay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityNetwork;
using System.Linq;

public class GameLogTool : MonoBehaviour
{
    public bool EnabelTool = false;
    private Dictionary<string, LogInfo> LogDic;
    private Vector2 scrollPosition;
    private bool inited;
    private int count = 0;
    void Awake()
    {
        // Logging is off by default and only turned back on in Start when the tool is enabled.
        Debuger.EnableLog = false;
    }
    /// <summary>
    /// One grouped log line: its key text, its type for colouring, and how many times it appeared.
    /// </summary>
    public class LogInfo
    {
        public LogType type = LogType.Log;
        public string Text = string.Empty;
        public int Count = 1;
        public LogInfo()
        {
        }
        public LogInfo(string text, LogType typ)
        {
            Text = text;
            type = typ;
        }
    }
    void Start()
    {
        //收测试消息
        if (EnabelTool && !inited)
        {
            Debuger.EnableLog = true;
            LogDic = new Dictionary<string, LogInfo>();

            Application.RegisterLogCallback(HandleLog);
            inited = true;
            string lastlog = PlayerPrefs.GetString("LastDebug", string.Empty);
            // Seeds the view with the message HandleLog saved in the previous session.
            LogDic.Add(lastlog, new LogInfo(lastlog, LogType.Warning));
        }
    }
    void Update()
    {
        // count is not reset when the fingers lift, so five-finger frames add up; the overlay
        // toggles on the 122nd such frame and then every 121 after that.
        if (Input.touchCount == 5)//五指点击屏幕
        {
            if (count > 120)
            {
                count = 0;
                if (gameObject.GetComponent<FpsTool>() == null)
                {
                    gameObject.AddComponent<FpsTool>();
                }
                else
                {
                    GameObject.Destroy(gameObject.GetComponent<FpsTool>());
                }

                if (MessageBoxUIPanel.instance != null)
                {
                    MessageBoxUIPanel.instance.Close();
                }

            }
            count++;
        }
    }
    void HandleLog(string logString, string stackTrace, LogType type)
    {

        // The key is type:message; errors also carry the stack trace, so the same error from
        // different call sites is listed separately.
        string key = "{0}:{1}";

        if (type == LogType.Error)
        {
            key = string.Format(key, type, logString + '\n' + stackTrace);
        }
        else
        {
            key = string.Format(key, type, logString);
        }
        // Overwritten on every message, so only the latest one survives a restart.
        PlayerPrefs.SetString("LastDebug", "Last" + key);
        if (LogDic.ContainsKey(key))
        {
            LogDic[key].Count++;
        }
        else
        {
            LogDic.Add(key, new LogInfo(key, type));
        }
        CheckLog();
    }
    void OnGUI()
    {
        if (inited)
        {
            ProcessLog();
        }
    }
    void ProcessLog()
    {
        // Drawn on every GUI pass, and contentColor is set for each entry from its log type.
        GUILayout.BeginArea(new Rect(0, 0, Screen.width * 0.5f, Screen.height));
        scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(Screen.width * 0.5f),
            GUILayout.Height(Screen.height));
        foreach (var item in LogDic)
        {
            switch (item.Value.type)
            {
                case LogType.Log:
                    GUI.contentColor = Color.black;
                    break;
                case LogType.Warning:
                    GUI.contentColor = Color.yellow;
                    break;
                case LogType.Exception:
                case LogType.Error:
                    GUI.contentColor = Color.red;
                    break;
                default:
                    GUI.contentColor = Color.white;
                    break;
            }
            GUILayout.Label(item.Key + "--- Count=" + item.Value.Count);
        }
        // Removes all grouped entries.
        if (GUILayout.Button("清除"))
        {
            CleanLog();
        }
        GUILayout.EndScrollView();
        GUILayout.EndArea();

    }

    void CheckLog()
    {
    }

    void CleanLog()
    {
       LogDic.Clear();
    }
}
