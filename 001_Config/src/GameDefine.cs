/*
 * Holds global read-only definitions: the test language, the game name, resource folder prefixes,
 * a parameterless callback delegate type, and storage paths built from Unity's data and persistent
 * data folders.
 */
using UnityEngine;


/// <summary>
/// 游戏全局定义
/// </summary>
public class GameDefine
{
    #region 游戏语言

    /// <summary>
    ///    测试语言 简体中文
    /// </summary>
    public static readonly SystemLanguage TEST_LANGUAGE = SystemLanguage.ChineseSimplified;

    #endregion 游戏语言

    #region 游戏相关

    /// <summary>
    ///   游戏名
    /// </summary>
    public static readonly string GAME_NAME = "球球大作战";

    public static readonly string UNSAFECONFIG = Application.streamingAssetsPath + "/Config/UnSafeConfig.xml";

    #endregion 游戏相关

    public static readonly string SOUNDPATH = "Sound/";

    public static readonly string PANELPATH = "UIPrefab/";

    public delegate void EventCallBack();

    /// <summary>
    /// 本地数据缓存路径
    /// </summary>
    public static readonly string PATH_DATA_ROOT = Application.persistentDataPath + "/LocalData/";

    /// <summary>
    /// Chat records go in the ChatRecord folder under the LocalData root, so they always sit
    /// beneath the persistent data path.
    /// </summary>
    public static readonly string PATH_DATA_Chat = PATH_DATA_ROOT + "ChatRecord/";
}
