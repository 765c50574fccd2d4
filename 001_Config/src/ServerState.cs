public enum ServerState
{
	None				=0,	//无
	LoginConnecting		,	//正在连接LoginServer
	LoginConnected		,	//连接成功LoginServer
	LoginDisconnect		,	//LoginServer断线
	SubConnecting		,	//正在连接SubServer
	SubConnected		,	//连接成功SubServer
	SubDisConnect		,	//SubServer断线
}
