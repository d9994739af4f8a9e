/*
 * Drives the SIP market API through two entry points: the ApiService wrapper and the raw
 * SipMarketApi. Both use the data folder next to the test binaries. Each test builds its own
 * connected instance through Connected or Open. Pushed quotes arrive through _onData, which
 * records market number, code, service number and the Int32 at offset 24 in _pushed, and tests
 * assert on that list in exact order. Subscription tests check how repeated code, group and market
 * subscriptions are counted. The snapshot, history and code-table tests read native structs from
 * buffers allocated with Marshal.AllocHGlobal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Quant.Common;
using Quant.UnifiedApi;
using Xunit;

namespace Quant.Market.Tests
{
    public class MarketApiTests
    {
        /// <summary>
        /// Folder holding the market data. CreateConnectDisconnectDestroy shows that Create fails
        /// when pointed at a folder that does not exist.
        /// </summary>
        private static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        /// <summary>
        /// Written by the callback and read by the asserts. xUnit makes a new class instance per
        /// test, so the list starts empty in each test. Tests clear it when pushes from earlier
        /// steps must be ignored.
        /// </summary>
        private readonly List<string> _pushed = new List<string>();
        /// <summary>
        /// Kept in a field rather than a local, so the delegate handed to Create stays referenced
        /// for as long as the test object lives.
        /// </summary>
        private readonly SipMarketApi.ONRECEIVEDATA _onData;

        public MarketApiTests()
        {
            // 推送：市场编号 代码 服务号 最近价（L1/L2 的 nMatch）
            _onData = (user, date, marketId, code, name, serviceId, data, len) =>
                _pushed.Add(string.Format("{0} {1} {2} {3}", marketId, code, serviceId, Marshal.ReadInt32(data, 24)));
        }

        /// <summary>
        /// ApiService.Create reports success as true. SipMarketApi.Create, used in Open, reports it
        /// as a nonzero value. ConnectByStatic returns 0 on success in both.
        /// </summary>
        private ApiService Connected()
        {
            var s = new ApiService();
            Assert.True(s.Create(Data, _onData, IntPtr.Zero, null, IntPtr.Zero, true, false));
            Assert.Equal(0, s.ConnectByStatic("127.0.0.1", 8000, "user", "pass", "127.0.0.1", 8001, SipMarketApi.UI_LOGIN_NORMAL, 5));
            return s;
        }

        /// <summary>
        /// Returns the raw API without the wrapper. Callers end with Destroy.
        /// </summary>
        private SipMarketApi Open()
        {
            var api = new SipMarketApi();
            Assert.NotEqual(0, api.Create(Data, _onData, IntPtr.Zero, null, IntPtr.Zero, true, false));
            Assert.Equal(0, api.ConnectByStatic("127.0.0.1", 8000, "user", "pass", "127.0.0.1", 8001, SipMarketApi.UI_LOGIN_NORMAL, 5));
            return api;
        }

        [Fact]
        public void CreateConnectDisconnectDestroy()
        {
            var s = new ApiService();
            // Create fails on a folder that does not exist, and the same object can then be
            // created again on the real folder.
            Assert.False(s.Create(Path.Combine(Data, "none"), _onData, IntPtr.Zero, null, IntPtr.Zero, true, false));
            Assert.True(s.Create(Data, _onData, IntPtr.Zero, null, IntPtr.Zero, true, false));
            Assert.Equal(0, s.SetProxyServer(ProxyType.Http, "127.0.0.1", 8080, "user", "pass"));
            // With port 0 the static connect returns a nonzero code and IsConnected stays false. A
            // dynamic connect on the same instance then succeeds.
            Assert.NotEqual(0, s.ConnectByStatic("127.0.0.1", 0, "user", "pass", "127.0.0.1", 8001, SipMarketApi.UI_LOGIN_NORMAL, 5));
            Assert.False(s.IsConnected);
            Assert.Equal(0, s.ConnectByDynamic("127.0.0.1", 8000, SipMarketApi.SIP_SVR_WAN, SipMarketApi.WAN_TC, "user", "pass", SipMarketApi.UI_LOGIN_NORMAL, 5));
            Assert.True(s.IsConnected);
            s.Disconnect();
            Assert.False(s.IsConnected);

            var api = Open();
            Assert.True(api.IsConnected());
            // The raw API reconnects after Disconnect. Destroy then leaves IsConnected false even
            // though it was connected again.
            Assert.Equal(0, api.Disconnect());
            Assert.False(api.IsConnected());
            Assert.Equal(0, api.ConnectByDynamic("127.0.0.1", 8000, SipMarketApi.SIP_SVR_WAN, SipMarketApi.WAN_TC, "user", "pass", SipMarketApi.UI_LOGIN_NORMAL, 5));
            api.Destroy();
            Assert.False(api.IsConnected());
        }

        [Fact]
        public void SubscribeByCodeReachesApiOnFirstAndLastOnly()
        {
            var s = Connected();
            // The repeat subscription to 600000 pushes nothing. The two 600000 entries match what
            // the single market subscription in SubscribeByMarketAndUnsubscribeAll produces. The
            // same ID_STOCK_MARKETDATA request shows up as service 9 for SH and 6 for SZ.
            Assert.Equal(0, s.SubscribeByCode("SH", "600000", SipMarketApi.RSS_MODE_INC, SipMarketApi.ID_STOCK_MARKETDATA));
            Assert.Equal(0, s.SubscribeByCode("SH", "600000", SipMarketApi.RSS_MODE_INC, SipMarketApi.ID_STOCK_MARKETDATA));
            Assert.Equal(0, s.SubscribeByCode("SZ", "000001", SipMarketApi.RSS_MODE_INC, SipMarketApi.ID_STOCK_MARKETDATA));
            Assert.Equal(new[] { "1 600000 9 10050", "1 600000 9 10120", "2 000001 6 9050" }, _pushed);

            // Two subscriptions need two unsubscribes. The third finds no count left and returns
            // nonzero.
            Assert.Equal(0, s.UnsubscribeByCode("SH", "600000", SipMarketApi.ID_STOCK_MARKETDATA));
            Assert.Equal(0, s.UnsubscribeByCode("SH", "600000", SipMarketApi.ID_STOCK_MARKETDATA));
            Assert.NotEqual(0, s.UnsubscribeByCode("SH", "600000", SipMarketApi.ID_STOCK_MARKETDATA));
        }

        [Fact]
        public void SubscribeStockListResubscribesAfterReconnect()
        {
            var s = Connected();
            // The subscription survives Disconnect and the reconnect. _pushed is cleared only
            // after reconnecting, so the assert sees just what SubscribeStockList replays.
            s.SubscribeByCode("SZ", "000001", SipMarketApi.RSS_MODE_INC, SipMarketApi.ID_STOCK_MARKETDATA);
            s.Disconnect();
            s.ConnectByStatic("127.0.0.1", 8000, "user", "pass", "127.0.0.1", 8001, SipMarketApi.UI_LOGIN_NORMAL, 5);
            _pushed.Clear();
            s.SubscribeStockList();
            Assert.Equal(new[] { "2 000001 6 9050" }, _pushed);
        }

        [Fact]
        public void SubscribeByGroupIsCounted()
        {
            var s = Connected();
            // 000001 registered again under ID_STOCK_MARKETDATA adds no push, so it counts against
            // the same SZ subscription as the group entry.
            Assert.Equal(0, s.SubscribeByGroup("SZ", new[] { "000001", "000002" }, SipMarketApi.RSS_MODE_INC, SipMarketApi.ID_SZ_MARKETDATA));
            Assert.Equal(0, s.SubscribeByCode("SZ", "000001", SipMarketApi.RSS_MODE_INC, SipMarketApi.ID_STOCK_MARKETDATA));
            Assert.Equal(new[] { "2 000001 6 9050", "2 000002 6 8000" }, _pushed);
            // A group unsubscribe removes one count from each code in the group.
            Assert.Equal(0, s.UnsubscribeByGroup("SZ", new[] { "000001", "000002" }, SipMarketApi.ID_SZ_MARKETDATA));
            Assert.Equal(0, s.UnsubscribeByCode("SZ", "000001", SipMarketApi.ID_STOCK_MARKETDATA));    //000001 还有一个订阅: 分组退订不退它
            Assert.NotEqual(0, s.UnsubscribeByCode("SZ", "000002", SipMarketApi.ID_SZ_MARKETDATA)); //000002 已随分组退订

            //分组订阅、退订股票服务 4 与单个代码一样按 9（上海）计数
            Assert.Equal(0, s.SubscribeByGroup("SH", new[] { "600000" }, SipMarketApi.RSS_MODE_INC, SipMarketApi.ID_STOCK_MARKETDATA));
            Assert.Equal(0, s.SubscribeByCode("SH", "600000", SipMarketApi.RSS_MODE_INC, SipMarketApi.ID_STOCK_MARKETDATA));
            Assert.Equal(0, s.UnsubscribeByGroup("SH", new[] { "600000" }, SipMarketApi.ID_STOCK_MARKETDATA));
            Assert.Equal(0, s.UnsubscribeByCode("SH", "600000", SipMarketApi.ID_STOCK_MARKETDATA));
            Assert.NotEqual(0, s.UnsubscribeByCode("SH", "600000", SipMarketApi.ID_STOCK_MARKETDATA));
        }

        [Fact]
        public void SubscribeByMarketAndUnsubscribeAll()
        {
            var s = Connected();
            // The market subscription yields the same two 600000 pushes as a code subscription.
            Assert.Equal(0, s.SubscribeByMarket("SH", SipMarketApi.RSS_MODE_INC, SipMarketApi.ID_SH_FASTDATA));
            Assert.Equal(new[] { "1 600000 9 10050", "1 600000 9 10120" }, _pushed);
            Assert.Equal(0, s.UnsubscribeByMarket("SH", SipMarketApi.ID_SH_FASTDATA));

            s.SubscribeByCode("SZ", "000001", SipMarketApi.RSS_MODE_INC, SipMarketApi.ID_STOCK_MARKETDATA);
            // UnsubscribeAll clears the counts. The next subscribe to 000001 therefore reaches the
            // API and pushes once; after a leftover count it would push nothing, as the repeat
            // subscription in SubscribeByCodeReachesApiOnFirstAndLastOnly does.
            Assert.Equal(0, s.UnsubscribeAll());
            _pushed.Clear();
            s.SubscribeByCode("SZ", "000001", SipMarketApi.RSS_MODE_INC, SipMarketApi.ID_STOCK_MARKETDATA);
            Assert.Single(_pushed);
        }

        [Fact]
        public void AbstractIds()
        {
            var s = Connected();
            uint id = 0, id2 = 0;
            // GenerateAbstract writes each ID through ref. With RSS_MODE_NEW and UI_RSS_POSCUR,
            // only the latest 600000 record (10120) is pushed, whereas RSS_MODE_INC pushes both.
            Assert.Equal(0, s.GenerateAbstract("SH", "600000", SipMarketApi.ID_SH_FASTDATA, ref id));
            Assert.Equal(0, s.GenerateAbstract("SZ", "000001", SipMarketApi.ID_SZ_MARKETDATA, ref id2));
            Assert.Equal(0, s.SubscribeByAbstractID(id, SipMarketApi.RSS_MODE_NEW, SipMarketApi.UI_RSS_POSCUR));
            Assert.Equal(new[] { "1 600000 9 10120" }, _pushed);

            var errors = new byte[2];
            // The batch call writes one error byte per ID into the caller's array: 0 for the valid
            // ID and a nonzero code (2) for the unknown ID 99. The other two arrays are sized to
            // the count of 2.
            Assert.Equal(0, s.SubscribeByAbstractIDS(new[] { id2, 99u }, new byte[2], new uint[2], errors, 2));
            Assert.Equal(new byte[] { 0, 2 }, errors);
            Assert.Equal("2 000001 6 9050", _pushed.Last());
            Assert.Equal(0, s.UnSubscribeByAbstractID(id));
            Assert.Equal(0, s.UnSubscribeByAbstractIDS(new[] { id2 }, 1));

            // The buffer holds one AbstractData. The ID goes into its first Int32 as input, and
            // ReqDataByAbstractID fills in the rest. Reading at 8 + 24 applies the callback's
            // offset 24 to a payload that starts 8 bytes into the struct.
            var pt = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SipMarketApi.AbstractData)));
            Marshal.WriteInt32(pt, (int)id);
            Assert.Equal(0, s.ReqDataByAbstractID(pt, 1));
            var d = (SipMarketApi.AbstractData)Marshal.PtrToStructure(pt, typeof(SipMarketApi.AbstractData));
            Assert.Equal(new object[] { 0, "SH", "600000", 10120 }, new object[] { d.nErr, d.sMarket, d.sCode, Marshal.ReadInt32(pt, 8 + 24) });
            Marshal.FreeHGlobal(pt);
        }

        [Fact]
        public void StockSnapshotL1()
        {
            var s = Connected();
            // One L1-sized buffer is filled by GetStockMarketData and then by ReqStockMarketData.
            // Only the first bid price level and the first two ask volume levels are set.
            var p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SipMarketApi.Stock_MarketDataL1)));
            Assert.Equal(0, s.GetStockMarketData("SH", "600000", p));
            var d = (SipMarketApi.Stock_MarketDataL1)Marshal.PtrToStructure(p, typeof(SipMarketApi.Stock_MarketDataL1));
            Assert.Equal(new object[] { 93003000, 10000u, 10120u, 1500L, 11000u }, new object[] { d.nTime, d.nPreClose, d.nMatch, d.iVolume, d.nHighLimited });
            Assert.Equal(new uint[] { 10110, 0, 0, 0, 0 }, d.nBidPrice);
            Assert.Equal(new uint[] { 100, 200, 0, 0, 0 }, d.nAskVol);

            Assert.Equal(0, s.ReqStockMarketData("SZ", "000001", p));
            Assert.Equal(9050u, ((SipMarketApi.Stock_MarketDataL1)Marshal.PtrToStructure(p, typeof(SipMarketApi.Stock_MarketDataL1))).nMatch);
            // An unknown code returns nonzero.
            Assert.NotEqual(0, s.GetStockMarketData("SH", "999999", p));
            Marshal.FreeHGlobal(p);
        }

        [Fact]
        public void L2IndexAndFuturesSnapshots()
        {
            // One buffer sized for Stock_MarketDataL2 is reused for the index and futures structs.
            // This works only while the L2 struct is at least as large as each of them.
            var p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SipMarketApi.Stock_MarketDataL2)));
            var api = Open();
            Assert.Equal(0, api.ReqStockMarketL2Data("SH", "600000", p));
            var l2 = (SipMarketApi.Stock_MarketDataL2)Marshal.PtrToStructure(p, typeof(SipMarketApi.Stock_MarketDataL2));
            Assert.Equal(new object[] { 10120u, 300L, 10126u }, new object[] { l2.nMatch, l2.nTotalAskVol, l2.nWeightedAvgAskPrice });
            api.Destroy();

            var s = Connected();
            Assert.Equal(0, s.GetIndexMarketData("SH", "000001", p));
            Assert.Equal(3005000, ((SipMarketApi.Stock_IndexData)Marshal.PtrToStructure(p, typeof(SipMarketApi.Stock_IndexData))).nLastIndex);
            // Asking for an index snapshot with a stock code returns nonzero.
            Assert.NotEqual(0, s.GetIndexMarketData("SH", "600000", p));
            Assert.Equal(0, s.ReqFuturesMarketData("CFFEX", "IF2401", p));
            var f = (SipMarketApi.Futures_MarketData)Marshal.PtrToStructure(p, typeof(SipMarketApi.Futures_MarketData));
            Assert.Equal(new object[] { 3505000u, 3504000u, 3u }, new object[] { f.nMatch, f.nBidPrice[0], f.nAskVol[0] });
            Marshal.FreeHGlobal(p);
        }

        [Fact]
        public void CodeTableWalk()
        {
            var s = Connected();
            // pos carries the cursor from GetCodeTableFirst into GetCodeTableNext. The loop ends
            // when either call returns false, and the expected order is the stock and then the
            // index.
            var pos = new SipMarketApi.tPOSMAP();
            var code = new SipMarketApi.Security_Code();
            var codes = new List<string>();
            for (var ok = s.GetCodeTableFirst("SH", ref pos, ref code); ok; ok = s.GetCodeTableNext("SH", ref pos, ref code))
            {
                codes.Add(code.sCode + " " + code.sName);
            }
            Assert.Equal(new[] { "600000 浦发银行", "000001 上证指数" }, codes);
        }

        [Fact]
        public void HistoryRecords()
        {
            var s = Connected();
            // The buffer holds up to four records, each HistoryData-sized. pt + size reads the
            // second record as HistoryData_Stock, so its uPos is 1.
            var size = Marshal.SizeOf(typeof(SipMarketApi.HistoryData));
            var pt = Marshal.AllocHGlobal(size * 4);
            var n = 0;
            // From UI_RSS_POSSTART both records come back in n. The second call reuses n, and from
            // UI_RSS_POSCUR only one record comes back.
            Assert.Equal(0, s.ReqHistoryData("SH", "600000", SipMarketApi.ID_STOCK_MARKETDATA, SipMarketApi.UI_RSS_POSSTART, pt, 4, ref n));
            Assert.Equal(2, n);
            var h = (SipMarketApi.HistoryData_Stock)Marshal.PtrToStructure(pt + size, typeof(SipMarketApi.HistoryData_Stock));
            Assert.Equal(new object[] { 1u, 10120u }, new object[] { h.uPos, h.marketData.nMatch });
            Assert.Equal(0, s.ReqHistoryData("SH", "600000", SipMarketApi.ID_STOCK_MARKETDATA, SipMarketApi.UI_RSS_POSCUR, pt, 4, ref n));
            Assert.Equal(1, n);
            Marshal.FreeHGlobal(pt);
        }

        [Fact]
        public void TdaUsers()
        {
            var s = Connected();
            // Deleting the same user a second time returns nonzero.
            Assert.Equal(0, s.AddUserSignal(1, 1001, "pass"));
            Assert.Equal(0, s.DeleteUserSignal(1001));
            Assert.NotEqual(0, s.DeleteUserSignal(1001));

            var api = Open();
            api.AddTdaUser(1, "1001", "pass");
            api.AddTdaUser(1, "1002", "pass");
            api.AddTdaUser(2, "1003", "pass");
            var users = new uint[4];
            uint count = 0;
            // Only users added under the first argument 1 are returned, so 1003 (added under 2) is
            // left out. Entries of users past count are not part of the result.
            Assert.Equal(0, api.GetTdaUser(1, ref users, 4, ref count));
            Assert.Equal(new uint[] { 1001, 1002 }, users.Take((int)count));
            api.Destroy();
        }
    }
}
