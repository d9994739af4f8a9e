using System;

namespace Quant.Common.Utils
{
    /// <summary>
    /// 证券工具
    /// </summary>
    public static class StockUtils
    {
        /// <summary>
        /// 数量向下取整到一手（100 股）
        /// </summary>
        public static decimal GetQuantity(this decimal quantity)
        {
            return Math.Floor(quantity / 100) * 100;
        }
    }
}
