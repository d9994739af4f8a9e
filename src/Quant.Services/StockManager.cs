/*
 * Queries the trading counter for available funds, sellable and short-sellable quantities and
 * credit balances, and writes operation logs to it. Each query reads only the first reply record
 * and falls back to 0 when the request fails or returns nothing, so a zero can mean either no
 * holding or a failed call.
 */
using Quant.Common;
using Quant.Common.Models;

namespace Quant.Services
{
    /// <summary>
    /// 证券账户查询与操作日志
    /// </summary>
    public static class StockManager
    {
        #region 资金与持仓
        /// <summary>
        /// 资金（失败时可用资金为 0）
        /// </summary>
        /// <param name="moneyType">币种（空为人民币）</param>
        /// <param name="creditFlag">信用标识</param>
        /// <param name="fundID">资金账号</param>
        public static StockFund GetStockFund(string moneyType, string creditFlag, string fundID)
        {
            TradeReply reply = TradeRequest.Send("410201", "fundid", fundID, "moneytype", moneyType, "creditflag", creditFlag);
            // Only Fundavl is filled; other StockFund members keep their defaults.
            return new StockFund { Fundavl = reply.IsSuccess && reply.Records.Count > 0 ? reply.Records[0].GetDecimal("fundavl") : 0m };
        }

        /// <summary>
        /// 可卖数量（无持仓或失败为 0）
        /// </summary>
        public static decimal GetAvailableQuantity(string marketID, string stockCode, string fundID)
        {
            return GetQuantity("410202", "availqty", "fundid", fundID, "marketid", marketID, "stkcode", stockCode);
        }

        /// <summary>
        /// 可融券卖出数量（按价格受可用保证金限制，失败为 0）
        /// </summary>
        public static decimal GetMarginQuantity(string marketID, string stockCode, decimal price, string fundID)
        {
            // Adds the price to the request fields; otherwise it matches GetAvailableQuantity.
            return GetQuantity("410204", "marginqty", "fundid", fundID, "marketid", marketID, "stkcode", stockCode, "price", price);
        }

        /// <summary>
        /// 信用账户资产余额（融资可用额度、可用保证金；失败时为 0）
        /// </summary>
        /// <param name="marketID">市场编号</param>
        /// <param name="fundID">资金账号</param>
        public static AssetBalance GetAssetBalance(string marketID, string fundID)
        {
            TradeReply reply = TradeRequest.Send("410203", "fundid", fundID, "marketid", marketID);
            var balance = new AssetBalance();
            // On failure both credit fields keep the values the new AssetBalance was created with.
            if (reply.IsSuccess && reply.Records.Count > 0)
            {
                balance.FinanceAvailableCredit = reply.Records[0].GetDecimal("financeavailablecredit");
                balance.AvailableCredit = reply.Records[0].GetDecimal("availablecredit");
            }
            return balance;
        }

        /// <summary>
        /// Shared by the two quantity queries: pairs is forwarded as the alternating field list,
        /// and key names the decimal field read from the first record.
        /// </summary>
        private static decimal GetQuantity(string funcID, string key, params object[] pairs)
        {
            TradeReply reply = TradeRequest.Send(funcID, pairs);
            return reply.IsSuccess && reply.Records.Count > 0 ? reply.Records[0].GetDecimal(key) : 0m;
        }
        #endregion

        #region 操作日志
        /// <summary>
        /// 记录操作日志到柜台
        /// </summary>
        /// <param name="log">日志</param>
        /// <param name="fundID">资金账号（可为空）</param>
        public static DataResult AddOperationLog(StockLog log, string fundID)
        {
            // Sends the log's strategy number, trade number and content; log must not be null,
            // while fundID may be empty.
            return TradeRequest.Send("410301", "strategyno", log.StrategyNo, "tradeno", log.TradeNo, "fundid", fundID, "content", log.Content).ToResult();
        }
        #endregion
    }
}
