public enum RoomType{
	Free		=0,	//自由房
	Team		,	//好友房
	Flash		,	//闪电战
	Normal		= Free,
}
