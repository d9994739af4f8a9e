/*
 * Converts between DateTime and the integer date (yyyyMMdd) and time (HHmmss, or HHmmssfff when
 * digits is 9) forms, parsing with the invariant culture.
 */
using System;
using System.Globalization;

namespace Quant.Common.Utils
{
    /// <summary>
    /// 日期时间工具
    /// </summary>
    public static class DateTimeUtils
    {
        /// <summary>
        /// 由日期（yyyyMMdd）与时间（HHmmss，digits 为 9 时 HHmmssfff）合成时间
        /// </summary>
        public static DateTime GetDateTime(int day, int time, int digits)
        {
            // Zero-padding restores the leading zeros the int drops: time 93000 with digits 6
            // becomes "093000", which parses as 09:30:00.
            string text = day.ToString("D8") + time.ToString("D" + digits);
            return DateTime.ParseExact(text, digits == 9 ? "yyyyMMddHHmmssfff" : "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 日期（yyyyMMdd）
        /// </summary>
        public static int GetDate(DateTime date)
        {
            return date.Year * 10000 + date.Month * 100 + date.Day;
        }

        /// <summary>
        /// 时间（HHmmss，digits 为 9 时 HHmmssfff）
        /// </summary>
        public static int GetTime(this DateTime time, int digits = 6)
        {
            int value = time.Hour * 10000 + time.Minute * 100 + time.Second;
            // Example: 09:30:05.250 gives 93005, or 93005250 when digits is 9.
            return digits == 9 ? value * 1000 + time.Millisecond : value;
        }
    }
}
