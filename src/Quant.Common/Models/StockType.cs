namespace Quant.Common.Models
{
    /// <summary>
    /// 证券类别
    /// </summary>
    public enum StockType
    {
        /// <summary>
        /// 股票
        /// </summary>
        Stock = 0,
        /// <summary>
        /// 指数
        /// </summary>
        Index = 1,
        /// <summary>
        /// 期货
        /// </summary>
        Futures = 2,
        /// <summary>
        /// 期权
        /// </summary>
        Options = 3
    }

    /// <summary>
    /// K线复权模式（名称即传给行情接口的取值）
    /// </summary>
    public enum KdataRestoreType
    {
        /// <summary>
        /// 不复权
        /// </summary>
        NR,
        /// <summary>
        /// 后复权
        /// </summary>
        BF,
        /// <summary>
        /// 前复权
        /// </summary>
        FR
    }
}
