/*
 * Builds requests to the trading counter through TradeRequest.Send, each a request code followed
 * by alternating field names and values, and turns the replies into DataResult or a trade number.
 * Both algorithmic-order methods pass their parameters straight through and convert WapExec and
 * WapType to their integer values; the sequence variant sends seven fields that the quote variant
 * does not.
 */
using Quant.Common;

namespace Quant.Services
{
    /// <summary>
    /// 柜台交易接口：算法单编号、新增/停止算法单、删除算法单
    /// </summary>
    public static class StockApi
    {
        #region 算法单编号
        /// <summary>
        /// 取新的算法单编号，失败为 0
        /// </summary>
        /// <param name="fundID">资金账号</param>
        public static int GetTradeNo(string fundID)
        {
            // Asks the counter for a new number for the given fund ID, the only field sent.
            TradeReply reply = TradeRequest.Send("410001", "fundid", fundID);
            // A failed reply or one with no records yields 0, so callers must treat 0 as no
            // number.
            return reply.IsSuccess && reply.Records.Count > 0 ? reply.Records[0].GetInt("tradeno") : 0;
        }
        #endregion

        #region 算法单
        /// <summary>
        /// 时序算法单：wapExec 为 Network 时新增，为 Stop 时停止 tradeNo
        /// </summary>
        public static DataResult AddSequenceDynamicOrder(int strategyNo, int substrategyNo, int tradeNo, int stParamID, string fundID, string msgID,
            WapExec wapExec, WapType wapType, int parentOrderID, string stockCode, string marketID, string stockType, string tradeType, string bsFlag,
            string creditType, int orderQtyType, decimal orderQty, decimal orderAmount, int subOrderMaxQty, int orderPriceType, int orderPriceLevel,
            decimal orderPrice, int floatPoint, decimal orderLimitPrice, int ordersFrequency, int subOrderValidPeriod, int orderNumLimitType,
            decimal fixValue, int marketDeep, decimal marketTradeRatio, decimal orderMaxPrice, decimal orderMinPrice, int orderLimitPriceType,
            int startTime, int startMode, int minTradeUnit, int executeTime)
        {
            // wapexec and waptype go out as ints: a new order sends Network (0), stopping sends
            // Stop (1). The fields beyond the quote variant are ordersfrequency,
            // ordernumlimittype, fixvalue, ordermaxprice, orderminprice, orderlimitpricetype and
            // executetime. Quantities, amounts and prices are sent as decimal, the rest as int or
            // string. A new field needs both a parameter and a name-value pair here.
            return TradeRequest.Send("410101", "strategyno", strategyNo, "substrategyno", substrategyNo, "tradeno", tradeNo, "stparamid", stParamID,
                "fundid", fundID, "msgid", msgID, "wapexec", (int)wapExec, "waptype", (int)wapType, "parentorderid", parentOrderID, "stkcode", stockCode,
                "marketid", marketID, "stktype", stockType, "tradetype", tradeType, "bsflag", bsFlag, "credittype", creditType,
                "orderqtytype", orderQtyType, "orderqty", orderQty, "orderamount", orderAmount, "subordermaxqty", subOrderMaxQty,
                "orderpricetype", orderPriceType, "orderpricelevel", orderPriceLevel, "orderprice", orderPrice, "floatpoint", floatPoint,
                "orderlimitprice", orderLimitPrice, "ordersfrequency", ordersFrequency, "subordervalidperiod", subOrderValidPeriod,
                "ordernumlimittype", orderNumLimitType, "fixvalue", fixValue, "marketdeep", marketDeep, "markettraderatio", marketTradeRatio,
                "ordermaxprice", orderMaxPrice, "orderminprice", orderMinPrice, "orderlimitpricetype", orderLimitPriceType,
                "starttime", startTime, "startmode", startMode, "mintradeunit", minTradeUnit, "executetime", executeTime).ToResult();
        }

        /// <summary>
        /// 盘口算法单：wapExec 为 Network 时新增，为 Active 且 wapType 为 Lift 时停止 tradeNo
        /// </summary>
        public static DataResult AddQuoteDynamicOrder(int strategyNo, int substrategyNo, int tradeNo, int stParamID, string fundID, string msgID,
            WapExec wapExec, WapType wapType, int parentOrderID, string stockCode, string marketID, string stockType, string tradeType, string bsFlag,
            string creditType, int orderQtyType, decimal orderQty, decimal orderAmount, int subOrderMaxQty, int orderPriceType, int orderPriceLevel,
            decimal orderPrice, int floatPoint, decimal orderLimitPrice, int subOrderValidPeriod, int marketDeep, decimal marketTradeRatio,
            int startTime, int startMode, int minTradeUnit)
        {
            // Stopping a quote order sends Active (2) with Lift (1) rather than Stop, against the
            // tradeNo being stopped. This request has no frequency, limit-type, fixed-value,
            // max/min price or execute-time fields.
            return TradeRequest.Send("410102", "strategyno", strategyNo, "substrategyno", substrategyNo, "tradeno", tradeNo, "stparamid", stParamID,
                "fundid", fundID, "msgid", msgID, "wapexec", (int)wapExec, "waptype", (int)wapType, "parentorderid", parentOrderID, "stkcode", stockCode,
                "marketid", marketID, "stktype", stockType, "tradetype", tradeType, "bsflag", bsFlag, "credittype", creditType,
                "orderqtytype", orderQtyType, "orderqty", orderQty, "orderamount", orderAmount, "subordermaxqty", subOrderMaxQty,
                "orderpricetype", orderPriceType, "orderpricelevel", orderPriceLevel, "orderprice", orderPrice, "floatpoint", floatPoint,
                "orderlimitprice", orderLimitPrice, "subordervalidperiod", subOrderValidPeriod, "marketdeep", marketDeep,
                "markettraderatio", marketTradeRatio, "starttime", startTime, "startmode", startMode, "mintradeunit", minTradeUnit).ToResult();
        }

        /// <summary>
        /// 删除算法单（运行中的不能删除）
        /// </summary>
        /// <param name="tradeNo">算法单编号</param>
        /// <param name="marketID">市场编号</param>
        /// <param name="stockCode">证券代码</param>
        /// <param name="fundID">资金账号（空为不限）</param>
        /// <param name="msgID">消息编号</param>
        public static DataResult DeleteStrategyPosition(int tradeNo, string marketID, string stockCode, string fundID, string msgID = "")
        {
            // Nothing here checks whether the order is running; msgID defaults to an empty string,
            // and fundID is sent as given, empty included.
            return TradeRequest.Send("410103", "tradeno", tradeNo, "marketid", marketID, "stkcode", stockCode, "fundid", fundID, "msgid", msgID).ToResult();
        }
        #endregion
    }
}
