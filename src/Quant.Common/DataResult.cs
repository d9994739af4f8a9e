namespace Quant.Common
{
    /// <summary>
    /// 操作结果
    /// </summary>
    public class DataResult
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// 失败原因
        /// </summary>
        public string Error { get; set; }
    }
}
