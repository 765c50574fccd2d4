using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// 格式匹配
/// </summary>
public class FormatMatch
{
    #region 格式
    /// <summary>
    /// 邮箱格式
    /// </summary>
    public static readonly string MailFormat = @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";

    /// <summary>
    /// 用户名格式：6-15位，大小写字母，数字，下划线,字母开头。
    /// </summary>
    public static readonly string UserNameFormat = @"(?i)^[a-z][\w]{5,14}$";

    /// <summary>
    /// 密码格式长度8位以上，必须是数字，大小写字母，符号_#@中的至少两中组合。
    /// </summary>
    public static readonly string PassWordFormat = @"^(?!^\d+$)(?!^[a-zA-Z]+$)(?!^[_#@]+$).{8,}";

    #endregion
    /// <summary>
    /// 比配
    /// </summary>
    /// <param name="format"> 使用静态格式 </param>
    /// <param name="matchStr"> 比配对象</param>
    public static bool MatchRegex(string format, string matchStr)
    {
        if (!string.IsNullOrEmpty(matchStr))
        {
            Regex regex = new Regex(format);
            return regex.IsMatch(matchStr);
        }
        return false;
    }

    /// <summary>
    /// 比配
    /// </summary>
    /// <param name="matchStr">比配对象</param>
    public static bool MatchNoSpace(string matchStr)
    {
        if (!string.IsNullOrEmpty(matchStr))
        {
            return matchStr.Contains(" ");
        }
        return false;
    }
    /// <summary>
    /// 比配
    /// </summary>
    /// <param name="length"> 最短长度</param>
    /// <param name="matchStr">  比配对象</param>
    public static bool MatchLength(int length, string matchStr)
    {
        if (!string.IsNullOrEmpty(matchStr) && length > 0)
        {
            return matchStr.Length >= length ? true : false;
        }

        return false;
    }

}
