/*
 * Extension wrappers that forward an object to DataConvert.ToDecimal or DataConvert.ToInt32.
 */
using Quant.Core;

namespace Quant.Framework.Utils
{
    /// <summary>
    /// 转换扩展（无法转换时为 0）
    /// </summary>
    public static class ConvertExtensions
    {
        public static decimal ToDecimal(this object value)
        {
            return DataConvert.ToDecimal(value);
        }

        public static int ToInt32(this object value)
        {
            return DataConvert.ToInt32(value);
        }
    }
}
