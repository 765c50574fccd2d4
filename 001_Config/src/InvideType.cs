public enum InvideType
{
	Team	=0,	//组队邀请
	Corp	,	//军团邀请
	ByGPS	=3,	// nearby-player invite (RetTeamInvite.InvType)
	ByYaoB	=5,	// shake invite
}
