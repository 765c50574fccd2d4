public enum SoundType
{
	None		=0	,
	Bk				,	//背景声
	BeEat			,	//被吃
	End				,	//结束播报
	SelfSpilt		,	//自己分裂
	OtherSpilt		,	//他人分裂
	Pop				,	//弹窗
	Btn				,	//按钮点击
	Logo			,	//logoui面板声音
	Combine			,	//合并对象成功
	Eat				,	//吃其他对象成功
	Music_Menu		,	//主界面背景音乐
}
