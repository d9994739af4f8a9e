using System;

namespace Quant.Common.Utils
{
    public static partial class DateTimeUtils
    {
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
            return digits == 9 ? value * 1000 + time.Millisecond : value;
        }
    }
}
