// The game mode of a room login (NetworkUpdater.RequestLogin's model argument: 0 free, 1 with a
// friend, 2 watching, 5 flash).
public static class ModeType
{
    public const int JoinFriendGame = 1;
    // No login call passes the team mode; it takes the free number 3.
    public const int TEAM = 3;
    public const int FLASH = 5;
}
