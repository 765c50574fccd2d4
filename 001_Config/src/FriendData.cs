// Relation values of UINetData.CheckRelation (FollowType numbers).
public class FriendData
{
    public enum FriendRelation
    {
        Focus = FollowType.MeAndYou,
    }
}
