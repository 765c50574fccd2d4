/// <summary>
/// Follow relation states; None is zero and later members count up from one.
/// </summary>
public enum FollowType
{
	None		=0,
	NotFollow	,
	MeFollowYou	,
	YoFollowMe	,
	MeAndYou	,
}
