/*
 * Counts quote subscriptions for one combination of market, stock code, service ID and mode; Count
 * holds how many times it was subscribed.
 */
namespace Quant.Common.Models
{
    /// <summary>
    /// 行情订阅计数（按市场、代码、服务）
    /// </summary>
    public class SubscribeInfo
    {
        public string Market { get; set; }
        public string StockCode { get; set; }
        public int ServiceID { get; set; }
        public byte Mode { get; set; }
        /// <summary>
        /// 订阅次数
        /// </summary>
        public int Count { get; set; }
    }
}
