/*
 * Exercises the ToraTraderApi wrapper against a native test front that reads its investor,
 * accounts, holdings and security from a front.txt written into a new temp directory for each
 * test. Each test subscribes its handlers, connects, logs in through Login, sends requests and
 * then asserts on what the handlers collected, relying on every callback arriving before its
 * request returns. Tests run one at a time, and every api instance is kept in a static list so its
 * registered callbacks stay reachable; Dispose disconnects and deletes the directory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using CSToraTraderApi;
using Xunit;

//本机前置只有一个, 测试依次运行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CSToraTraderApi.Tests
{
    /// <summary>
    /// ToraTraderApi 对 stubs/native/ToraTraderApi 前置的各项业务: 先订阅事件, 再发请求(回调在请求内同步到达)
    /// </summary>
    public class ToraTraderApiTests : IDisposable
    {
        //本机保存着已登记的回调: 各测试的 api 须一直存活
        private static readonly List<ToraTraderApi> Alive = new List<ToraTraderApi>();
        /// <summary>
        /// Per-test directory holding front.txt; its path, with a trailing slash, is the api's data
        /// path.
        /// </summary>
        private readonly string _dir;
        private readonly ToraTraderApi _api;
        /// <summary>
        /// Filled only by the OnRspUserLogin handler that Login installs: each login reply adds one
        /// entry to both lists, so the first login is index 0 and a later one index 1.
        /// </summary>
        private readonly List<TstpRspInfoField> _infos = new List<TstpRspInfoField>();
        private readonly List<TstpRspUserLoginField> _logins = new List<TstpRspUserLoginField>();

        public ToraTraderApiTests()
        {
            // The GUID keeps each test's files apart, since xUnit builds a new instance of this
            // class for every test.
            _dir = Path.Combine(Path.GetTempPath(), "tora-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dir);
            // Seed data the later asserts depend on: investor 1001 named Zhang, fund account 1001
            // whose available 100000 and JZ balance 50000 appear in the transfer test, shareholder
            // A123456789, security 600000 named PFYH at 10.00, and a holding of 1000 shares.
            File.WriteAllLines(Path.Combine(_dir, "front.txt"), new[]
            {
                "investor 1001 Zhang",
                "account 1001 100000 50000",
                "shareholder 1 A123456789 1",
                "security 1 600000 PFYH 10.00",
                "position 1 A123456789 600000 1000 9500",
            });
            // u1 and pw are the credentials every test logs in with; tests call Connect
            // themselves, after subscribing their handlers.
            _api = new ToraTraderApi("u1", "1001", "pw", "tcp://127.0.0.1:6500", _dir + "/");
            // Instances are never removed, so each api and its delegates stay reachable for the
            // rest of the run.
            Alive.Add(_api);
        }

        public void Dispose()
        {
            // Runs even when the test has already disconnected, as ConnectAndDisconnect_CallBack
            // does.
            _api.DisConnect();
            // The recursive delete removes front.txt along with anything else in the directory.
            Directory.Delete(_dir, true);
        }

        #region 辅助
        //Mono 不能把多播委托交给本机: 每个事件只订阅一个处理方法
        private void Login()
        {
            // Subscribed here only, so the login handler is attached once per test.
            _api.OnRspUserLogin += (ref TstpRspUserLoginField f, ref TstpRspInfoField i, int id, bool last) => { _logins.Add(f); _infos.Add(i); };
            _api.Connect();
            // Login uses request id 1; the tests number their own requests from 2.
            _api.UserLogin(1, "u1", "pw", "0001");
        }

        private static TstpInputOrderField Order(Tstp_Direction_Type direction, double price, int volume)
        {
            // A limit, good-for-day order on the Shanghai exchange for 600000, using the seeded
            // investor and shareholder; OrderRef is 1 for every order built here.
            return new TstpInputOrderField
            {
                InvestorID = "1001", SecurityID = "600000", ExchangeID = (char)TstpExchangeIdType.ToraTstpExdSse,
                ShareholderID = "A123456789", MarketID = (char)Tstp_MarketID_Type.TORA_TSTP_MKD_SHA, OrderRef = 1,
                Direction = (char)direction, OrderPriceType = (char)Tstp_OrderPriceType_Type.TORA_TSTP_OPT_LimitPrice,
                TimeCondition = (char)TstpTimeConditionType.TORA_TSTP_TC_GFD, LimitPrice = price, VolumeTotalOriginal = volume
            };
        }
        #endregion

        [Fact]
        public void ConnectAndDisconnect_CallBack()
        {
            bool connected = false;
            int reason = -1;
            // Handlers are set before Connect because the front calls back inside Connect.
            _api.OnFrontConnected += () => connected = true;
            _api.OnDisConnected += r => reason = r;

            _api.Connect();
            Assert.True(connected);
            Assert.False(string.IsNullOrEmpty(_api.GetApiVersion()));
            _api.DisConnect();
            // The test expects reason 0 for a disconnect the client requested.
            Assert.Equal(0, reason);
            // Once disconnected, a request returns -1 at once.
            Assert.Equal(-1, _api.UserLogin(1, "u1", "pw", "0001"));
        }

        [Fact]
        public void LoginAndLogout()
        {
            string loggedOut = null;
            _api.OnRspUserLogout += (ref TstpUserLogoutField f, ref TstpRspInfoField i, int id, bool last) => loggedOut = f.UserID;

            Login();
            Assert.Equal(0, _infos[0].ErrorID);
            Assert.Equal("u1", _logins[0].UserID);
            Assert.True(_logins[0].SessionID > 0);
            // UserLogout returns 0, and its reply has already reached the handler when it returns.
            Assert.Equal(0, _api.UserLogout(2));
            Assert.Equal("u1", loggedOut);
        }

        [Fact]
        public void Login_WrongPassword_Refused()
        {
            Login();
            _api.UserLogout(2);
            _api.UserLogin(3, "u1", "bad", "0001");
            // _infos[1] holds the second login's reply, refused because of the wrong password.
            Assert.Equal(0, _infos[0].ErrorID);
            Assert.NotEqual(0, _infos[1].ErrorID);
        }

        [Fact]
        public void Request_BeforeLogin_Refused()
        {
            var infos = new List<TstpRspInfoField>();
            _api.OnRspQryOrder += (ref TstpOrderField f, ref TstpRspInfoField i, int id, bool last) => infos.Add(i);
            _api.Connect();
            _api.QryOrder(1, new TstpQryOrderField());
            // Connected but not logged in: the query is still answered, with a nonzero ErrorID.
            Assert.NotEqual(0, infos[0].ErrorID);
        }

        [Fact]
        public void PasswordUpdate_ThenLoginWithNew()
        {
            var infos = new List<TstpRspInfoField>();
            _api.OnRspUserPasswordUpdate += (ref TstpUserPasswordUpdateField f, ref TstpRspInfoField i, int id, bool last) => infos.Add(i);
            Login();
            _api.UserPasswordUpdate(2, new TstpUserPasswordUpdateField { UserID = "u1", OldPassword = "pw", NewPassword = "pw2" });
            Assert.Equal(0, infos[0].ErrorID);
            _api.UserLogout(3);
            _api.UserLogin(4, "u1", "pw2", "0001");
            // The second login succeeds with pw2, showing the password change took effect.
            Assert.Equal(0, _infos[1].ErrorID);
        }

        [Fact]
        public void PasswordUpdate_WrongOldPassword_Refused()
        {
            var infos = new List<TstpRspInfoField>();
            _api.OnRspUserPasswordUpdate += (ref TstpUserPasswordUpdateField f, ref TstpRspInfoField i, int id, bool last) => infos.Add(i);
            Login();
            _api.UserPasswordUpdate(2, new TstpUserPasswordUpdateField { UserID = "u1", OldPassword = "bad", NewPassword = "pw2" });
            // A wrong old password makes the front refuse the change.
            Assert.NotEqual(0, infos[0].ErrorID);
        }

        [Fact]
        public void OrderInsert_Fills_WithOrderAndTradeReturns()
        {
            var rsp = new List<TstpRspInfoField>();
            var orders = new List<TstpOrderField>();
            var trades = new List<TstpTradeField>();
            _api.OnRspOrderInsert += (ref TstpInputOrderField f, ref TstpRspInfoField i, int id, bool last) => rsp.Add(i);
            _api.OnRtnOrder += (ref TstpOrderField f) => orders.Add(f);
            _api.OnRtnTrade += (ref TstpTradeField f) => trades.Add(f);
            Login();

            // A buy at 10.5 against the 10.00 price fills at once: first a queued order return,
            // then an all-traded one, and the trade is priced at 10.0, the security's price, not
            // the limit.
            _api.OrderInsert(2, Order(Tstp_Direction_Type.TORA_TSTP_D_Buy, 10.5, 100));
            Assert.Equal(0, rsp[0].ErrorID);
            Assert.Equal((char)Tstp_OrderStatus_Type.TORA_TSTP_OST_NoTradeQueueing, orders[0].OrderStatus);
            Assert.Equal((char)Tstp_OrderStatus_Type.TORA_TSTP_OST_AllTraded, orders[1].OrderStatus);
            Assert.Equal(100, trades[0].Volume);
            Assert.Equal(10.0, trades[0].Price);
            Assert.Equal(orders[1].OrderSysID, trades[0].OrderSysID);
        }

        [Fact]
        public void OrderInsert_OverFunds_Refused()
        {
            var rsp = new List<TstpRspInfoField>();
            int rtn = 0;
            _api.OnRspOrderInsert += (ref TstpInputOrderField f, ref TstpRspInfoField i, int id, bool last) => rsp.Add(i);
            _api.OnRtnOrder += (ref TstpOrderField f) => rtn++;
            Login();
            // 100000 shares at 10.5 cost 1050000, far above the 100000 available, so the insert is
            // refused and no order return follows.
            _api.OrderInsert(2, Order(Tstp_Direction_Type.TORA_TSTP_D_Buy, 10.5, 100000));
            Assert.NotEqual(0, rsp[0].ErrorID);
            Assert.Equal(0, rtn);
        }

        [Fact]
        public void OrderAction_CancelsQueuedOrder()
        {
            var orders = new List<TstpOrderField>();
            var rsp = new List<TstpRspInfoField>();
            _api.OnRtnOrder += (ref TstpOrderField f) => orders.Add(f);
            _api.OnRspOrderAction += (ref TstpInputOrderActionField f, ref TstpRspInfoField i, int id, bool last) => rsp.Add(i);
            Login();
            // A sell at 11.0 is above the 10.00 price, so it stays queued and produces exactly one
            // order return; the 1000-share holding covers the 300.
            _api.OrderInsert(2, Order(Tstp_Direction_Type.TORA_TSTP_D_Sell, 11.0, 300));
            Assert.Single(orders);

            // Cancels by the ExchangeID and OrderSysID the front gave the queued order; success
            // brings a second order return with status Canceled.
            _api.OrderAction(3, new TstpInputOrderActionField
            {
                InvestorID = "1001", ExchangeID = orders[0].ExchangeID, OrderSysID = orders[0].OrderSysID,
                ActionFlag = (char)Tstp_ActionFlag_Type.TORA_TSTP_AF_Delete
            });
            Assert.Equal(0, rsp[0].ErrorID);
            Assert.Equal((char)Tstp_OrderStatus_Type.TORA_TSTP_OST_Canceled, orders[1].OrderStatus);
        }

        [Fact]
        public void OrderAction_UnknownOrder_ErrRtn()
        {
            var errs = new List<TstpOrderActionField>();
            var infos = new List<TstpRspInfoField>();
            _api.OnErrRtnOrderAction += (ref TstpOrderActionField f, ref TstpRspInfoField i) => { errs.Add(f); infos.Add(i); };
            Login();
            // No order was given OrderSysID 999; the test expects an error return with status
            // Rejected.
            _api.OrderAction(2, new TstpInputOrderActionField
            {
                ExchangeID = (char)TstpExchangeIdType.ToraTstpExdSse, OrderSysID = "999",
                ActionFlag = (char)Tstp_ActionFlag_Type.TORA_TSTP_AF_Delete
            });
            Assert.NotEqual(0, infos[0].ErrorID);
            Assert.Equal((char)Tstp_OrderActionStatus_Type.TORA_TSTP_OAS_Rejected, errs[0].OrderActionStatus);
        }

        [Fact]
        public void TransferFund_MovesFundsFromJZ()
        {
            var rsp = new List<TstpRspInfoField>();
            var accounts = new List<TstpTradingAccountField>();
            var jz = new List<TstpRspInquiryJZFundField>();
            _api.OnRspTransferFund += (ref TstpInputTransferFundField f, ref TstpRspInfoField i, int id, bool last) => rsp.Add(i);
            _api.OnRspQryTradingAccount += (ref TstpTradingAccountField f, ref TstpRspInfoField i, int id, bool last) => accounts.Add(f);
            _api.OnRspInquiryJZFund += (ref TstpRspInquiryJZFundField f, ref TstpRspInfoField i, int id, bool last) => jz.Add(f);
            Login();

            // Moving 20000 in takes the JZ balance from 50000 to 30000 and the account from 100000
            // to 120000, so the following 40000 transfer is refused.
            _api.ReqTransferFund(2, new TstpInputTransferFundField
            {
                AccountID = "1001", CurrencyID = "CNY", Amount = 20000,
                TransferDirection = (char)Tstp_TransferDirection_Type.TORA_TSTP_TRNSD_In
            });
            _api.ReqTransferFund(3, new TstpInputTransferFundField
            {
                AccountID = "1001", CurrencyID = "CNY", Amount = 40000,
                TransferDirection = (char)Tstp_TransferDirection_Type.TORA_TSTP_TRNSD_In
            });
            _api.ReqQryTradingAccount(4, new TstpQryTradingAccountField { InvestorID = "1001" });
            _api.ReqInquiryJZFund(5, new TstpReqInquiryJZFundField { AccountID = "1001" });
            Assert.Equal(0, rsp[0].ErrorID);
            Assert.NotEqual(0, rsp[1].ErrorID); //集中交易只剩 30000
            Assert.Equal(120000, accounts[0].Available);
            Assert.Equal(30000, jz[0].UsefulMoney);
        }

        [Fact]
        public void TransferCollateral_ChangesPosition()
        {
            var rsp = new List<TstpRspInfoField>();
            var positions = new List<TstpPositionField>();
            _api.OnRspTransferCollateral += (ref TstpInputTransferCollateralField f, ref TstpRspInfoField i, int id, bool last) => rsp.Add(i);
            _api.OnRspQryPosition += (ref TstpPositionField f, ref TstpRspInfoField i, int id, bool last) => positions.Add(f);
            Login();

            // Moving 400 shares out as collateral lowers the current position from 1000 to 600.
            _api.ReqTransferCollateral(2, new TstpInputTransferCollateralField
            {
                InvestorID = "1001", ExchangeID = (char)TstpExchangeIdType.ToraTstpExdSse, ShareholderID = "A123456789",
                SecurityID = "600000", Volume = 400, CollateralDirection = (char)TstpCollateralDirectionType.TORA_TSTP_CLTD_CollateralOut
            });
            _api.ReqQryPosition(3, new TstpQryPositionField { SecurityID = "600000" });
            Assert.Equal(0, rsp[0].ErrorID);
            Assert.Equal(600, positions[0].CurrentPosition);
        }

        [Fact]
        public void Queries_AnswerWhatTheFrontKeeps()
        {
            var got = new List<string>();
            var last = new List<bool>();
            // Each handler records a short tag with the checked field and the isLast flag, so the
            // order of arrival is asserted too.
            _api.OnRspQryOrder += (ref TstpOrderField f, ref TstpRspInfoField i, int id, bool l) => { got.Add("order " + f.VolumeTraded); last.Add(l); };
            _api.OnRspQryTrade += (ref TstpTradeField f, ref TstpRspInfoField i, int id, bool l) => { got.Add("trade " + f.Volume); last.Add(l); };
            _api.OnRspQryPosition += (ref TstpPositionField f, ref TstpRspInfoField i, int id, bool l) => { got.Add("position " + f.CurrentPosition + "/" + f.AvailablePosition); last.Add(l); };
            _api.OnRspQryTradingAccount += (ref TstpTradingAccountField f, ref TstpRspInfoField i, int id, bool l) => { got.Add("account " + f.Available); last.Add(l); };
            _api.OnRspQrySecurity += (ref TstpSecurityField f, ref TstpRspInfoField i, int id, bool l) => { got.Add("security " + f.SecurityName); last.Add(l); };
            _api.OnRspQryInvestor += (ref TstpInvestorField f, ref TstpRspInfoField i, int id, bool l) => { got.Add("investor " + f.InvestorName); last.Add(l); };
            _api.OnRspQryShareholderAccount += (ref TstpShareholderAccountField f, ref TstpRspInfoField i, int id, bool l) => { got.Add("shareholder " + f.ShareholderID); last.Add(l); };
            _api.OnRspQryMarketData += (ref TstpMarketDataField f, ref TstpRspInfoField i, int id, bool l) => { got.Add("md " + f.LastPrice + "/" + f.Volume); last.Add(l); };
            _api.OnRspQryETFFile += (ref TstpETFFileField f, ref TstpRspInfoField i, int id, bool l) => { got.Add("etf [" + f.ETFSecurityID + "]"); last.Add(l); };
            Login();
            // Both inserts reuse request id 2; only this one, at the 10.00 price, fills.
            _api.OrderInsert(2, Order(Tstp_Direction_Type.TORA_TSTP_D_Buy, 10.0, 100)); //成交
            _api.OrderInsert(2, Order(Tstp_Direction_Type.TORA_TSTP_D_Buy, 9.0, 100));  //挂单, 冻结 900

            _api.QryOrder(3, new TstpQryOrderField());
            _api.ReqQryTrade(4, new TstpQryTradeField());
            _api.ReqQryPosition(5, new TstpQryPositionField());
            _api.ReqQryTradingAccount(6, new TstpQryTradingAccountField());
            _api.ReqQrySecurity(7, new TstpQrySecurityField());
            _api.ReqQryInvestor(8, new TstpQryInvestorField());
            _api.ReqQryShareholderAccount(9, new TstpQryShareholderAccountField());
            _api.ReqQryMarketData(10, new TstpQryMarketDataField { SecurityID = "600000" });
            _api.ReqQryETFFile(11, new TstpQryETFFileField());
            // Two order records come back, the filled one (traded 100) and then the queued one;
            // the position is 1000+100 with 1000 available, and the account shows 100000 minus
            // 1000 paid and 900 frozen, which is 98100; the market data shows the 10.00 trade of
            // 100, and the ETF reply is one empty record.
            Assert.Equal(new[]
            {
                "order 100", "order 0", "trade 100", "position 1100/1000", "account 98100", "security PFYH",
                "investor Zhang", "shareholder A123456789", "md 10/100", "etf []"
            }, got);
            // Every reply is a single record marked last, except the first of the two order
            // records.
            Assert.Equal(new[] { false, true, true, true, true, true, true, true, true, true }, last);
        }

        [Fact]
        public void Requests_FreeTheirUnmanagedBlocks()
        {
            //未连接时本机即返回 -1: 只量各请求自己申请的非托管内存
            Action send = () =>
            {
                _api.OrderInsert(1, Order(Tstp_Direction_Type.TORA_TSTP_D_Buy, 10.0, 100));
                _api.OrderAction(2, new TstpInputOrderActionField());
                _api.QryOrder(3, new TstpQryOrderField());
                _api.ReqQryTradingAccount(4, new TstpQryTradingAccountField());
                _api.ReqQryPosition(5, new TstpQryPositionField());
                _api.ReqQryMarketData(6, new TstpQryMarketDataField());
            };
            // 5000 warm-up rounds let the working set settle before measuring.
            for (int i = 0; i < 5000; i++) send();
            var process = Process.GetCurrentProcess();
            // The working set covers the whole process, so this measures memory still held after
            // the loop, not each allocation.
            long before = process.WorkingSet64;
            for (int i = 0; i < 50000; i++) send(); //每轮约 500 字节, 不释放时涨 25MB 以上
            process.Refresh();
            // Allows up to 8 MiB of growth (8L << 20 = 8388608 bytes), well below the 25000000
            // bytes that 50000 rounds leaking about 500 bytes each would add.
            Assert.InRange(process.WorkingSet64 - before, long.MinValue, 8L << 20);
        }
    }
}
