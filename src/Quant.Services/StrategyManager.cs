/*
 * Queries algorithmic orders from the trading counter and relays pushed order status as events.
 * The paged list queries and the single-order queries all go through TradeRequest.Send with a
 * function code, and ToOrder turns each returned record into a DynamicOrder. The list queries tell
 * the two algorithm kinds apart by function code. The single lookups share one code and pick the
 * record by its kind field, "S" or "Q". OnReport parses pushed report text with the same record
 * parser and publishes it on the event that matches its kind.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quant.Common;
using Quant.Common.Events;
using Quant.Common.Models;
using Quant.Common.ViewModels;
using Quant.Core;
using Quant.Framework;

namespace Quant.Services
{
    /// <summary>
    /// 策略管理：算法单查询与状态推送
    /// </summary>
    public static class StrategyManager
    {
        #region 查询
        /// <summary>
        /// 分页查询时序算法单，并填写分页总条数；失败为 null
        /// </summary>
        /// <param name="strategyNo">策略编号</param>
        /// <param name="substrategyNo">子策略编号（-1 全部）</param>
        /// <param name="pager">分页（null 为全部）</param>
        /// <param name="fundID">资金账号（空为全部）</param>
        /// <param name="date">委托日期 yyyyMMdd（0 为全部）</param>
        public static ObservableCollection<DynamicOrder> GetSequenceOrder(int strategyNo, int substrategyNo, PageInfo pager, string fundID, int date)
        {
            return GetOrders("410111", strategyNo, substrategyNo, pager, fundID, date);
        }

        /// <summary>
        /// 分页查询盘口算法单，并填写分页总条数；失败为 null
        /// </summary>
        /// <param name="strategyNo">策略编号</param>
        /// <param name="substrategyNo">子策略编号（-1 全部）</param>
        /// <param name="pager">分页（null 为全部）</param>
        /// <param name="fundID">资金账号（空为全部）</param>
        /// <param name="date">委托日期 yyyyMMdd（0 为全部）</param>
        public static ObservableCollection<DynamicOrder> GetQuoteOrder(int strategyNo, int substrategyNo, PageInfo pager, string fundID, int date)
        {
            return GetOrders("410112", strategyNo, substrategyNo, pager, fundID, date);
        }

        /// <summary>
        /// 查询单个时序算法单，没有为 null
        /// </summary>
        public static DynamicOrder GetSequenceSingleOrder(int tradeNo)
        {
            return GetSingleOrder(tradeNo, "S");
        }

        /// <summary>
        /// 查询单个盘口算法单，没有为 null
        /// </summary>
        public static DynamicOrder GetQuoteSingleOrder(int tradeNo)
        {
            return GetSingleOrder(tradeNo, "Q");
        }

        private static ObservableCollection<DynamicOrder> GetOrders(string funcID, int strategyNo, int substrategyNo, PageInfo pager, string fundID, int date)
        {
            // A null pager is sent as page index 0 and page size 0; the other filters are sent as
            // given, so -1, an empty fund ID and date 0 reach the counter unchanged.
            TradeReply reply = TradeRequest.Send(funcID, "strategyno", strategyNo, "substrategyno", substrategyNo, "fundid", fundID, "date", date,
                "pageindex", pager == null ? 0 : pager.PageIndex, "pagesize", pager == null ? 0 : pager.PageSize);
            // A failed reply gives null rather than an empty collection, so callers must tell
            // failure apart from having no orders; Send has already logged the failure.
            if (!reply.IsSuccess) return null;
            // The total is written into the caller's pager only on success. For example, a reply
            // head with total=57 sets TotalCount to 57 whatever the PageSize is.
            if (pager != null) pager.TotalCount = reply.Total;
            return new ObservableCollection<DynamicOrder>(reply.Records.Select(ToOrder));
        }

        /// <summary>
        /// One function code serves both algorithm kinds, and the kind argument selects among the
        /// records it returns.
        /// </summary>
        private static DynamicOrder GetSingleOrder(int tradeNo, string kind)
        {
            TradeReply reply = TradeRequest.Send("410113", "tradeno", tradeNo);
            // Only the first record whose kind matches is used; a failed reply, an empty reply and
            // a reply with no record of this kind all give null.
            Dictionary<string, string> record = reply.IsSuccess ? reply.Records.FirstOrDefault(r => r.Get("kind") == kind) : null;
            return record == null ? null : ToOrder(record);
        }

        /// <summary>
        /// 柜台记录转算法单
        /// </summary>
        private static DynamicOrder ToOrder(Dictionary<string, string> r)
        {
            // Through the Get helpers, missing or non-numeric numeric fields become 0 and missing
            // text fields become empty strings, so a partial record still yields an order.
            // StatusText is derived from the raw status by StockHelper.
            return new DynamicOrder
            {
                StrategyNo = r.GetInt("strategyno"),
                SubstrategyNo = r.GetInt("substrategyno"),
                TradeNo = r.GetInt("tradeno"),
                ParamID = r.GetInt("stparamid"),
                FundID = r.Get("fundid"),
                ParentOrderID = r.GetInt("parentorderid"),
                StockCode = r.Get("stkcode"),
                Market = r.Get("marketid"),
                StockType = r.Get("stktype"),
                BsFlag = r.Get("bsflag"),
                OrderQuantity = r.GetDecimal("orderqty"),
                SubOrderMaxQty = r.GetInt("subordermaxqty"),
                OrderPrice = r.GetDecimal("orderprice"),
                OrderLimitPrice = r.GetDecimal("orderlimitprice"),
                OrdersFrequency = r.GetInt("ordersfrequency"),
                MarketTradeRatio = r.GetDecimal("markettraderatio"),
                ExecuteTime = r.GetInt("executetime"),
                Status = r.Get("status"),
                StatusText = StockHelper.GetDynamicStatus(r.Get("status")),
                HasOrderedQuantity = r.GetDecimal("hasorderedqty"),
                FinishProcess = r.GetDecimal("finishprocess"),
                StartTime = r.GetInt("begintime"),
                EndTime = r.GetInt("endtime")
            };
        }
        #endregion

        #region 推送
        /// <summary>
        /// 柜台算法单状态推送：转为报告单，按算法类型（S 时序、Q 盘口）发布报告事件
        /// </summary>
        internal static void OnReport(IntPtr handle, string report)
        {
            // Any exception raised while parsing or publishing is logged together with the raw
            // report text and is not rethrown.
            try
            {
                // A null report is parsed as an empty string, which gives an empty record whose
                // fields all read as 0 or empty.
                Dictionary<string, string> r = TradeRequest.ParseRecord(report ?? string.Empty);
                var item = new DynamicReport
                {
                    ReportType = r.GetInt("reporttype"),
                    TradeNo = r.GetInt("tradeno"),
                    StrategyNo = r.GetInt("strategyno"),
                    Status = r.Get("status"),
                    StartTime = r.GetInt("begintime"),
                    EndTime = r.GetInt("endtime")
                };
                // A report with any kind other than S or Q, including one with no kind, is dropped
                // without being published or logged.
                string kind = r.Get("kind");
                if (kind == "S") ServiceProvider.GetEvent<SequenceDynamicReportEvent>().Publish(item);
                else if (kind == "Q") ServiceProvider.GetEvent<QuoteDynamicReportEvent>().Publish(item);
            }
            catch (Exception ex)
            {
                LogHelper.Error("处理算法单推送出错：" + report, ex);
            }
        }
        #endregion
    }
}
