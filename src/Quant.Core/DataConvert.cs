/*
 * Turns any object into int, decimal or bool by formatting it as invariant-culture text and
 * parsing that text, giving 0 or false when parsing fails.
 */
using System;
using System.Globalization;

namespace Quant.Core
{
    /// <summary>
    /// 数据转换：无法转换时返回默认值（0、false）
    /// </summary>
    public static class DataConvert
    {
        /// <summary>
        /// 转为整数（小数部分舍去）
        /// </summary>
        public static int ToInt32(object value)
        {
            decimal result = ToDecimal(value);
            // Values outside the int range give 0 rather than being clamped; the cast drops the
            // fraction toward zero, so 3.9 gives 3 and -3.9 gives -3.
            return result >= int.MinValue && result <= int.MaxValue ? (int)result : 0;
        }

        /// <summary>
        /// 转为小数
        /// </summary>
        public static decimal ToDecimal(object value)
        {
            decimal result;
            // NumberStyles.Float allows a sign, a decimal point and an exponent but no thousands
            // separator, so "1e3" gives 1000 and "1,000" gives 0.
            return decimal.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0m;
        }

        /// <summary>
        /// 转为布尔值
        /// </summary>
        public static bool ToBoolean(object value)
        {
            bool result;
            // Only text that bool.TryParse reads as true, such as "true" in any letter case, gives
            // true; "1" or unparsable text gives false.
            return bool.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), out result) && result;
        }
    }
}
