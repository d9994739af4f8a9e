namespace Quant.Common.Models
{
    /// <summary>
    /// 实时行情快照（价格单位：元）
    /// </summary>
    public class MarketRealData
    {
        /// <summary>最新价</summary>
        public decimal NDealPrice { get; set; }
        /// <summary>昨收价</summary>
        public decimal NPreClose { get; set; }
        /// <summary>涨停价</summary>
        public decimal NHighLimit { get; set; }
        /// <summary>跌停价</summary>
        public decimal NLowLimit { get; set; }
        /// <summary>卖一至卖五价</summary>
        public decimal[] NAskPrice { get; set; } = new decimal[5];
        /// <summary>买一至买五价</summary>
        public decimal[] NBidPrice { get; set; } = new decimal[5];
    }
}
