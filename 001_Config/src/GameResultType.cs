public enum GameResultType
{
	Rank		=0,	//排名	
	Level		,	//等级
	Mvp			,	//mvp
	Win			,	//胜利
	NotWin		,	//未胜利
	PlayerLevel	,	//游戏内玩家等级
	Result		,	//结果
	FlashOver	,	//闪电战结束了
	Floor		,	//段位
	CorpBattle	,	//军团战胜利或惜败
	CorpReward	,	//军团战怒气值
}
