namespace Quant.Common.Models
{
    /// <summary>
    /// 算法单状态报告（柜台推送）
    /// </summary>
    public class DynamicReport
    {
        /// <summary>策略编号</summary>
        public int StrategyNo { get; set; }
        /// <summary>算法单编号</summary>
        public int TradeNo { get; set; }
        /// <summary>报告类型（0 状态改变、1 错误消息）</summary>
        public int ReportType { get; set; }
        /// <summary>消息</summary>
        public string Message { get; set; }
        /// <summary>状态（"c" 为列表改变，需整页刷新）</summary>
        public string Status { get; set; }
        /// <summary>开始时间（HHmmss）</summary>
        public int StartTime { get; set; }
        /// <summary>结束时间（HHmmss）</summary>
        public int EndTime { get; set; }
    }
}
