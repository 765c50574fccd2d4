public enum ReprotType
{
	Photo	=1,	//照片举报
	Message	=2,	//弹幕举报
	Record	=3,	//用户举报
}
