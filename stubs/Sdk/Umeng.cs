// Stand-in for the Umeng analytics SDK: calls are recorded here and nothing is sent.
using System.Collections.Generic;

public static class Umeng
{
    public static class Analytics
    {
        public static string AppKey { get; private set; }
        public static string ChannelId { get; private set; }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            AppKey = appKey;
            ChannelId = channelId;
        }

        // The device report comes from the phone's native SDK; without it there is none.
        public static string GetDeviceInfo()
        {
            return null;
        }
    }

    public static class GA
    {
        public static readonly List<string> StartedLevels = new List<string>();

        public static void StartLevel(string level)
        {
            StartedLevels.Add(level);
        }
    }
}
