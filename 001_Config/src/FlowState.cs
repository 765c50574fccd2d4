public enum FlowState
{
	None					=0,
	LoginingState			,	//登陆Master中
	LoginRequestState		,	//发送登陆选项
	LoginRequestFinished	,	//发送登陆选项完成
	AddRoleState			,	//需要客户端发送添加角色数据
	ChoseRoleState			,	//需要客户端发送选择角色数据
	RequestAuth				,	//请求签名
	RequestAuthed			,	//完成请求签名
	AuthKeyState			,	//发送签名
	LoginOK					,	//登录成功
}
