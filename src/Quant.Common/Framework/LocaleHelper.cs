/*
 * Looks up key in ZhCN.Strings and returns the key itself when it is absent; a null key returns
 * null.
 */
using Quant.Common.Locale;

namespace Quant.Framework
{
    /// <summary>
    /// 界面文字
    /// </summary>
    public static class LocaleHelper
    {
        /// <summary>
        /// 取文字，没有时返回键本身
        /// </summary>
        public static string GetString(string key)
        {
            string text;
            return key != null && ZhCN.Strings.TryGetValue(key, out text) ? text : key;
        }
    }
}
