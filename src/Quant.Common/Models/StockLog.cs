namespace Quant.Common.Models
{
    /// <summary>
    /// 操作日志
    /// </summary>
    public class StockLog
    {
        /// <summary>策略编号</summary>
        public int StrategyNo { get; set; }
        /// <summary>算法单编号</summary>
        public int TradeNo { get; set; }
        /// <summary>内容</summary>
        public string Content { get; set; }
    }
}
