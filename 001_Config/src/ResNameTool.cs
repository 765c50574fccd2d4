// Maps player values to the sprite names and texts the lists show. Sprite names follow the
// "Sex_<n>" pattern the danmu list uses; texts are language rows.
public static class ResNameTool
{
    public static string GetSex(long sex)
    {
        return "Sex_" + sex;
    }

    // The online-state sprite.
    public static string GetState(long state)
    {
        return "State_" + state;
    }

    // The word of an online state (PlayerGameState: 0 offline, 1 online, OnlineState.Online in a match,
    // OnlineState.Invite invited): row "GameState<n>".
    public static string GetGameStateStr(long state)
    {
        return LanguageManager.GetLanguage("GameState" + state);
    }

    // The follow-state sprite of a relation type (FollowType values).
    public static string GetGuanZhuSpName(long relType)
    {
        return "GuanZhu_" + relType;
    }

    // True when the local player follows the other one (FollowType MeFollowYou or MeAndYou).
    public static bool checkIsFollow(long relType)
    {
        return relType == (long)FollowType.MeFollowYou || relType == (long)FollowType.MeAndYou;
    }

    // A fan's latest dynamic line; a number is a language key.
    public static string GetSign(string msg)
    {
        return string.IsNullOrEmpty(msg) ? string.Empty : LanguageManager.GetLanguage(msg);
    }

    public static string GetPlayerSign(long type)
    {
        return ((usercmd.MFollowType)type).ToString();
    }

    // Why a player is suggested (InterestType): row "Interest<n>"; the city's is a format for its TypeValue.
    public static string GetInsterestSign(long type)
    {
        return LanguageManager.GetLanguage("Interest" + type);
    }

    // A custom room's type (its Model, a RoomType) and privacy (0 open, 1 by invitation, 2 with a password), in the
    // texts CreateRoomPopUI lists them with.
    public static string GetCreateRoomType(long type)
    {
        return LanguageManager.GetLanguage(new int[] { 4001, 4002, 4042 }[type]);
    }

    public static string GetCreateRoomPri(long priv)
    {
        return LanguageManager.GetLanguage(new int[] { 4279, 4280, 4281 }[priv]);
    }

    // The player's own position text, or else the city or country of the packed location.
    public static string GetPlayerAddr(long location, string position)
    {
        if (!string.IsNullOrEmpty(position))
        {
            return position;
        }
        string key = QQMath.GetCountryOrCity(location);
        return string.IsNullOrEmpty(key) ? string.Empty : LanguageManager.GetLanguage(key);
    }

    // Marks each occurrence of the search word (ignoring case) in green.
    public static string SearchWordLight(string search, string text)
    {
        if (string.IsNullOrEmpty(search) || string.IsNullOrEmpty(text))
        {
            return text;
        }
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        int from = 0;
        int at;
        while ((at = text.IndexOf(search, from, System.StringComparison.OrdinalIgnoreCase)) >= 0)
        {
            sb.Append(text, from, at - from).Append("[63c313]").Append(text, at, search.Length).Append("[-]");
            from = at + search.Length;
        }
        return sb.Append(text, from, text.Length - from).ToString();
    }
}
