/*
 * Wraps the shared market-data ApiService: GetMarketData asks it for a level-1 snapshot into
 * unmanaged memory, copies that into a managed struct and converts the integer prices to decimals.
 * The other helpers test a snapshot for prices and map market codes to counter market IDs.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Quant.Common.Models;
using Quant.UnifiedApi;

namespace Quant.Services
{
    /// <summary>
    /// 行情管理：进程内的实时行情接口与市场编号
    /// </summary>
    public static class MarketManager
    {
        #region Properties
        /// <summary>
        /// 进程内唯一的实时行情接口（由程序启动时 Create 并连接）
        /// </summary>
        public static ApiService ApiService { get; } = new ApiService();
        #endregion

        #region 行情
        /// <summary>
        /// 股票 L1 行情快照（价格由厘换算为元）；无行情为 null
        /// </summary>
        /// <param name="stockCode">证券代码</param>
        /// <param name="market">市场（SH、SZ）</param>
        /// <param name="digits">价格保留小数位数</param>
        public static MarketRealData GetMarketData(string stockCode, string market, int digits = 2)
        {
            // The buffer is sized to the struct and freed in finally, also when the request fails
            // and null is returned.
            IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SipMarketApi.Stock_MarketDataL1)));
            try
            {
                // Any non-zero return code is treated as no data.
                if (ApiService.ReqStockMarketData(market, stockCode, buffer) != 0) return null;
                var data = (SipMarketApi.Stock_MarketDataL1)Marshal.PtrToStructure(buffer, typeof(SipMarketApi.Stock_MarketDataL1));
                // Prices arrive in thousandths: 10245 with digits 2 gives 10.245, rounded away
                // from zero to 10.25 (banker's rounding would give 10.24).
                Func<uint, decimal> price = value => Math.Round(value / 1000m, digits, MidpointRounding.AwayFromZero);
                return new MarketRealData
                {
                    NDealPrice = price(data.nMatch),
                    NPreClose = price(data.nPreClose),
                    NHighLimit = price(data.nHighLimited),
                    NLowLimit = price(data.nLowLimited),
                    NAskPrice = data.nAskPrice.Select(price).ToArray(),
                    NBidPrice = data.nBidPrice.Select(price).ToArray()
                };
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// 是否有行情（有最新价或昨收价）
        /// </summary>
        public static bool HasMarketData(MarketRealData data)
        {
            // A snapshot with no last price but a previous close still counts as having data.
            return data != null && (data.NDealPrice > 0m || data.NPreClose > 0m);
        }
        #endregion

        #region 市场编号
        /// <summary>
        /// 市场 → 柜台市场编号：SH 为 1，SZ 为 2，其他为 0
        /// </summary>
        public static string GetIDByMarket(string market)
        {
            // Matching is case-sensitive, so "sh" gives "0".
            switch (market)
            {
                case "SH": return "1";
                case "SZ": return "2";
                default: return "0";
            }
        }
        #endregion
    }
}
