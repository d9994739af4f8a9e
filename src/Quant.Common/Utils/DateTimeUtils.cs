using System;
using System.Globalization;

namespace Quant.Common.Utils
{
    /// <summary>
    /// 日期时间工具
    /// </summary>
    public static partial class DateTimeUtils
    {
        /// <summary>
        /// 由日期（yyyyMMdd）与时间（HHmmss，digits 为 9 时 HHmmssfff）合成时间
        /// </summary>
        public static DateTime GetDateTime(int day, int time, int digits)
        {
            string text = day.ToString("D8") + time.ToString("D" + digits);
            return DateTime.ParseExact(text, digits == 9 ? "yyyyMMddHHmmssfff" : "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }
    }
}
