/*
 * Passes log and warning messages on to Unity's Debug, but only while the static EnableLog switch
 * is true.
 */
using UnityEngine;

/// <summary>
/// 调试日志开关：EnableLog 为 true 时经 Debug 输出
/// </summary>
public class Debuger
{
    public static bool EnableLog = true;

    public static void Log(object message)
    {
        if (EnableLog)
        {
            Debug.Log(message);
        }
    }

    public static void Log(string message, params object[] args)
    {
        if (EnableLog)
        {
            // string.Format runs only when args are given, so a message containing braces but no
            // args is logged unchanged.
            Debug.Log(args == null || args.Length == 0 ? message : string.Format(message, args));
        }
    }

    public static void LogWarning(object message)
    {
        if (EnableLog)
        {
            Debug.LogWarning(message);
        }
    }
}
