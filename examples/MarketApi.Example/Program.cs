/*
 * Sets up a real-time quote session through ApiService over a quote data directory. It connects,
 * reads one L1 snapshot into unmanaged memory, subscribes two codes for incremental pushes, then
 * unsubscribes everything and disconnects. Pushed data reaches the static OnData callback as a raw
 * pointer, which is marshalled into an L2 struct. Prices are integers scaled by 1000 and are
 * divided to produce decimals.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Quant.UnifiedApi;

namespace MarketApi.Example
{
    /// <summary>
    /// 实时行情示例：建立接口、连接、读快照、订阅并打印推送（参数：行情数据目录，缺省为程序目录下的 data）
    /// </summary>
    public class Program
    {
        // 回调委托在本机代码可能调用期间须保持引用
        private static readonly SipMarketApi.ONRECEIVEDATA OnData = (user, date, marketId, code, name, serviceId, data, len) =>
        {
            // 股票服务 4 由 ApiService 换成 9（上海）/6（深圳），推送的是 L2 盘口
            var d = (SipMarketApi.Stock_MarketDataL2)Marshal.PtrToStructure(data, typeof(SipMarketApi.Stock_MarketDataL2));
            // Prices divide by 1000m, so an nMatch of 10500 prints as 10.5; volumes are printed
            // unscaled.
            Console.WriteLine("push {0} market {1} {2} {3} service {4}: time {5} last {6} volume {7} bid1 {8}x{9}",
                date, marketId, code, name, serviceId, d.nTime, d.nMatch / 1000m, d.iVolume, d.nBidPrice[0] / 1000m, d.nBidVol[0]);
        };

        private static readonly SipMarketApi.ONERRORMSG OnError = (user, error, source, data) =>
            Console.WriteLine("error {0} from {1} ({2})", error, source, data);

        public static void Main(string[] args)
        {
            // The first command-line argument, when given, replaces the default data directory.
            var dir = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            var api = new ApiService();
            // When Create returns false, the program prints the missing-quotes.csv message and
            // exits before attempting any connection.
            if (!api.Create(dir, OnData, IntPtr.Zero, OnError, IntPtr.Zero, true, false))
            {
                Console.WriteLine("Create failed: no quotes.csv in {0}", dir);
                return;
            }
            Console.WriteLine("connect 127.0.0.1: {0}", api.ConnectByStatic("127.0.0.1", 8000, "user", "pass", "127.0.0.1", 8001, SipMarketApi.UI_LOGIN_NORMAL, 5));

            // The buffer is sized for the L1 struct that ReqStockMarketData fills, and it must be
            // released with FreeHGlobal below.
            var p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SipMarketApi.Stock_MarketDataL1)));
            // The struct is read only when the request returns 0, so a failed request leaves the
            // buffer unread.
            if (api.ReqStockMarketData("SH", "600000", p) == 0)
            {
                var d = (SipMarketApi.Stock_MarketDataL1)Marshal.PtrToStructure(p, typeof(SipMarketApi.Stock_MarketDataL1));
                Console.WriteLine("snapshot SH 600000: last {0} high {1} low {2} ask1 {3}x{4}", d.nMatch / 1000m, d.nHigh / 1000m, d.nLow / 1000m, d.nAskPrice[0] / 1000m, d.nAskVol[0]);
            }
            // The buffer is freed after the if, so it is released whether the snapshot succeeded
            // or not.
            Marshal.FreeHGlobal(p);

            api.SubscribeByCode("SH", "600000", SipMarketApi.RSS_MODE_INC, SipMarketApi.ID_STOCK_MARKETDATA);
            api.SubscribeByCode("SZ", "000001", SipMarketApi.RSS_MODE_INC, SipMarketApi.ID_STOCK_MARKETDATA);
            // Because unsubscribing follows immediately, pushes can arrive only during the short
            // window between subscribing and this call.
            api.UnsubscribeAll();
            api.Disconnect();
        }
    }
}
