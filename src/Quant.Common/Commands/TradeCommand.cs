namespace Quant.Common.Commands
{
    /// <summary>
    /// 交易类别（买卖方向 + 信用类型），即交易类别下拉框的取值
    /// </summary>
    public static class TradeCommand
    {
        /// <summary>
        /// 买入
        /// </summary>
        public const string Buy = "B0";
        /// <summary>
        /// 卖出
        /// </summary>
        public const string Sell = "S0";
        /// <summary>
        /// 融资买入
        /// </summary>
        public const string FinanceBuy = "B1";
        /// <summary>
        /// 融券卖出
        /// </summary>
        public const string SecuritySell = "S2";
    }
}
