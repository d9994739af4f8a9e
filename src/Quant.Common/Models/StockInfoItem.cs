namespace Quant.Common.Models
{
    /// <summary>
    /// 证券代码表中的一项
    /// </summary>
    public class StockInfoItem
    {
        /// <summary>
        /// 市场（SH、SZ ...）
        /// </summary>
        public string Market { get; set; }

        /// <summary>
        /// 市场编号（交易柜台使用）
        /// </summary>
        public string MarketID { get; set; }

        public string StockCode { get; set; }

        public string StockName { get; set; }

        /// <summary>
        /// 价格小数位数
        /// </summary>
        public int PriceDigits { get; set; }
    }
}
