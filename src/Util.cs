using System;
using System.Globalization;
using System.Text;

/// <summary>
/// Small shared helpers: unix time in milliseconds, joined strings, price text.
/// </summary>
public static partial class Util
{
    private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    #region Time
    /// <summary>
    /// Milliseconds since 1970-01-01 UTC.
    /// </summary>
    public static double ConvertDateTimeToUnixTime(DateTime dateTime)
    {
        return (dateTime.ToUniversalTime() - UNIX_EPOCH).TotalMilliseconds;
    }

    /// <summary>
    /// The UTC time of a unix time in milliseconds, given as a number or as its text.
    /// </summary>
    public static DateTime ConvertUnixTimeToDateTime(object unixTimeMilliseconds)
    {
        double milliseconds = Convert.ToDouble(unixTimeMilliseconds, CultureInfo.InvariantCulture);
        return UNIX_EPOCH.AddMilliseconds(milliseconds);
    }

    /// <summary>
    /// True when the time is at or before now (UTC).
    /// </summary>
    public static bool IsTimeOver(DateTime time)
    {
        return IsTimeOver(time, DateTime.UtcNow);
    }

    public static bool IsTimeOver(DateTime time, DateTime currentTime)
    {
        return (time - currentTime).TotalMilliseconds <= 0;
    }
    #endregion

    #region String
    public static string StringFormat(params string[] texts)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < texts.Length; i++)
        {
            builder.Append(texts[i]);
        }

        return builder.ToString();
    }

    /// <summary>
    /// The value with thousands separators, e.g. 12345 gives "12,345".
    /// </summary>
    public static string GetPriceStringFromValue(object value)
    {
        return string.Format(CultureInfo.InvariantCulture, "{0:#,0}", value);
    }
    #endregion
}
