/*
 * Queries historical data through MdApi for a single Shanghai stock. It connects and prints the
 * ticks between 09:30:00 and 09:30:05 and the latest tick. It then prints daily K-lines for the
 * same two days under each of three restore types, followed by the last two one-minute bars, and
 * finally closes the connection.
 */
using System;
using Quant.Common.Models;

namespace Quant.UnifiedApi.Example
{
    /// <summary>
    /// MdApi 用法示例：连接历史行情服务（数据目录由环境变量 HFT_MD_DATA 指定），取 Tick 与 K 线
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            var stocks = new[] { new StockInfoItem { Market = "SSE", StockCode = "600000", PriceDigits = 2 } };
            var api = new MdApi();
            Console.WriteLine("Connect: {0}", api.Connect("127.0.0.1", 8000, "user", "pass"));

            Console.WriteLine("Ticks 09:30:00-09:30:05:");
            foreach (var t in api.GetTicks(StockType.Stock, stocks, "09:30:00", "09:30:05"))
            {
                // Indexing BuyList[0] and SellList[0] requires every returned tick to carry at
                // least one level on each side, or the list indexer throws.
                Console.WriteLine("  {0} {1} last {2} vol {3} bid1 {4} ask1 {5}", t.InstrumentID, t.Time, t.LastPrice, t.TotalVolume, t.BuyList[0].Price, t.SellList[0].Price);
            }
            // With n = 1 the call returns at most one tick, and [0] requires that it returned at
            // least one.
            Console.WriteLine("Last tick: {0}", api.GetLastNTickData(StockType.Stock, stocks, 1)[0].LastPrice);

            // The same date range is queried once for each restore type, so the printed bars
            // differ only in how prices are restored.
            foreach (var type in new[] { KdataRestoreType.NR, KdataRestoreType.FR, KdataRestoreType.BF })
            {
                Console.WriteLine("Day K-lines ({0}):", type);
                foreach (var k in api.GetSecurityKdata(stocks, "2016-06-01 00:00:00", "2016-06-02 15:00:00", "day", type))
                {
                    Console.WriteLine("  {0:yyyy-MM-dd} O {1} H {2} L {3} C {4} V {5}", k.Time, k.NOpen, k.NHigh, k.NLow, k.NClose, k.IVolume);
                }
            }
            Console.WriteLine("Last 2 one-minute K-lines:");
            // The count of 2 and the period "1m" select the two most recent one-minute bars, shown
            // without restoration.
            foreach (var k in api.GetLastSecurityNKdata(stocks, 2, "1m", KdataRestoreType.NR))
            {
                Console.WriteLine("  {0:yyyy-MM-dd HH:mm} C {1} V {2}", k.Time, k.NClose, k.IVolume);
            }
            api.Close();
        }
    }
}
