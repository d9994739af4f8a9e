namespace Quant.Common.Models
{
    /// <summary>
    /// 资金
    /// </summary>
    public class StockFund
    {
        /// <summary>可用资金</summary>
        public decimal Fundavl { get; set; }
    }

    /// <summary>
    /// 信用账户资产余额
    /// </summary>
    public class AssetBalance
    {
        /// <summary>可用保证金（授信可用额度）</summary>
        public decimal AvailableCredit { get; set; }
        /// <summary>融资可用额度</summary>
        public decimal FinanceAvailableCredit { get; set; }
    }
}
