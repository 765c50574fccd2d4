internal enum ResultCode : int
{
	ErrorCodeOkay 		= 0,
	ErrorCodeName 		= 1,	// 密码错误
	ErrorCodeVersion 	= 2,	// 版本不对
	ErrorCodeRoom 		= 3,	// 游戏房间不存在
	ErrorCodeDb			= 4,	// 用户不存在或此用户被封号
	ErrorCodePass 		= 5,	// 昵称太长
	ErrorCodeParam 		= 6,	// 参数有误
	ErrorCodeSession	= 7,	// 签名验证失败
	ErrorCodeNotExist	= 11,
	ErrorCodeOffline	= 12,
	ErrorCodeIsFull		= 13,
	ErrorCodeUnPlay		= 14,	// 非游戏中玩家无法进行此操作
	//------------以下暴涨常规--------------
	ErrorCodeFollow		= 15,	// 看戏时添加关注
	ErrorCodeSelf		= 16,	// 不可关注自己
	ErrorCodeVerify		= 17,	// 验证码错误，不是4位数字
	ErrorCodeTooQuick	= 18,	// 发消息太快
	RetOpSuccess		= ErrorCodeOkay,	// success, under the names the screens read
	ResultCode_Successed	= ErrorCodeOkay,
	Very_Good		= ErrorCodeOkay,
}
