using System;
using System.IO;
using System.Text;
using Quant.UnifiedApi;
using Xunit;

namespace Quant.Trade.Tests
{
    public class TradeServiceTests
    {
        static TradeServiceTests()
        {
            Environment.SetEnvironmentVariable("GLOBALAPI_DATA", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "globalapi.txt"));
        }

        private static IntPtr Connect()
        {
            var handle = IntPtr.Zero;
            // The length passed matches the StringBuilder's capacity of 256, so the reply cannot
            // be asked to exceed the buffer.
            Assert.Equal(0, TradeService.ConnectServer(ref handle, new StringBuilder(256), 256, "127.0.0.1", 9000, "", ""));
            return handle;
        }

        private static IntPtr Login()
        {
            var handle = Connect();
            Assert.Equal(0, TradeService.Login(handle, "", "Z", "10001", "111111", "", new StringBuilder(1024), 1024));
            return handle;
        }

        [Fact]
        public void ConnectsGatewayAndServer()
        {
            var msg = new StringBuilder(256);
            Assert.Equal(0, TradeService.ConnectGateway(msg, 256, "127.0.0.1", 9000, "", ""));
            Assert.NotEqual(IntPtr.Zero, Connect());
        }

        [Fact]
        public void LoginChecksPasswordAndToken()
        {
            var handle = Connect();
            var msg = new StringBuilder(1024);
            // A wrong password returns nonzero with "wrong password". A successful login's reply
            // carries the fundid and creditflag fields.
            Assert.NotEqual(0, TradeService.Login(handle, "", "Z", "10001", "bad", "", msg, 1024));
            Assert.Contains("wrong password", msg.ToString());
            Assert.Equal(0, TradeService.Login(handle, "", "Z", "10001", "111111", "", msg, 1024));
            Assert.Contains("fundid=20001\u0001creditflag=0", msg.ToString());
            // Token "000000" is refused and "888888" is accepted.
            Assert.NotEqual(0, TradeService.LoginByToken(handle, "", "Z", "10001", "111111", "000000", "", "", msg, 1024));
            Assert.Equal(0, TradeService.LoginByToken(handle, "", "Z", "10001", "111111", "888888", "", "", msg, 1024));
        }

        [Fact]
        public void DoTradeAnswersByFunctionAfterLogin()
        {
            var msg = new StringBuilder(1024);
            // A connected handle that has not logged in is refused with "not logged in".
            Assert.NotEqual(0, TradeService.DoTrade(Connect(), "410201", "fundid=20001", msg, 1024));
            Assert.Contains("not logged in", msg.ToString());

            var handle = Login();
            Assert.Equal(0, TradeService.DoTrade(handle, "410201", "fundid=20001", msg, 1024));
            Assert.Contains("fundavl=100000.00", msg.ToString());
            Assert.Equal(0, TradeService.DoTradeWithFixedParameter(handle, "410001", "fundid=20001", "", msg, 1024));
            Assert.Contains("tradeno=", msg.ToString());
            // An unknown function ID returns nonzero with "unknown function ID".
            Assert.NotEqual(0, TradeService.DoTrade(handle, "999999", "", msg, 1024));
            Assert.Contains("unknown function ID", msg.ToString());
        }

        [Fact]
        public void ReportsStatusOfStoppedOrder()
        {
            var handle = Login();
            var msg = new StringBuilder(1024);
            string report = null;
            ReportCallback callback = (h, r) => report = r;
            // Registered before the orders are sent, so report holds the latest status text.
            // GC.KeepAlive keeps the callback reachable until after the assert.
            Assert.Equal(0, GlobalApi.Stock_RegisterReport(handle, callback));
            TradeService.DoTrade(handle, "410001", "fundid=20001", msg, 1024);
            // The second line of the 410001 reply is a whole "tradeno=…" field. It is placed
            // unchanged into the parameter strings that follow.
            string tradeNo = msg.ToString().Split('\n')[1];
            Assert.Equal(0, TradeService.DoTrade(handle, "410101", "strategyno=1\u0001fundid=20001\u0001" + tradeNo + "\u0001wapexec=0\u0001bsflag=B\u0001credittype=0\u0001orderqty=100\u0001orderprice=10", msg, 1024));
            // wapexec=0 starts the order. This second call, with only the trade number and
            // wapexec=1, stops it, and the report then carries status=3.
            Assert.Equal(0, TradeService.DoTrade(handle, "410101", tradeNo + "\u0001wapexec=1", msg, 1024));
            Assert.Contains(tradeNo + "\u0001strategyno=1\u0001fundid=20001\u0001status=3", report);
            GC.KeepAlive(callback);
        }

        [Fact]
        public void DisconnectEndsSessionAndIgnoresZeroHandle()
        {
            var handle = Login();
            // A zero handle is ignored without throwing. After the real disconnect, the old handle
            // is refused with "invalid handle".
            TradeService.DisconnectServer(IntPtr.Zero);
            TradeService.DisconnectServer(handle);
            var msg = new StringBuilder(256);
            Assert.NotEqual(0, TradeService.DoTrade(handle, "410201", "fundid=20001", msg, 256));
            Assert.Contains("invalid handle", msg.ToString());
        }
    }
}
