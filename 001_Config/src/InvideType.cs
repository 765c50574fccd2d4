public enum InvideType
{
	Team	=0,	//组队邀请
	Corp	,	//军团邀请
}
