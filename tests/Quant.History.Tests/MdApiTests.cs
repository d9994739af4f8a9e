/*
 * Runs MdApi's market-data queries against the data folder next to the test binaries. The
 * constructor points HFT_MD_DATA at that folder and connects a shared MdApi for each test, and
 * Dispose closes it. Tests ask for ticks by time range or by count, and for K-line bars by date
 * range, by count or by anchor time. They check instrument, time, prices and volumes for stocks,
 * indices, futures and options. A separate MdApi that never connects shows that queries return
 * empty results instead of failing.
 */
using System;
using System.IO;
using System.Linq;
using Quant.Common.Models;
using Quant.UnifiedApi;
using Xunit;

namespace Quant.History.Tests
{
    public class MdApiTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so each test gets its own
        /// connected MdApi, which Dispose closes.
        /// </summary>
        private readonly MdApi _api = new MdApi();

        public MdApiTests()
        {
            Environment.SetEnvironmentVariable("HFT_MD_DATA", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            _api.Connect("127.0.0.1", 8000, "user", "pass");
        }

        public void Dispose() => _api.Close();

        /// <summary>
        /// Builds a one-element stock list. With the default digits of 0, prices keep their three
        /// decimals: 600000 gives 10.015 and 000002 gives 9.015. So 0 does not mean rounding to
        /// whole units.
        /// </summary>
        private static StockInfoItem[] Stocks(string market, string code, int digits = 0) =>
            new[] { new StockInfoItem { Market = market, StockCode = code, PriceDigits = digits } };

        [Fact]
        public void ConnectAndClose()
        {
            var api = new MdApi();
            Assert.True(api.Connect("127.0.0.1", 8000, "user", "pass") > 0);
            Assert.True(api.IsConnected);
            api.Close();
            Assert.False(api.IsConnected);
        }

        [Theory]
        [InlineData(StockType.Stock, "SSE", "600000", "10.015")]
        [InlineData(StockType.Index, "SSE", "000001", "2901.13")]
        [InlineData(StockType.Futures, "CFFEX", "IF1609", "3101.2")]
        [InlineData(StockType.Options, "SSE", "10000001", "0.202")]
        public void GetTicksInTimeRange(StockType type, string market, string code, string last)
        {
            // The 09:30:00–09:30:59 window returns exactly one tick per instrument, stamped 93000
            // in HHmmss form.
            var tick = Assert.Single(_api.GetTicks(type, Stocks(market, code), "09:30:00", "09:30:59"));
            Assert.Equal(code, tick.InstrumentID);
            Assert.Equal(93000, tick.Time);
            Assert.Equal(decimal.Parse(last), tick.LastPrice);
        }

        [Theory]
        [InlineData(StockType.Stock, "SSE", "600000", "10.05")]
        [InlineData(StockType.Index, "SSE", "000001", "2901.13")]
        [InlineData(StockType.Futures, "CFFEX", "IF1609", "3101.2")]
        [InlineData(StockType.Options, "SSE", "10000001", "0.202")]
        public void GetLastNTickData(StockType type, string market, string code, string last)
        {
            // For the stock, the latest tick (10.05) differs from the 09:30 tick (10.015). For the
            // index, future and option the two values are the same.
            var tick = Assert.Single(_api.GetLastNTickData(type, Stocks(market, code), 1));
            Assert.Equal(code, tick.InstrumentID);
            Assert.Equal(decimal.Parse(last), tick.LastPrice);
        }

        [Fact]
        public void TickPricesRoundToEachStocksDigits()
        {
            // 600000 is asked for with 2 digits and 000002 with the default 0. Ticks come back in
            // the order of the stock list.
            var stocks = Stocks("SSE", "600000", 2).Concat(Stocks("SZE", "000002")).ToList();
            var ticks = _api.GetTicks(StockType.Stock, stocks, "09:30:00", "09:30:00");
            // The same source price of 10.015 comes back as 10.01 at two digits, and the bid price
            // is reduced the same way. 000002 keeps 9.015, and volumes are untouched.
            Assert.Equal(new[] { 10.01m, 9.015m }, ticks.Select(t => t.LastPrice));
            Assert.Equal(10.01m, ticks[0].BuyList[0].Price);
            Assert.Equal(7, ticks[0].SellList[0].Volume);
        }

        [Fact]
        public void GetSecurityKdataByDayRestoredForward()
        {
            // A range of one day gives a single daily bar stamped at midnight. Its
            // forward-restored prices are around 5, against about 10 for the unadjusted bars in
            // the NR test.
            var k = Assert.Single(_api.GetSecurityKdata(Stocks("SSE", "600000"), "2016-06-01 00:00:00", "2016-06-01 15:00:00", "day", KdataRestoreType.FR));
            Assert.Equal(new DateTime(2016, 6, 1), k.Time);
            Assert.Equal(new[] { 5m, 5.1m, 4.95m, 5.05m, 600m }, new[] { k.NOpen, k.NHigh, k.NLow, k.NClose, k.IVolume });
        }

        [Fact]
        public void GetLastSecurityNKdataRestoredBackward()
        {
            // The last two one-minute bars span two trading days and come back oldest first.
            var k = _api.GetLastSecurityNKdata(Stocks("SSE", "600000"), 2, "1m", KdataRestoreType.BF);
            Assert.Equal(new[] { new DateTime(2016, 6, 1, 9, 36, 0), new DateTime(2016, 6, 2, 9, 31, 0) }, k.Select(x => x.Time));
            Assert.Equal(new[] { 10.15m, 10.2m }, k.Select(x => x.NOpen));
        }

        [Fact]
        public void GetSecurityNKdataByTimeIn5Minutes()
        {
            // The count is passed as the string "1", yet two bars come back. They are stamped
            // 09:35 and 09:40, the five-minute boundaries around the 09:36 anchor.
            var k = _api.GetSecurityNKdataByTime(Stocks("SSE", "600000"), "1", "2016-06-01 09:36:00", "5m", KdataRestoreType.NR);
            Assert.Equal(new[] { new DateTime(2016, 6, 1, 9, 35, 0), new DateTime(2016, 6, 1, 9, 40, 0) }, k.Select(x => x.Time));
            Assert.Equal(new[] { 10m, 10.2m, 9.9m, 10.15m, 300m }, new[] { k[0].NOpen, k[0].NHigh, k[0].NLow, k[0].NClose, k[0].IVolume });
        }

        [Fact]
        public void EmptyWhenNotConnected()
        {
            // Connect is never called here. Both queries still return empty collections rather
            // than throwing.
            var api = new MdApi();
            Assert.Empty(api.GetTicks(StockType.Stock, Stocks("SSE", "600000"), "09:30:00", "15:00:00"));
            Assert.Empty(api.GetLastSecurityNKdata(Stocks("SSE", "600000"), 2, "1m", KdataRestoreType.NR));
        }
    }
}
