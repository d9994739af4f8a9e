/*
 * Plain data holders for market ticks. ContractTickData carries prices, cumulative volume and
 * amount, the trading phase, and bid and ask depth as TickPriceInfo lists. The lists have no
 * initializer, so they are null unless assigned. TickPriceInfo holds one level's index, price and
 * volume.
 */
using System.Collections.Generic;

namespace Quant.Common.Models
{
    /// <summary>
    /// 行情Tick数据（股票、指数、期货、期权）
    /// </summary>
    public class ContractTickData
    {
        public string InstrumentID { get; set; }
        /// <summary>
        /// 时间
        /// </summary>
        public int Time { get; set; }
        public decimal PreClosePrice { get; set; }
        public decimal OpenPrice { get; set; }
        public decimal HighPrice { get; set; }
        public decimal LowPrice { get; set; }
        public decimal LastPrice { get; set; }
        public decimal ClosePrice { get; set; }
        public decimal HighLimitedPrice { get; set; }
        public decimal LowLimitedPrice { get; set; }
        public decimal PreSettlePrice { get; set; }
        public decimal SettlePrice { get; set; }
        public long TotalVolume { get; set; }
        public long TotalAmount { get; set; }
        /// <summary>
        /// 交易阶段代码
        /// </summary>
        public string TradingPhraseCode { get; set; }
        /// <summary>
        /// 买档
        /// </summary>
        public List<TickPriceInfo> BuyList { get; set; }
        /// <summary>
        /// 卖档
        /// </summary>
        public List<TickPriceInfo> SellList { get; set; }
    }

    /// <summary>
    /// 一档价量
    /// </summary>
    public class TickPriceInfo
    {
        /// <summary>
        /// Index records which depth level this entry is.
        /// </summary>
        public int Index { get; set; }
        public decimal Price { get; set; }
        public long Volume { get; set; }
    }
}
