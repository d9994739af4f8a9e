/*
 * View model for one algorithmic order. The submission parameters are plain auto-properties.
 * Fields that change during execution, along with BsFlag, OrderQuantity and ParentOrderID, are
 * stored in backing fields and set through NotifyObject.Set so that bound views refresh. IsEnd and
 * IsButtonEnabled are computed from Status: "1" means running and can be stopped, while "2", "3"
 * and "4" mean ended, matching the status text in StockHelper. Any other status, including "0" or
 * null, makes both false.
 */
using Quant.Common.ViewModels;

namespace Quant.Common.Models
{
    /// <summary>
    /// 算法单（盘口、时序）：柜台算法单查询的返回，字段同新增算法单的参数
    /// </summary>
    public class DynamicOrder : NotifyObject
    {
        /// <summary>
        /// Each backing field is written only through Set in its property, which is what lets bound
        /// views receive change notifications.
        /// </summary>
        private string _bsFlag;
        private decimal _orderQuantity;
        private decimal _hasOrderedQuantity;
        private decimal _finishProcess;
        private int _parentOrderID;
        private string _status;
        private string _statusText;
        private int _startTime;
        private int _endTime;
        private bool _isSelected;

        #region 下单参数
        /// <summary>策略编号</summary>
        public int StrategyNo { get; set; }
        /// <summary>子策略编号</summary>
        public int SubstrategyNo { get; set; }
        /// <summary>算法单编号</summary>
        public int TradeNo { get; set; }
        /// <summary>策略参数编号</summary>
        public int ParamID { get; set; }
        /// <summary>资金账号</summary>
        public string FundID { get; set; }
        /// <summary>母单编号</summary>
        public int ParentOrderID { get { return _parentOrderID; } set { Set(ref _parentOrderID, value); } }
        /// <summary>证券代码</summary>
        public string StockCode { get; set; }
        /// <summary>市场编号（柜台）</summary>
        public string Market { get; set; }
        /// <summary>证券类型</summary>
        public string StockType { get; set; }
        /// <summary>买卖方向（B、S）</summary>
        public string BsFlag { get { return _bsFlag; } set { Set(ref _bsFlag, value); } }
        /// <summary>目标数量</summary>
        public decimal OrderQuantity { get { return _orderQuantity; } set { Set(ref _orderQuantity, value); } }
        /// <summary>单笔上限</summary>
        public int SubOrderMaxQty { get; set; }
        /// <summary>委托价格</summary>
        public decimal OrderPrice { get; set; }
        /// <summary>委托限价</summary>
        public decimal OrderLimitPrice { get; set; }
        /// <summary>下单间隔（秒，时序）</summary>
        public int OrdersFrequency { get; set; }
        /// <summary>盘口比例</summary>
        public decimal MarketTradeRatio { get; set; }
        /// <summary>委托耗时（分钟，时序）</summary>
        public int ExecuteTime { get; set; }
        #endregion

        #region 执行状态
        /// <summary>状态（见 StockHelper.GetDynamicStatus）</summary>
        public string Status
        {
            get { return _status; }
            // IsEnd and IsButtonEnabled have no setters and no notifications of their own, so this
            // setter raises their changes; without it, views would keep showing stale ended and
            // stop-button states.
            set { Set(ref _status, value); RaisePropertyChanged("IsEnd"); RaisePropertyChanged("IsButtonEnabled"); }
        }
        /// <summary>状态文字</summary>
        public string StatusText { get { return _statusText; } set { Set(ref _statusText, value); } }
        /// <summary>已委托数量</summary>
        public decimal HasOrderedQuantity { get { return _hasOrderedQuantity; } set { Set(ref _hasOrderedQuantity, value); } }
        /// <summary>完成进度（%）</summary>
        public decimal FinishProcess { get { return _finishProcess; } set { Set(ref _finishProcess, value); } }
        /// <summary>开始时间（HHmmss）</summary>
        public int StartTime { get { return _startTime; } set { Set(ref _startTime, value); } }
        /// <summary>结束时间（HHmmss）</summary>
        public int EndTime { get { return _endTime; } set { Set(ref _endTime, value); } }
        /// <summary>是否选中</summary>
        public bool IsSelected { get { return _isSelected; } set { Set(ref _isSelected, value); } }
        /// <summary>是否已结束（已完成、已停止、异常终止）</summary>
        public bool IsEnd { get { return Status == "2" || Status == "3" || Status == "4"; } }
        /// <summary>是否可停止（已启动）</summary>
        public bool IsButtonEnabled { get { return Status == "1"; } }
        #endregion
    }
}
