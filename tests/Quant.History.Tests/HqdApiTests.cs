/*
 * Calls the native HqdApi functions through P/Invoke against local data files, which it locates
 * through the HQDAPI_DATA environment variable. Each test gets a fresh handle from HQD_Create in
 * the constructor and releases it in Dispose. One unmanaged buffer of TRADEDATE_BUFSIZE bytes is
 * reused for every result. Bulk calls write fixed-layout structs into that buffer and return the
 * byte count through a ref size, and Read turns them into managed structs. Streaming calls hand
 * each record to a callback instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Quant.UnifiedApi;
using Xunit;
using static Quant.UnifiedApi.HqdApi;

namespace Quant.History.Tests
{
    public class HqdApiTests : IDisposable
    {
        private readonly List<int> _errors = new List<int>();
        /// <summary>
        /// The error delegate is held in a field so it stays reachable while native code may call
        /// it; a collected delegate would leave native code calling into freed memory.
        /// </summary>
        private readonly cb_OnError _onError;
        private readonly IntPtr _cls;
        /// <summary>
        /// Allocated once per test instance and freed in Dispose; each call that fills it is first
        /// given TRADEDATE_BUFSIZE as its capacity.
        /// </summary>
        private readonly IntPtr _buf = Marshal.AllocHGlobal(TRADEDATE_BUFSIZE);

        public HqdApiTests()
        {
            // This is set before HQD_Create is called and points at the data folder under the test
            // output directory.
            Environment.SetEnvironmentVariable("HQDAPI_DATA", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            _onError = (code, src, user) => _errors.Add(code);
            _cls = HQD_Create(_onError, IntPtr.Zero);
        }

        public void Dispose()
        {
            // Disconnect runs before Destroy, even for tests that never connected.
            HQD_DisConnect(_cls);
            HQD_Destroy(_cls);
            Marshal.FreeHGlobal(_buf);
        }

        private void Connect() => Assert.Equal(HQDE_OK, HQD_Connect(_cls, "127.0.0.1", 8000, "user", "pass", 5));

        /// <summary>
        /// The record count is size divided by the marshalled struct size, dropping any partial
        /// tail; record i is read at offset i * SizeOf(T).
        /// </summary>
        private static T[] Read<T>(IntPtr p, uint size) =>
            Enumerable.Range(0, (int)(size / Marshal.SizeOf(typeof(T))))
                .Select(i => (T)Marshal.PtrToStructure(p + i * Marshal.SizeOf(typeof(T)), typeof(T))).ToArray();

        private static T_Kline_Req KlineReq(byte cycle, byte fq) => new T_Kline_Req
        {
            id = new T_Hqd_SecurityId { market_id = HQD_MARKET_SH, code = "600000" },
            cycle = cycle, cOperway = fq, start_day = 20160601, stop_day = 20160602, res = new byte[12]
        };

        [Fact]
        public void CallsBeforeConnectFailThroughErrorCallback()
        {
            uint days = 0;
            Assert.False(HQD_IsLogin(_cls));
            // Before Connect, the call returns HQDE_NOTCONNECT and also reports that code once
            // through the error callback.
            Assert.Equal(HQDE_NOTCONNECT, HQD_CountTradeDays(_cls, HQD_MARKET_SH, 20160601, 20160606, ref days));
            Assert.Equal(new[] { HQDE_NOTCONNECT }, _errors);
            Connect();
            Assert.True(HQD_IsLogin(_cls));
        }

        [Fact]
        public void ReadTradeDates()
        {
            Connect();
            // size goes in as the buffer capacity and comes back as the number of bytes written.
            uint days = 0, size = TRADEDATE_BUFSIZE;
            Assert.Equal(HQDE_OK, HQD_CountTradeDays(_cls, HQD_MARKET_SH, 20160601, 20160606, ref days));
            // The range holds three trading days, but GetTradeDates returns one entry for each of
            // the six calendar days, with ucVal 1 on trading days and 0 otherwise.
            Assert.Equal(3u, days);
            Assert.Equal(HQDE_OK, HQD_GetTradeDates(_cls, HQD_MARKET_SH, 20160601, 20160606, _buf, ref size));
            var dates = Read<T_TradeDay>(_buf, size);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, dates.Select(d => (int)d.ucDay));
            Assert.Equal(new[] { 1, 1, 0, 0, 0, 1 }, dates.Select(d => (int)d.ucVal));
        }

        [Fact]
        public void ReadKLines()
        {
            Connect();
            var req = KlineReq(HQD_KLINE_CYCLE_DAY, 0);
            uint size = TRADEDATE_BUFSIZE;
            Assert.Equal(HQDE_OK, HQD_ReqKData(_cls, ref req, _buf, ref size));
            var k = Read<T_KlineData>(_buf, size);
            Assert.Equal(new[] { 20160601u, 20160602u }, k.Select(x => x.data.uDay));
            Assert.Equal(new[] { 10000, 10200, 9900, 10100, 600 }, new[] { k[0].data.nValOpen, k[0].data.nValHigh, k[0].data.nValLow, k[0].data.nValClose, (int)k[0].data.i64Volume });

            var got = new List<T_KlineData>();
            // got is checked right after HQD_ReqKData_CB returns, so records are delivered before
            // it returns. The callback stops the stream after its first record, so exactly one
            // minute bar arrives, with time 93100.
            cb_OnKLineData onData = (p, n, user) => { got.Add((T_KlineData)Marshal.PtrToStructure(p, typeof(T_KlineData))); HQD_ReqKData_CB_Stop(_cls); };
            req = KlineReq(HQD_KLINE_CYCLE_MINUTE, 2);
            Assert.Equal(HQDE_OK, HQD_ReqKData_CB(_cls, ref req, onData, IntPtr.Zero));
            Assert.Equal(93100, Assert.Single(got).data.nTime);

            // size must be reset to the capacity because the previous call overwrote it with a
            // byte count.
            size = TRADEDATE_BUFSIZE;
            Assert.Equal(HQDE_OK, HQD_GetOrgKLineData(_cls, HQD_MARKET_SH, "600000", 20160602, _buf, ref size));
            Assert.Equal(5100, Assert.Single(Read<T_KdataItem>(_buf, size)).nValOpen);
        }

        [Fact]
        public void ReadQxRecords()
        {
            Connect();
            uint size = TRADEDATE_BUFSIZE;
            bool end = false;
            // end is set when no more records follow this batch.
            Assert.Equal(HQDE_OK, HQD_GetQxData(_cls, HQD_MARKET_SH, "600000", 20160101, 20161231, _buf, ref size, ref end));
            var qx = Assert.Single(Read<T_Qxrec>(_buf, size));
            Assert.True(end);
            Assert.Equal(20160602, qx.nDate);
            // sgbbq holds raw bytes, and its first four are read as a float.
            Assert.Equal(0.5f, BitConverter.ToSingle(qx.sgbbq, 0));
        }

        [Fact]
        public void ReadMarketRecords()
        {
            Connect();
            var req = new T_Mda_Req { smask = "1", uStartDate = 20160601, uEndDate = 20160602 };
            Assert.Equal(HQDE_OK, HQD_StartReqMarketData(_cls, ref req));
            var lines = new List<string>();
            bool end = false;
            // Each HQD_ReqNextMarketData call returns one text line until end is set; the line
            // from the final call is kept too.
            while (!end)
            {
                string line = null;
                uint size = 0;
                Assert.Equal(HQDE_OK, HQD_ReqNextMarketData(_cls, ref req, ref line, ref size, ref end));
                lines.Add(line);
            }
            Assert.Equal(new[] { "1,600000,20160601,93001,10010,300", "1,600000,20160601,93003,10020,100" }, lines);

            var trades = new List<T_Obotd>();
            cb_OnMarketData onData = (p, n, user) =>
            {
                // Each callback record starts with the FLAG_DREC_HEAD marker in its first 16 bits,
                // and the 16-bit value at offset 2 gives where the T_Obotd payload begins.
                Assert.Equal(FLAG_DREC_HEAD, (ushort)Marshal.ReadInt16(p));
                trades.Add((T_Obotd)Marshal.PtrToStructure(p + Marshal.ReadInt16(p, 2), typeof(T_Obotd)));
            };
            // With smask "3" the same date range yields three trades through the callback, against
            // two lines for smask "1".
            req.smask = "3";
            Assert.Equal(HQDE_OK, HQD_ReqMarketData_CB(_cls, ref req, onData, IntPtr.Zero));
            Assert.Equal(new[] { 10010u, 9010u, 10020u }, trades.Select(t => t.uPrice));

            string tab = null;
            uint tabSize = 0;
            // The code table for the given year, month and day comes back as one string, with each
            // row ending in a newline.
            Assert.Equal(HQDE_OK, HQD_ReadMdaCodeTab(_cls, 2016, 6, 1, ref tab, ref tabSize));
            Assert.Equal("1,600000\n2,000002\n", tab);
        }
    }
}
