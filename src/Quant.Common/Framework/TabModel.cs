using System.Collections.Generic;

namespace Quant.Framework
{
    /// <summary>
    /// 标签页参数
    /// </summary>
    public class TabModel
    {
        /// <summary>
        /// 参数（策略编号）
        /// </summary>
        public int Param { get; set; }

        /// <summary>
        /// 标签页使用的资金账号
        /// </summary>
        public List<string> Accounts { get; set; }
    }
}
