/// <summary>
/// 对方麦的信息
/// 如果这三个需要放在网络端的定义
/// </summary>
public static class P2PProtocal
{
    //p2p
    public const byte Null = 0;//保留
    //------mic----
    public const byte RegisterMic = 1;//用户注册的消息
    public const byte MicSamples = 2;//用户录取的音频频率
    public const byte DegisterMic = 3;//反注册的消息
    //增加一个优化的数据头
    public const byte MicSamples2 = 4;//用户录取的音频频率
    //------end mic----

	//music
	public const byte MESSAGE_VOICE_ANCHOR = 7;//音频消息锚点
	public const byte MESSAGE_SHIELD_VOIVE = 8;//请求语音
	public const byte MESSAGE_BACK_SHIELD_VOIVE = 9;//是否屏蔽语音

}
