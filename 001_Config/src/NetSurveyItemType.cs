/// <summary>
/// 检测Http或者Tcp连接类型
/// </summary>
public enum NetSurveyItemType
{
    None = 0,

    /// <summary>
    /// http类型
    /// </summary>
    Http = 1,

    /// <summary>
    /// tcp类型
    /// </summary>
    Tcp = 2,

    /// <summary>
    /// udp类型
    /// </summary>
    Udp = 3,
}
