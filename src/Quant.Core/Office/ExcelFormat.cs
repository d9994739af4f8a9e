using System.Collections.Concurrent;

namespace Quant.Core.Office
{
    /// <summary>
    /// Values are explicit; keep them fixed wherever the numbers are stored.
    /// </summary>
    public enum ExcelFormat
    {
        /// <summary>
        /// .xls
        /// </summary>
        Xls = 0,
        /// <summary>
        /// .xlsx
        /// </summary>
        Xlsx = 1,
        /// <summary>
        /// .csv
        /// </summary>
        Csv = 2,
    }
}
