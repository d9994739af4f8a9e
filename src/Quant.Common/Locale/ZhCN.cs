/*
 * Maps message keys to simplified-Chinese text; LocaleHelper.GetString reads this dictionary and
 * falls back to the key.
 */
using System.Collections.Generic;

namespace Quant.Common.Locale
{
    /// <summary>
    /// 简体中文界面文字
    /// </summary>
    public static class ZhCN
    {
        public static readonly Dictionary<string, string> Strings = new Dictionary<string, string>
        {
            { "LInvalidStockCode", "证券代码无效" },
            { "LInvalidCurrentTime", "开始时间必须晚于当前时间" },
            { "LNoMarketData", "暂无行情" }
        };
    }
}
