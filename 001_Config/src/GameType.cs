// Room kinds as the rank items name them.
public static class GameType
{
    public const RoomType Normal = RoomType.Normal;
}
