using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Quant.Common;
using Quant.Common.Events;
using Quant.Common.Models;
using Quant.Common.Utils;
using Quant.Common.ViewModels;
using Quant.Framework;
using Quant.Services;
using Quant.UnifiedApi;
using Xunit;

namespace Quant.Services.Tests
{
    /// <summary>
    /// 一个类：会话是进程内静态的，测试依次执行；各测试用各自的策略编号或资金账号
    /// </summary>
    public class ServicesTests
    {
        private static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// A no-op push callback. The static field keeps it referenced for the life of the process
        /// after it is passed to Create.
        /// </summary>
        private static readonly SipMarketApi.ONRECEIVEDATA OnData = (u, d, m, c, n, s, p, l) => { };

        static ServicesTests()
        {
            Environment.SetEnvironmentVariable("GLOBALAPI_DATA", Path.Combine(Dir, "globalapi.txt"));
            AccountManager.Login("127.0.0.1", 9000, "10001", "111111");
            MarketManager.ApiService.Create(Path.Combine(Dir, "quotes"), OnData, IntPtr.Zero, null, IntPtr.Zero, true, false);
            MarketManager.ApiService.ConnectByStatic("127.0.0.1", 8000, "user", "pass", "127.0.0.1", 8001, SipMarketApi.UI_LOGIN_NORMAL, 5);
        }

        /// <summary>
        /// Today's date as an int, used as the date filter when listing sequence orders. Other list
        /// calls pass 0 instead.
        /// </summary>
        private static int Today { get { return DateTimeUtils.GetDate(StockHelper.Now); } }

        // AddSequenceDynamicViewModel.DoOrder 的参数（600000，最新价，单笔上限 1000，间隔 10 秒，撤单 5 秒，耗时 30 分钟）
        private static DataResult AddSequence(int strategyNo, int tradeNo, string fundID, string type, decimal qty, decimal price)
        {
            // type is split into two one-character flags, so "B0" gives "B" and "0". A string
            // shorter than two characters makes Substring throw. The market is "1", from
            // GetIDByMarket("SH").
            return StockApi.AddSequenceDynamicOrder(strategyNo, 1, tradeNo, -1, fundID, "0", WapExec.Network, WapType.SequenceDynamic, 0, "600000",
                MarketManager.GetIDByMarket("SH"), "0", AccountManager.GetCreditFlag(fundID), type.Substring(0, 1), type.Substring(1, 1),
                0, qty, 0, 1000, 1, 0, price, 0, 1000000m, 10, 5, 0, 0, 0, 0, 0, 0, 0, 0, 0, 100, 30);
        }

        // SequenceDynamicViewModel.StopOrder 的参数
        private static DataResult StopSequence(DynamicOrder item, string fundID)
        {
            // Reuses the listed order's identity fields. It sends WapExec.Stop with WapType.None
            // and blanks or zeros everything else.
            return StockApi.AddSequenceDynamicOrder(item.StrategyNo, item.SubstrategyNo, item.TradeNo, item.ParamID, fundID, "0",
                WapExec.Stop, WapType.None, item.ParentOrderID, item.StockCode, item.Market, item.StockType,
                "", "", "", 0, 0M, 0M, 0, 0, 0, 0M, 0, 0M, 0, 0, 0, 0M, 0, 0M, 0M, 0M, 0, 0, 0, 0, 0);
        }

        /// <summary>
        /// Starts a buy of 100 at 10.12 on fund 20001 by default and returns the new trade number.
        /// </summary>
        private static int Running(int strategyNo, string fundID = "20001")
        {
            int tradeNo = StockApi.GetTradeNo(fundID);
            Assert.True(AddSequence(strategyNo, tradeNo, fundID, "B0", 100, 10.12m).IsSuccess);
            return tradeNo;
        }

        [Fact]
        public void SequenceOrderAddListReadStopDelete()
        {
            // Each call to GetTradeNo gives a larger number than the one before.
            int first = StockApi.GetTradeNo("20001"), second = StockApi.GetTradeNo("20001");
            Assert.True(second > first);
            Assert.True(AddSequence(101, first, "20001", "B0", 200, 10.12m).IsSuccess);
            Assert.True(AddSequence(101, second, "20001", "S0", 300, 10.12m).IsSuccess);

            // The list call fills TotalCount on the pager passed in. With PageInfo(1, …) and
            // PageIndex 1, it reports both orders but returns only the second.
            var pager = new PageInfo(1, i => { }) { PageIndex = 1 };
            var page = StrategyManager.GetSequenceOrder(101, -1, pager, "20001", Today);
            Assert.Equal(2, pager.TotalCount);
            Assert.Equal(new[] { second }, page.Select(o => o.TradeNo));

            var order = StrategyManager.GetSequenceSingleOrder(first);
            // Market "1" comes from GetIDByMarket, BsFlag "B" from "B0", and 1000, 10 and 30 from
            // AddSequence's fixed arguments. Status "1" is shown as 已启动.
            Assert.Equal(new object[] { "600000", "1", "B", 200m, 10.12m, 1000, 10, 30, "1", "已启动" },
                new object[] { order.StockCode, order.Market, order.BsFlag, order.OrderQuantity, order.OrderPrice, order.SubOrderMaxQty,
                    order.OrdersFrequency, order.ExecuteTime, order.Status, order.StatusText });
            // A sequence trade number is not found by the quote lookup, which returns null.
            Assert.Null(StrategyManager.GetQuoteSingleOrder(first));

            // After the stop, the order reads as ended, and only then can it be deleted.
            // CounterRefusalsComeBackAsErrors shows a running order refused with "order is
            // running".
            Assert.True(StopSequence(order, "20001").IsSuccess);
            Assert.True(StrategyManager.GetSequenceSingleOrder(first).IsEnd);
            Assert.True(StockApi.DeleteStrategyPosition(first, "", "", "20001", "").IsSuccess);
            Assert.Equal(new[] { second }, StrategyManager.GetSequenceOrder(101, -1, new PageInfo(10, i => { }), "20001", Today).Select(o => o.TradeNo));
        }

        [Fact]
        public void QuoteOrderAddListReadStopDelete()
        {
            int tradeNo = StockApi.GetTradeNo("20001");
            // AddQuoteDynamicViewModel.DoOrder：对手价一档，限价 10.5，撤单 3 秒，盘口深度 1、比例 0.5
            Assert.True(StockApi.AddQuoteDynamicOrder(102, 1, tradeNo, -1, "20001", "0", WapExec.Network, WapType.QuoteDynamic, 0, "600000", "1", "0",
                AccountManager.GetCreditFlag("20001"), "B", "0", 0, 500, 0, 100, 3, 1, 0, 0, 10.5m, 3, 1, 0.5m, 0, 0, 100).IsSuccess);

            // Strategy 102 is used only in this test, so the list holds just this order.
            var list = StrategyManager.GetQuoteOrder(102, -1, new PageInfo(10, i => { }), "20001", 0);
            var item = Assert.Single(list);
            Assert.Equal(new object[] { tradeNo, 500m, 10.5m, 0.5m, "1" }, new object[] { item.TradeNo, item.OrderQuantity, item.OrderLimitPrice, item.MarketTradeRatio, item.Status });
            Assert.Null(StrategyManager.GetSequenceSingleOrder(tradeNo));

            // QuoteDynamicViewModel.StopOrder 的参数
            Assert.True(StockApi.AddQuoteDynamicOrder(item.StrategyNo, item.SubstrategyNo, item.TradeNo, item.ParamID, item.FundID, "0", WapExec.Active, WapType.Lift,
                item.ParentOrderID, item.StockCode, item.Market, "0", "0", "B", "0", 0, decimal.Zero, decimal.Zero, 0, 1, 0, decimal.Zero, 0, decimal.Zero,
                1, 1, decimal.One, 0, 0, 100).IsSuccess);
            // After WapExec.Active with WapType.Lift, the quote order reads as ended.
            Assert.True(StrategyManager.GetQuoteSingleOrder(tradeNo).IsEnd);
            Assert.True(StockApi.DeleteStrategyPosition(tradeNo, string.Empty, string.Empty, "20001").IsSuccess);
            // A null pager is accepted, and after the delete the list is empty.
            Assert.Empty(StrategyManager.GetQuoteOrder(102, -1, null, "20001", 0));
        }

        [Fact]
        public void MaximumQuantitiesAsTheAddScreensComputeThem()
        {
            // 买入：可用资金 / 价格，向下取整到 100
            decimal price = MarketManager.GetMarketData("600000", "SH").NDealPrice;
            var fund = StockManager.GetStockFund("", AccountManager.GetCreditFlag("20002"), "20002");
            // For example, with 100000 available: 100000 / 10.12 = 9881.4 shares, 98.81 lots
            // floors to 98, giving 9800.
            Assert.Equal(9800m, Math.Floor(fund.Fundavl / price / 100) * 100);
            // 卖出：可用持仓
            Assert.Equal(800m, StockManager.GetAvailableQuantity(MarketManager.GetIDByMarket("SH"), "600000", "20002"));
            // 融资买入：融资可用额度与可用保证金的小者 / 价格
            decimal szPrice = MarketManager.GetMarketData("000001", "SZ", 3).NDealPrice;
            var balance = StockManager.GetAssetBalance("0", "20003");
            Assert.Equal(1900m, Math.Floor(Math.Min(balance.FinanceAvailableCredit, balance.AvailableCredit) / price / 100) * 100);
            // 融券卖出：可融券数量，受可用保证金 / 价格限制
            Assert.Equal(2200m, StockManager.GetMarginQuantity(MarketManager.GetIDByMarket("SZ"), "000001", szPrice, "20003"));
            // With price 0 the result is 3000, against 2200 at the real price. So a zero price
            // leaves only the lendable quantity as the limit.
            Assert.Equal(3000m, StockManager.GetMarginQuantity("2", "000001", 0m, "20003"));
        }

        [Fact]
        public void MarketDataFromQuotes()
        {
            var data = MarketManager.GetMarketData("600000", "SH");
            Assert.Equal(new object[] { 10.12m, 10m, 11m, 9m, 10.11m, 10.13m },
                new object[] { data.NDealPrice, data.NPreClose, data.NHighLimit, data.NLowLimit, data.NBidPrice[0], data.NAskPrice[1] });
            // HasMarketData is false for a default MarketRealData and for null. An unknown code
            // gives null data.
            Assert.True(MarketManager.HasMarketData(data));
            Assert.False(MarketManager.HasMarketData(new MarketRealData()));
            Assert.Null(MarketManager.GetMarketData("999999", "SH"));
            Assert.False(MarketManager.HasMarketData(null));
        }

        [Fact]
        public void PricesRoundToDigitsAndMarketsMapToCounterIDs()
        {
            Assert.Equal(2.35m, MarketManager.GetMarketData("510050", "SH").NDealPrice);
            // Without a digits argument the price comes back at two decimals, with 2.345 becoming
            // 2.35. Passing 3 keeps 2.345.
            Assert.Equal(2.345m, MarketManager.GetMarketData("510050", "SH", 3).NDealPrice);
            // SH maps to "1" and SZ to "2". Other markets, such as CFFEX, map to "0".
            Assert.Equal(new[] { "1", "2", "0" }, new[] { "SH", "SZ", "CFFEX" }.Select(MarketManager.GetIDByMarket));
        }

        [Fact]
        public void OperationLogIsKept()
        {
            Assert.True(StockManager.AddOperationLog(new StockLog { StrategyNo = 105, TradeNo = 7, Content = "停止算法单(7)成功" }, "20001").IsSuccess);
            Assert.True(StockManager.AddOperationLog(new StockLog { StrategyNo = 105, Content = "时序算法单7已停止\n" }, "").IsSuccess);
            // An empty fund ID is accepted and the unknown fund 99999 is refused.
            Assert.False(StockManager.AddOperationLog(new StockLog { StrategyNo = 105, Content = "x" }, "99999").IsSuccess);

            var msg = new StringBuilder(4096);
            Assert.Equal(0, TradeService.DoTrade(AccountManager.Handle, "410302", "strategyno=105", msg, 4096));
            var lines = msg.ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Skip(1).ToList();
            Assert.Equal(2, lines.Count);
            Assert.Contains("tradeno=7\u0001fundid=20001\u0001content=停止算法单(7)成功", lines[0]);
            // The second entry's trailing "\n" comes back as a space at the end of its content.
            Assert.EndsWith("fundid=\u0001content=时序算法单7已停止 ", lines[1]);
        }

        [Fact]
        public void StatusChangesReachReportSubscribers()
        {
            var sequence = new List<DynamicReport>();
            var quote = new List<DynamicReport>();
            Action<DynamicReport> onSequence = sequence.Add, onQuote = quote.Add;
            // Prism's event aggregator holds subscribers weakly by default. The GC.KeepAlive calls
            // at the end keep both delegates reachable until the asserts are done.
            ServiceProvider.GetEvent<SequenceDynamicReportEvent>().Subscribe(onSequence, Microsoft.Practices.Prism.Events.ThreadOption.UIThread);
            ServiceProvider.GetEvent<QuoteDynamicReportEvent>().Subscribe(onQuote, Microsoft.Practices.Prism.Events.ThreadOption.UIThread);

            int tradeNo = Running(106);
            Assert.True(StopSequence(StrategyManager.GetSequenceSingleOrder(tradeNo), "20001").IsSuccess);
            Assert.True(StockApi.DeleteStrategyPosition(tradeNo, "", "", "20001", "").IsSuccess);

            var mine = sequence.Where(r => r.TradeNo == tradeNo).ToList();
            // For one order the sequence event carries status "1" on add, "3" on stop and "c" on
            // delete. Each has ReportType 0 and strategy 106.
            Assert.Equal(new[] { "1", "3", "c" }, mine.Select(r => r.Status));
            Assert.All(mine, r => Assert.Equal(new[] { 0, 106 }, new[] { r.ReportType, r.StrategyNo }));
            // Reports for the sequence order are not raised on the quote event.
            Assert.DoesNotContain(quote, r => r.TradeNo == tradeNo);
            GC.KeepAlive(onSequence);
            GC.KeepAlive(onQuote);
        }

        [Fact]
        public void CounterRefusalsComeBackAsErrors()
        {
            int tradeNo = Running(107);
            var result = StockApi.DeleteStrategyPosition(tradeNo, "", "", "20001", "");
            // A running order cannot be deleted, and the counter's text comes back in Error.
            Assert.Equal(new object[] { false, "order is running" }, new object[] { result.IsSuccess, result.Error });
            // A quote stop sent with a sequence trade number is refused as "order not found".
            Assert.Equal("order not found", StockApi.AddQuoteDynamicOrder(107, 1, tradeNo, -1, "20001", "0", WapExec.Active, WapType.Lift,
                0, "600000", "1", "0", "0", "B", "0", 0, 0m, 0m, 0, 1, 0, 0m, 0, 0m, 1, 1, 1m, 0, 0, 100).Error);
            // Buying 1000000 shares at 10 fails with an error containing "insufficient".
            Assert.Contains("insufficient", AddSequence(107, StockApi.GetTradeNo("20001"), "20001", "B0", 1000000, 10m).Error);
            Assert.False(AddSequence(107, StockApi.GetTradeNo("99999"), "20001", "B0", 100, 10m).IsSuccess);
            // The unknown fund 99999 gets trade number 0, and an add using it fails.
            Assert.Equal(0, StockApi.GetTradeNo("99999"));
        }

        [Fact]
        public void LoginKeepsSessionOnFailureAndQueriesFailWithoutOne()
        {
            IntPtr handle = AccountManager.Handle;
            var result = AccountManager.Login("127.0.0.1", 9000, "10001", "bad");
            // A failed login keeps the existing session handle. An empty host also fails.
            Assert.Equal(new object[] { false, "wrong password", handle }, new object[] { result.IsSuccess, result.Error, AccountManager.Handle });
            Assert.False(AccountManager.Login("", 9000, "10001", "111111").IsSuccess);

            AccountManager.Logout();
            // After Logout the handle is zero, GetTradeNo gives 0, fund availability is 0, the
            // order list is null and the current fund ID is "".
            Assert.Equal(new object[] { IntPtr.Zero, 0, 0m }, new object[] { AccountManager.Handle, StockApi.GetTradeNo("20001"), StockManager.GetStockFund("", "0", "20001").Fundavl });
            Assert.Null(StrategyManager.GetSequenceOrder(101, -1, new PageInfo(10, i => { }), "20001", 0));
            Assert.Equal("", AccountManager.GetCurrentFundID(null));

            // Logging back in with the token as the fifth argument restores the static session
            // that the other tests share.
            Assert.True(AccountManager.Login("127.0.0.1", 9000, "10001", "111111", "888888").IsSuccess);
            Assert.Equal("10001", AccountManager.LoginAccount);
            Assert.NotNull(StrategyManager.GetSequenceOrder(101, -1, null, "20001", 0));
        }

        [Fact]
        public void FundsComeFromTheLogin()
        {
            Assert.Equal(new[] { "20001", "20002", "20003" }, AccountManager.FundIDs);
            // Picks the first listed fund that the login knows. If none match, as with "30000"
            // alone, it falls back to 20001, the first login fund.
            Assert.Equal("20003", AccountManager.GetCurrentFundID(new List<string> { "30000", "20003" }));
            Assert.Equal("20001", AccountManager.GetCurrentFundID(new List<string> { "30000" }));
            // Credit flag "1" marks the credit account 20003. Cash account 20002 and unknown fund
            // 99999 both get "0".
            Assert.Equal(new object[] { true, false, "1", "0", "0" }, new object[] { AccountManager.IsCreditAccount("20003"), AccountManager.IsCreditAccount("20001"),
                AccountManager.GetCreditFlag("20003"), AccountManager.GetCreditFlag("20002"), AccountManager.GetCreditFlag("99999") });
        }
    }
}
