/*
 * Holds one K-line bar for a stock code: the bar's time, its open, high, low and close prices, and
 * the traded volume and turnover, all as decimals.
 */
using System;

namespace Quant.Common.Models
{
    /// <summary>
    /// K线数据
    /// </summary>
    public class StockKData
    {
        public string StockCode { get; set; }
        public DateTime Time { get; set; }
        public decimal NOpen { get; set; }
        public decimal NHigh { get; set; }
        public decimal NLow { get; set; }
        public decimal NClose { get; set; }
        /// <summary>
        /// 成交量
        /// </summary>
        public decimal IVolume { get; set; }
        /// <summary>
        /// 成交额
        /// </summary>
        public decimal IValTotal { get; set; }
    }
}
