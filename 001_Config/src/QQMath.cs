using System;
using UnityEngine;
using Config.ConfigObj;

// Time, distance, place and text helpers of the screens. Server times are unix seconds, shown in
// the server's zone (UTC+8), the same frame as UINetData.SeverTime.
public static class QQMath
{
    private static readonly DateTime UnixStart = new DateTime(1970, 1, 1, 8, 0, 0);

    public static uint ConvertDateTimeInt(this DateTime time)
    {
        return (uint)(time - UnixStart).TotalSeconds;
    }

    public static DateTime ConvertTime(this uint timeStamp)
    {
        return UnixStart.AddSeconds(timeStamp);
    }

    private static DateTime Parse(string timeStamp)
    {
        return ConvertTime((uint)long.Parse(timeStamp));
    }

    public static string FormatUnix(string timeStamp)
    {
        return Parse(timeStamp).ToString("yyyy-MM-dd HH:mm");
    }

    public static string FormatUnixTime(string timeStamp)
    {
        return Parse(timeStamp).ToString("yyyy-MM-dd");
    }

    public static string FormatUnixTimeHourAndMin(string timeStamp)
    {
        return Parse(timeStamp).ToString("HH:mm");
    }

    // The time passed since the stamp.
    public static TimeSpan FormatUnixTimeHaveGone(string timeStamp)
    {
        return UINetData.SeverTime - Parse(timeStamp);
    }

    public static string YearMouthDay(long timeStamp)
    {
        return ConvertTime((uint)timeStamp).ToString("yyyy-MM-dd");
    }

    // Today's stamps as hour and minute, older ones as a date.
    public static string GetOldTime(long timeStamp)
    {
        DateTime time = ConvertTime((uint)timeStamp);
        return time.Date == UINetData.SeverTime.Date ? time.ToString("HH:mm") : time.ToString("yyyy-MM-dd");
    }

    public static string GetOldTime(string timeStamp)
    {
        return GetOldTime(long.Parse(timeStamp));
    }

    // Seconds as minutes:seconds.
    public static string GetTime(uint seconds)
    {
        return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }

    public static string GetCountTime(uint seconds)
    {
        return GetTime(seconds);
    }

    // Seconds as hours:minutes:seconds.
    public static string GetTwoTime(int seconds)
    {
        seconds = Math.Max(seconds, 0);
        return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }

    public static string GetLeftTime(int seconds)
    {
        return GetTwoTime(seconds);
    }

    public static string GetChinaTime(int seconds)
    {
        return GetOneTime(seconds);
    }

    public static string GetDefualtTime(int seconds)
    {
        return GetOneTime(seconds);
    }

    // A duration in its largest units: days, hours, minutes and seconds as far as they are not 0.
    public static string GetOneTime(double seconds)
    {
        TimeSpan span = TimeSpan.FromSeconds(Math.Max(0, (long)seconds));
        if (span.TotalDays >= 1)
        {
            return string.Format("{0}d {1}h", (int)span.TotalDays, span.Hours);
        }
        if (span.TotalHours >= 1)
        {
            return string.Format("{0}h {1}m", span.Hours, span.Minutes);
        }
        if (span.TotalMinutes >= 1)
        {
            return string.Format("{0}m {1}s", span.Minutes, span.Seconds);
        }
        return string.Format("{0}s", span.Seconds);
    }

    // A shop item's use time; 0 is an item kept for ever.
    public static string getShopTime(int seconds)
    {
        return seconds == 0 ? "∞" : GetOneTime(seconds);
    }

    // Hundredths of a second as seconds with one decimal.
    public static float GetSoundTime(int hundredths)
    {
        return (float)Math.Round(hundredths / 100f, 1);
    }

    public static string GetWight(double weight)
    {
        return ((long)weight).ToString();
    }

    // Metres between two points given in degrees.
    public static double GetDestance(double lat1, double lng1, double lat2, double lng2)
    {
        const double EarthRadius = 6378137.0;
        double a = lat1 * Math.PI / 180.0;
        double b = lat2 * Math.PI / 180.0;
        double dLat = a - b;
        double dLng = (lng1 - lng2) * Math.PI / 180.0;
        double s = 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(a) * Math.Cos(b) * Math.Pow(Math.Sin(dLng / 2), 2)));
        return s * EarthRadius;
    }

    public static string GetDistance(int metres)
    {
        return metres < 1000 ? metres + "m" : (metres / 1000f).ToString("0.0") + "km";
    }

    // Location packs the country in the high 16 bits and the city in the low 16.
    public static string GetCountryOrCity(long location)
    {
        int city = (int)(location & 0xffff);
        int country = (int)(location >> 16);
        if (city > 0)
        {
            return GetCityStr(city);
        }
        CityConfig asCity = CityConfig.Get(country);
        if (asCity != null)
        {
            return asCity.Name;
        }
        CountryConfig config = CountryConfig.Get(country);
        return config == null ? string.Empty : config.name;
    }

    // The flag sprite of a country.
    public static string GetCountryStr(int countryId)
    {
        CountryConfig config = CountryConfig.Get(countryId);
        return config == null ? string.Empty : config.Icon;
    }

    // The language key of a city's name.
    public static string GetCityStr(int cityId)
    {
        CityConfig config = CityConfig.Get(cityId);
        return config == null ? string.Empty : config.Name;
    }

    // "x,y,z" as a vector.
    public static Vector3 String2Vector3(string text)
    {
        Vector3 v = Vector3.zero;
        if (string.IsNullOrEmpty(text))
        {
            return v;
        }
        string[] parts = text.Split(',');
        if (parts.Length > 0) v.x = float.Parse(parts[0]);
        if (parts.Length > 1) v.y = float.Parse(parts[1]);
        if (parts.Length > 2) v.z = float.Parse(parts[2]);
        return v;
    }

    public static bool IsFristEndSpace(string text)
    {
        return !string.IsNullOrEmpty(text) && (char.IsWhiteSpace(text[0]) || char.IsWhiteSpace(text[text.Length - 1]));
    }

    public static bool isAllNumber(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        foreach (char c in text)
        {
            if (c < '0' || c > '9')
            {
                return false;
            }
        }
        return true;
    }

    // True when the text holds a character other than a letter or a digit.
    public static bool isHaveFilterWord(string text)
    {
        return HasFiltered(text, false);
    }

    // The same, with spaces inside the text allowed.
    public static bool isHaveFilterWordAndSpace(string text)
    {
        return HasFiltered(text, true);
    }

    private static bool HasFiltered(string text, bool allowSpace)
    {
        foreach (char c in text ?? string.Empty)
        {
            if (!char.IsLetterOrDigit(c) && !(allowSpace && c == ' '))
            {
                return true;
            }
        }
        return false;
    }

    public static void CleanChild(Transform parent)
    {
        CommonUtil.CleanChild(parent);
    }
}
