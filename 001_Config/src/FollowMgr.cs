// Follow-state questions of the player pages.
public class FollowMgr : Singleton<FollowMgr>
{
    // True when the local player follows the other one, so the follow can be cancelled.
    public bool OnCheckCancelFollow(FollowType type)
    {
        return type == FollowType.MeFollowYou || type == FollowType.MeAndYou;
    }
}
