/*
 * Static helpers for the trading screens. AllowAlgorithmicOrder checks weekday continuous-trading
 * hours. Several builders return ComboBoxModel sources as value/text pairs with a default
 * selection. GetDynamicStatus maps status codes to text. GetStockPrice picks a price from a market
 * snapshot using the codes from GetPriceSourceWithHighLowLimit: 0 for the last price, negative
 * codes for ask levels, positive codes for bid levels, 12 for the upper limit and 13 for the lower
 * limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quant.Common.Commands;
using Quant.Common.Models;
using Quant.Core;
using Quant.Framework.ViewModels;

namespace Quant.Framework
{
    /// <summary>
    /// 交易界面帮助：下拉框数据源、算法单状态、交易时间、行情价格
    /// </summary>
    public static class StockHelper
    {
        /// <summary>
        /// Index 0 is empty so that Math.Abs of a level code from 1 to 5 indexes the matching
        /// numeral directly.
        /// </summary>
        private static readonly string[] _levels = { "", "一", "二", "三", "四", "五" };

        /// <summary>
        /// 算法单状态文字
        /// </summary>
        private static readonly Dictionary<string, string> _dynamicStatus = new Dictionary<string, string>
        {
            { "0", "未启动" },
            { "1", "已启动" },
            { "2", "已完成" },
            { "3", "已停止" },
            { "4", "异常终止" }
        };

        /// <summary>
        /// 交易类别文字
        /// </summary>
        private static readonly Dictionary<string, string> _tradeTypes = new Dictionary<string, string>
        {
            { TradeCommand.Buy, "买入" },
            { TradeCommand.Sell, "卖出" },
            { TradeCommand.FinanceBuy, "融资买入" },
            { TradeCommand.SecuritySell, "融券卖出" }
        };

        #region 时间

        /// <summary>
        /// 当前时间
        /// </summary>
        public static DateTime Now
        {
            get { return DateTime.Now; }
        }

        /// <summary>
        /// 今天
        /// </summary>
        public static DateTime Today
        {
            // Today derives from Now, so both read the same clock.
            get { return Now.Date; }
        }

        /// <summary>
        /// 是否允许算法下单：工作日连续竞价时段 9:30-11:30、13:00-15:00
        /// </summary>
        public static bool AllowAlgorithmicOrder(DateTime? time = null)
        {
            // Without an argument the current time is used; passing a time allows any moment to be
            // checked.
            DateTime now = time ?? Now;
            TimeSpan t = now.TimeOfDay;
            // Both ends are start-inclusive and end-exclusive, with weekends excluded and no other
            // dates checked: 11:30:00 gives false, 13:00:00 gives true, and Saturday 10:00 gives
            // false.
            return now.DayOfWeek != DayOfWeek.Saturday && now.DayOfWeek != DayOfWeek.Sunday
                && (t >= new TimeSpan(9, 30, 0) && t < new TimeSpan(11, 30, 0) || t >= new TimeSpan(13, 0, 0) && t < new TimeSpan(15, 0, 0));
        }

        #endregion

        #region 数据源

        /// <summary>
        /// 交易类别：买入、卖出，信用账户另有融资买入、融券卖出
        /// </summary>
        /// <param name="stock">证券（各证券交易类别相同）</param>
        /// <param name="selectedValue">选中值，没有时选中第一项</param>
        /// <param name="isCredit">是否信用账户</param>
        public static ComboBoxModel GetTradeTypeSource(StockInfoItem stock, string selectedValue, bool isCredit)
        {
            // The credit-only entries are added only for credit accounts, and their order sets the
            // order of the dropdown items.
            string[] values = isCredit
                ? new[] { TradeCommand.Buy, TradeCommand.Sell, TradeCommand.FinanceBuy, TradeCommand.SecuritySell }
                : new[] { TradeCommand.Buy, TradeCommand.Sell };
            // Every value here is a key of _tradeTypes, so the lookup cannot miss.
            return Create(selectedValue, values, v => _tradeTypes[v]);
        }

        /// <summary>
        /// 委托价格：最新价(0)、卖一至卖五(-1至-5)、买一至买五(1至5)、涨停价(12)、跌停价(13)
        /// </summary>
        public static ComboBoxModel GetPriceSourceWithHighLowLimit()
        {
            // The codes are stored as strings, and GetStockPrice parses them back.
            var values = new[] { 0, -1, -2, -3, -4, -5, 1, 2, 3, 4, 5, 12, 13 }.Select(v => v.ToString());
            return Create("0", values, v =>
            {
                int n = int.Parse(v);
                // The sign picks the side and the magnitude picks the level: -3 gives "卖三", and 4
                // gives "买四".
                return n == 0 ? "最新价" : n == 12 ? "涨停价" : n == 13 ? "跌停价" : (n < 0 ? "卖" : "买") + _levels[Math.Abs(n)];
            });
        }

        /// <summary>
        /// 价格浮动（跳，一跳 0.01 元）：-5 至 5
        /// </summary>
        public static ComboBoxModel GetPriceDynamicFloatSource()
        {
            // Values -5 through 5 display as their own strings.
            return Create("0", Range(-5, 5, 1), v => v);
        }

        /// <summary>
        /// 盘口比例（%）：不限(0)、10 至 100
        /// </summary>
        public static ComboBoxModel GetPercentSource()
        {
            // Range yields 0, 10, …, 100, and 0 displays as "不限".
            return Create("0", Range(0, 100, 10), v => v == "0" ? "不限" : v + "%");
        }

        /// <summary>
        /// 盘口深度（档）：不限(0)、1 至 5
        /// </summary>
        public static ComboBoxModel GetPositionDepthSource()
        {
            return Create("0", Range(0, 5, 1), v => v == "0" ? "不限" : v + "档");
        }

        /// <summary>
        /// 自动撤单时间（秒）
        /// </summary>
        public static ComboBoxModel GetWithdrawOrderTimeSource()
        {
            // When the default "3" is absent from the list, Create falls back to the first item.
            return Create("3", new[] { "1", "2", "3", "5", "10", "20", "30", "60" }, v => v + "秒");
        }

        /// <summary>
        /// 自动刷新间隔（秒，0 为不刷新），默认 10 秒
        /// </summary>
        public static ComboBoxModel GetRefreshModel()
        {
            // "0" is listed last but means no refresh; the default selection is "10".
            return Create("10", new[] { "5", "10", "30", "60", "0" }, v => v == "0" ? "不刷新" : v + "秒");
        }

        private static IEnumerable<string> Range(int from, int to, int step)
        {
            // The upper bound is inclusive, so Range(0, 100, 10) yields 11 values.
            for (int i = from; i <= to; i += step) yield return i.ToString();
        }

        /// <summary>
        /// 由取值与其文字创建下拉框，选中指定值（没有时选中第一项）
        /// </summary>
        private static ComboBoxModel Create(string selectedValue, IEnumerable<string> values, Func<string, string> text)
        {
            var model = new ComboBoxModel();
            foreach (string value in values) model.Add(text(value), value);
            // A value not among the items leaves SelectedIndex at -1, which the next line replaces
            // with the first item.
            model.SelectedValue = selectedValue;
            if (model.SelectedIndex < 0) model.SelectedIndex = 0;
            return model;
        }

        #endregion

        #region 算法单、行情

        /// <summary>
        /// 算法单状态文字（未知状态返回状态码）
        /// </summary>
        public static string GetDynamicStatus(string status)
        {
            string text;
            // Unknown or null codes pass through unchanged.
            return status != null && _dynamicStatus.TryGetValue(status, out text) ? text : status;
        }

        /// <summary>
        /// 按委托价格类型（见 GetPriceSourceWithHighLowLimit）取行情价格，无行情为 0
        /// </summary>
        public static decimal GetStockPrice(MarketRealData data, string priceType)
        {
            if (data == null) return 0m;
            int type = DataConvert.ToInt32(priceType);
            // Codes 0, 12 and 13 are handled first, so the remaining codes index depth levels.
            if (type == 0) return data.NDealPrice;
            if (type == 12) return data.NHighLimit;
            if (type == 13) return data.NLowLimit;
            // Positive codes select bids and negative codes select asks, matching the "买" and "卖"
            // labels.
            decimal[] prices = type > 0 ? data.NBidPrice : data.NAskPrice;
            int level = Math.Abs(type);
            // Level n reads element n - 1, so code -2 returns NAskPrice[1], and a level beyond the
            // array or a null array returns 0.
            return prices != null && level <= prices.Length ? prices[level - 1] : 0m;
        }

        #endregion
    }
}
