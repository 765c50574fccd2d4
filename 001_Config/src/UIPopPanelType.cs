public enum UIPopPanelType
{
	None					= 0		,//啥也不弹	
	ChangeName				       	,//改变用户名
	NoWatch					= 5		,//不让看戏
	WaitNet					= 6		,//等待网络回应
	SettingPanel			       	,//设置面板
	ShareUIPanel			       	,//分享面板
	BeInvidePanel			       	,//被邀请
	InvidedPanel			       	,
	LevelUpPanel			       	,//等级升级
	ShareCoinPopTip			       	,//分享提示信息
	PopMenuNotice			       	,//公告栏
	SettingPanel817			       	,//设置面板
	FindPasswordPopPanel		   	,//找回密码面板	
	RecyclePopPanel			       	,//回收信息
	FlashStart				       	,//闪电战开始
	ChangeHeadProp			       	,
	ComposePop				       	,//合成弹窗
	FriendPop				       	,//新版关系链
	lt_zhuyebt				       	,//乱套_主页背景图
	lt_zhuyeliuyan			       	,//乱套_主页留言
	ShellPopUIPanel			       	,//炸弹皮肤面板
	SigninPopUIPanel		       	,//签到弹窗
	KeyNameSkinPop			       	,//年
	LBSPopPanel				       	,//Lbs打开会获得更多金币
	AppraisePopUIPanel		       	,//应用评论
	QuickModifyUserNamePopPanel	   	,//快速修改用户昵称
	CreateRoomPopUI			       	,
	WeixinRewardPopPanel		   	,//微信奖励
	GameResultPop				   	,//分享成功
	RedBagMainPopUIPanel		   	,//红包面板
	YaoOpenPopPanel				   	,//摇一摇开始
	RadarOpenPopPanel			   	,//雷达开始
	FindFriendsPopPanel			   	,

	ChangeBindPhone1PopPanel	 	,//修改绑定手机1
	ChangeBindPhone2PopPanel	 	,//修改绑定手机2
	ChangeBindPhone3PopPanel	 	,//修改绑定手机3

	WenJuan1PopPanel	 			,//问卷调查1
	WenJuan2PopPanel	 			,//问卷调查2
	WenJuanDownLoadPopPanel	 		,

	RadarOpenShowMorePopPanel	 	,

	RegisterPhone1PopPanel	 		,//手机注册1
	RegisterPhone2PopPanel	 		,//手机注册2
	
	RegisterAccount1PopPanel	 	,//账户注册1
	RegisterAccount2PopPanel	 	,//账户注册2
	
	RegisterPassword1PopPanel	 	,
	RegisterPassword2PopPanel	 	,

	ForgetPassword1PopPanel	 		,
	ForgetPassword2PopPanel	 		,
	        LadderRankPop,  //天梯排行
	ZhanDuiMainPanel           ,//战队主界面
	ZhanDuiReadyPanel          ,//战队撮合界面
	ShopMaterialBoxPop               , //打开天梯理盘
	ServerListPopPanel              , //服务器切换界面
	SendGiftPopPanel,   //赠送印加礼盘
	RechargeUIPanel,//充值界面
	VIPInfoUIPanel,//vip特权界面
	ChestsResultPanel,//印加结果面板
	ShopExpPopPanel, //玩家进经验条
	RelationSubscribePopPanel, //订阅数提示界面
	ShopUnlockPopPanel,//商城解锁界面
	MagicBoxPopUIPanel,//左下角抽奖箱面板
	GetBBTPopPanel,//获得拔拔兔界面
	ChestsUnlockPopPanel,//解锁印加界面
	VIPUnlockPopPanel,//开通印加界面
	ShopColorTipPanel,//商城换色界面
	ModifyUserNamePopPanel,
	ZhanDuiBattlePanel,
}
