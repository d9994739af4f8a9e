namespace Quant.Common
{
    /// <summary>
    /// 算法单操作（新增算法单时为 Network）
    /// </summary>
    public enum WapExec
    {
        /// <summary>
        /// 网络下单（新增）
        /// </summary>
        Network = 0,
        /// <summary>
        /// 停止
        /// </summary>
        Stop = 1,
        /// <summary>
        /// 主动干预（盘口算法单停止时使用）
        /// </summary>
        Active = 2
    }

    /// <summary>
    /// 算法类型
    /// </summary>
    public enum WapType
    {
        None = 0,
        /// <summary>
        /// 解除（盘口算法单停止时使用）
        /// </summary>
        Lift = 1,
        /// <summary>
        /// 时序算法
        /// </summary>
        SequenceDynamic = 2,
        /// <summary>
        /// 盘口算法
        /// </summary>
        QuoteDynamic = 3
    }
}
