// Stand-in for the Bugly crash-report plug-in: settings are recorded here and nothing is sent.
namespace com.tencent.bugly.unity3d
{
    public enum LogSeverity
    {
        LogDebug,
        LogInfo,
        LogWarning,
        LogAssert,
        LogError,
        LogException,
    }

    public static class Bugly
    {
        public static bool LogEnabled { get; private set; }
        public static LogSeverity HandlerLevel { get; private set; }
        public static string AppVersion { get; private set; }
        public static string Channel { get; private set; }
        public static string ReportDelayTime { get; private set; }
        public static string AppId { get; private set; }
        public static bool ExceptionHandlerEnabled { get; private set; }

        public static void EnableLog(bool enable)
        {
            LogEnabled = enable;
        }

        public static void RegisterHandler(LogSeverity level)
        {
            HandlerLevel = level;
        }

        public static void SetAppVersion(string version)
        {
            AppVersion = version;
        }

        public static void SetChannel(string channel)
        {
            Channel = channel;
        }

        public static void SetReportDelayTime(string delay)
        {
            ReportDelayTime = delay;
        }

        public static void InitSDK(string appId)
        {
            AppId = appId;
        }

        public static void EnableExceptionHandler()
        {
            ExceptionHandlerEnabled = true;
        }
    }
}
