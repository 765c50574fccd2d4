public enum UIPanelType
{
	None			= 0,	//无ui
	GameLogo		,	//logoui面板
	GameName		= 3,   //ui姓名面板
	Relation		,	//关系链
	PersonInfo		,	//个人信息
	ComPleteInfo	,	//完成信息
	DeblockingIcon	,	//解封头像
	ChangeIcon		,	//改变头像
	UserRegister	,	//用户注册
	MyFriend		,	//关系链好友列表
	ReadyGame		,	//匹配游戏
	PlayerInGame	,	//玩家游戏中
	ViewerInGame	,	//观众游戏中
	GameResult		,	//游戏结算
	GameResultRank	,	//吃球计数
	NewGuidePanel	,	//新手引导
	ShopUIPanel		,   //商城
	FlashDeath		,	//闪电战死亡
	FlashOver		,	//闪电战即将结束
	TicketPanel		,	//临时版礼券pannel
	BallStoryUIPanel	,	//技能球说明界面
	ChatUIPanel		,	//临时聊天pannel
	FlashCreateDeath,	//闪电战死亡状态创建
    GuanZhanPanel,	//关注关战斗界面
	Rank,            //老排行
	PersonalCenter,
}
