using System;
using System.Text;

namespace Quant.UnifiedApi.Example
{
    /// <summary>
    /// TradeService 用法示例：连接柜台、登录、取交易编号、下一笔盘口算法单并查询
    /// </summary>
    public class Program
    {
        /// <summary>
        /// The same buffer and its capacity go to every call, and each reply overwrites it, so Show
        /// must run right after the call it reports.
        /// </summary>
        private static readonly StringBuilder _msg = new StringBuilder(4096);

        private static void Show(string title, int code)
        {
            Console.WriteLine("{0}: {1}\n  {2}", title, code, _msg.ToString().TrimEnd().Replace("\u0001", " | ").Replace("\n", "\n  "));
        }

        public static void Main(string[] args)
        {
            IntPtr handle = IntPtr.Zero;
            Show("ConnectServer", TradeService.ConnectServer(ref handle, _msg, _msg.Capacity, "127.0.0.1", 9000, "", ""));
            Show("Login", TradeService.Login(handle, "", "Z", "10001", "111111", "", _msg, _msg.Capacity));
            Show("Fund", TradeService.DoTrade(handle, "410201", "fundid=20001", _msg, _msg.Capacity));
            // This reply is not shown, because its second line is taken from the buffer on the
            // next line.
            TradeService.DoTrade(handle, "410001", "fundid=20001", _msg, _msg.Capacity);
            // The second line of the reply is used verbatim as an order field, and Split(...)[1]
            // throws IndexOutOfRangeException when the reply has only one line.
            string tradeNo = _msg.ToString().Split('\n')[1];
            string order = string.Join("\u0001", "strategyno=1", "substrategyno=1", tradeNo, "fundid=20001", "wapexec=0", "waptype=3",
                "stkcode=600000", "marketid=1", "bsflag=S", "credittype=0", "orderqty=300", "orderlimitprice=9.80");
            Show("Add quote order " + tradeNo, TradeService.DoTrade(handle, "410102", order, _msg, _msg.Capacity));
            // Here substrategyno is -1 while strategyno is 1.
            Show("Quote orders", TradeService.DoTrade(handle, "410112", "strategyno=1\u0001substrategyno=-1\u0001fundid=20001", _msg, _msg.Capacity));
            Show("Available 600000", TradeService.DoTrade(handle, "410202", "fundid=20001\u0001marketid=1\u0001stkcode=600000", _msg, _msg.Capacity));
            TradeService.DisconnectServer(handle);
        }
    }
}
