/*
 * Runs one scripted trading session against a Tora trader front. It builds the API from a user, an
 * investor, a password, the front address and a flow directory, and attaches a console-printing
 * handler to each callback. It then connects, logs in, inserts an order, cancels it, inserts a
 * second order, queries orders, logs out and disconnects. The cancel request reads its exchange
 * and order ids from the order last reported through OnRtnOrder, so it targets the first order
 * only if that report has arrived before OrderAction is called. Request ids 1 to 6 follow call
 * order.
 */
using System;
using System.IO;

namespace CSToraTraderApi.Example
{
    /// <summary>
    /// 连接 127.0.0.1 的前置, 登录, 报单, 撤单, 再报一笔成交的单, 查询报单, 打印收到的回调。
    /// Linux/Mono 下前置是 stubs 的替身(在请求内同步回调); 对真实前置须等各应答到达再发下一请求。
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            // The result ends with a separator, so under a base directory of /app/ the API
            // receives /app/front/ rather than /app/front.
            string flowPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "front") + Path.DirectorySeparatorChar;
            var api = new ToraTraderApi("u1", "1001", "pw", "tcp://127.0.0.1:6500", flowPath);
            // Until an OnRtnOrder report arrives, every field keeps its default value, and the
            // cancel request below would carry those defaults.
            var order = default(TstpOrderField);

            #region 订阅回调(每个事件一个处理方法)
            api.OnFrontConnected += () => Console.WriteLine("OnFrontConnected");
            api.OnDisConnected += reason => Console.WriteLine("OnFrontDisconnected " + reason);
            api.OnRspUserLogin += (ref TstpRspUserLoginField f, ref TstpRspInfoField i, int id, bool last) =>
                Console.WriteLine($"OnRspUserLogin {f.UserID} session {f.SessionID} day {f.TradingDay} [{i.ErrorID} {i.ErrorMsg}]");
            api.OnRspOrderInsert += (ref TstpInputOrderField f, ref TstpRspInfoField i, int id, bool last) =>
                Console.WriteLine($"OnRspOrderInsert {f.SecurityID} {f.VolumeTotalOriginal}@{f.LimitPrice} [{i.ErrorID} {i.ErrorMsg}]");
            api.OnRtnOrder += (ref TstpOrderField f) =>
            {
                // Every order report overwrites the captured local, so at the cancel request it
                // holds the most recent report, not necessarily the first order's.
                order = f;
                Console.WriteLine($"OnRtnOrder {f.OrderSysID} status {f.OrderStatus} traded {f.VolumeTraded} left {f.VolumeTotal} {f.StatusMsg}");
            };
            api.OnRtnTrade += (ref TstpTradeField f) => Console.WriteLine($"OnRtnTrade {f.TradeID} order {f.OrderSysID} {f.Volume}@{f.Price}");
            api.OnRspOrderAction += (ref TstpInputOrderActionField f, ref TstpRspInfoField i, int id, bool last) =>
                Console.WriteLine($"OnRspOrderAction {f.OrderSysID} [{i.ErrorID} {i.ErrorMsg}]");
            api.OnErrRtnOrderAction += (ref TstpOrderActionField f, ref TstpRspInfoField i) =>
                Console.WriteLine($"OnErrRtnOrderAction {f.OrderSysID} [{i.ErrorID} {i.ErrorMsg}]");
            api.OnRspQryOrder += (ref TstpOrderField f, ref TstpRspInfoField i, int id, bool last) =>
                Console.WriteLine($"OnRspQryOrder {f.OrderSysID} {f.SecurityID} status {f.OrderStatus} last {last}");
            #endregion

            Console.WriteLine("API " + api.GetApiVersion());
            api.Connect();
            api.UserLogin(1, "u1", "pw", "0001");
            // This is a 100-share limit buy of 600000 on the Shanghai market, priced by the Order
            // helper below.
            api.OrderInsert(2, Order(9.80));        //低于最新价: 挂单
            // The exchange and system ids come from the captured order report, and the delete flag
            // marks this as a cancel request.
            api.OrderAction(3, new TstpInputOrderActionField
            {
                InvestorID = "1001", ExchangeID = order.ExchangeID, OrderSysID = order.OrderSysID,
                ActionFlag = (char)Tstp_ActionFlag_Type.TORA_TSTP_AF_Delete
            });
            api.OrderInsert(4, Order(10.20));       //不低于最新价: 成交
            api.QryOrder(5, new TstpQryOrderField { InvestorID = "1001" });
            api.UserLogout(6);
            api.DisConnect();
        }

        /// <summary>
        /// Only the limit price varies between calls; the investor, security, market, buy
        /// direction, good-for-day condition and volume of 100 are fixed.
        /// </summary>
        private static TstpInputOrderField Order(double price)
        {
            return new TstpInputOrderField
            {
                InvestorID = "1001", SecurityID = "600000", ExchangeID = (char)TstpExchangeIdType.ToraTstpExdSse,
                ShareholderID = "A123456789", MarketID = (char)Tstp_MarketID_Type.TORA_TSTP_MKD_SHA,
                Direction = (char)Tstp_Direction_Type.TORA_TSTP_D_Buy, OrderPriceType = (char)Tstp_OrderPriceType_Type.TORA_TSTP_OPT_LimitPrice,
                TimeCondition = (char)TstpTimeConditionType.TORA_TSTP_TC_GFD, LimitPrice = price, VolumeTotalOriginal = 100
            };
        }
    }
}
