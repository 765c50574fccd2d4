using Config.ConfigObj;

// The text shared after a match: the ShareConfig entry for the ranking end (Id 2) or the time-out
// end (Id 1), translated.
public static class ShareTextTool
{
    public static string GetShareTextTimeOut(bool isRank)
    {
        ShareConfig config = ShareConfig.Get(isRank ? 2 : 1);
        return config == null ? string.Empty : LanguageManager.GetLanguage(config.Content);
    }
}
