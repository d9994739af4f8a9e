/*
 * View model for adding an order-book driven algorithmic order on one stock for one fund. Picking
 * a stock restarts a five-second DispatcherTimer that refreshes StockPrice and caches the full
 * quote in _marketRealData. Picking a stock or a trade type runs GetStockSum on a background task,
 * which sets the limit price and the maximum quantity for the chosen trade type. Save runs
 * IsValid, which reads the cached quote and AvailableQuantity left by those steps. DoOrder then
 * maps the form onto StockApi.AddQuoteDynamicOrder off the UI thread, logs the result and closes
 * the window on success.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Command;
using Quant.Common;
using Quant.Common.Commands;
using Quant.Common.Events;
using Quant.Common.Locale;
using Quant.Common.Models;
using Quant.Common.Utils;
using Quant.Core;
using Quant.Core.Config;
using Quant.Core.Infrastructure.Hostinfo;
using Quant.Framework;
using Quant.Framework.ViewModels;
using Quant.Modules.Common;
using Quant.Services;
using Quant.Strategies.DynamicTrade.Views;
using Telerik.Windows.Controls;
using DataConvert = Quant.Core.DataConvert;
using MarketRealData = Quant.Common.Models.MarketRealData;
using StockUtils = Quant.Common.Utils.StockUtils;
using TimerCallback = System.Threading.TimerCallback;

namespace Quant.Strategies.DynamicTrade.ViewModels
{
    /// <summary>
    /// Holds the form state bound by AddQuoteDynamicView. The view passes itself in so that the
    /// IsTiming setter can move focus to the view's timePicker.
    /// </summary>
    public class AddQuoteDynamicViewModel : BaseViewModel
    {
        public RelayCommand StockChangedCommand { get; set; }

        private decimal _availableQuantity;
        public decimal AvailableQuantity
        {
            get { return _availableQuantity; }
            set
            {
                _availableQuantity = value;
                RaisePropertyChanged("AvailableQuantity");
            }
        }

        private decimal _stockPrice;
        public decimal StockPrice
        {
            get { return _stockPrice; }
            set
            {
                _stockPrice = value;
                RaisePropertyChanged("StockPrice");
            }
        }

        private StockInfoItem _selectedStock;
        public StockInfoItem SelectedStock
        {
            get { return _selectedStock; }
            set
            {
                _selectedStock = value;
                RaisePropertyChanged("SelectedStock");
            }
        }

        private ComboBoxModel _tradeTypeSource;
        public ComboBoxModel TradeTypeSource
        {
            get { return _tradeTypeSource; }
            set
            {
                _tradeTypeSource = value;
                RaisePropertyChanged("TradeTypeSource");
            }
        }

        public RelayCommand TradeTypeChangedCommand { get; set; }

        private decimal _targetScale = 100;
        public decimal TargetScale
        {
            get { return _targetScale; }
            set
            {
               // Zero or negative input is dropped without a change notification, so the previous
               // value stays, for example 100 at start. Multiples of 100 are only checked in
               // IsValid.
               if (value <= 0) return;

                _targetScale = value;
                RaisePropertyChanged("TargetScale");
            } 
        }

        /// <summary>
        /// Any value is accepted here. The multiple-of-100 rule and the one-million ceiling are
        /// enforced only in IsValid.
        /// </summary>
        private decimal _singleUpperLimit = 100;
        public decimal SingleUpperLimit
        {
            get { return _singleUpperLimit; }
            set
            {
                _singleUpperLimit = value;
                RaisePropertyChanged("SingleUpperLimit");
            }
        }

        private ComboBoxModel _priceSource;
        public ComboBoxModel PriceSource
        {
            get { return _priceSource; }
            set
            {
                _priceSource = value;
                RaisePropertyChanged("PriceSource");
            }
        }

        private ComboBoxModel _priceFloatSource;
        public ComboBoxModel PriceFloatSource
        {
            get { return _priceFloatSource; }
            set
            {
                _priceFloatSource = value;
                RaisePropertyChanged("PriceFloatSource");
            }
        }

        private decimal _limitStockPrice;
        public decimal LimitStockPrice
        {
            get { return _limitStockPrice; }
            set
            {
                _limitStockPrice = value;
                RaisePropertyChanged("LimitStockPrice");
            }
        }

        private ComboBoxModel _percentSource;
        public ComboBoxModel PercentSource
        {
            get { return _percentSource; }
            set
            {
                _percentSource = value;
                RaisePropertyChanged("PercentSource");
            }
        }

        private ComboBoxModel _depthSource;
        public ComboBoxModel DepthSource
        {
            get { return _depthSource; }
            set
            {
                _depthSource = value;
                RaisePropertyChanged("DepthSource");
            }
        }

        private ComboBoxModel _withdrawOrderTimeSource;
        public ComboBoxModel WithdrawOrderTimeSource
        {
            get { return _withdrawOrderTimeSource; }
            set
            {
                _withdrawOrderTimeSource = value;
                RaisePropertyChanged("WithdrawOrderTimeSource");
            }
        }

        /// <summary>
        /// IsImmediately and IsTiming mirror each other. Each setter writes the other's backing
        /// field directly and raises both notifications, so bound radio buttons stay in step
        /// without calling each other's setter.
        /// </summary>
        private bool _isImmediately = true;
        /// <summary>
        /// 立即开始
        /// </summary>
        public bool IsImmediately
        {
            get { return _isImmediately; }
            set
            {
                _isImmediately = value;
                _isTiming = !_isImmediately;

                IsTimingEnabled = _isTiming;

                RaisePropertyChanged("IsImmediately");
                RaisePropertyChanged("IsTiming");
            }
        }

        private bool _isTiming;
        /// <summary>
        /// 定时
        /// </summary>
        public bool IsTiming
        {
            get { return _isTiming; }
            set
            {
                _isTiming = value;
                _isImmediately = !_isTiming;

                IsTimingEnabled = _isTiming;
                // Focus moves to the time picker only when timing is switched on. This goes
                // through _view, so it needs the view handed to the constructor.
                if (_isTiming) _view.timePicker.Focus();

                RaisePropertyChanged("IsTiming");
                RaisePropertyChanged("IsImmediately");
            }
        }

        /// <summary>
        /// Null until the user picks a time. When IsTiming is set, IsValid rejects null or any time
        /// not after StockHelper.Now, and only then does DoOrder read StartTime.Value.
        /// </summary>
        private DateTime? _startTime;
        public DateTime? StartTime
        {
            get { return _startTime; }
            set
            {
                _startTime = value;
                RaisePropertyChanged("StartTime");
            }
        }

        private bool _isTimingEnabled;
        public bool IsTimingEnabled
        {
            get { return _isTimingEnabled; }
            set
            {
                _isTimingEnabled = value;
                RaisePropertyChanged("IsTimingEnabled");
            }
        }

        private Visibility _loadingVisibility = Visibility.Collapsed;
        public Visibility LoadingVisibility
        {
            get { return _loadingVisibility; }
            set
            {
                _loadingVisibility = value;
                RaisePropertyChanged("LoadingVisibility");
            }
        }

        private Visibility _availableVisibility;
        public Visibility AvailableVisibility
        {
            get { return _availableVisibility; }
            set
            {
                _availableVisibility = value;
                RaisePropertyChanged("AvailableVisibility");
            }
        }

        private string _availableContent;
        public string AvailableContent
        {
            get { return _availableContent; }
            set
            {
                _availableContent = value;
                RaisePropertyChanged("AvailableContent");
            }
        }

        private bool _isSaveEnabled = true;
        public bool IsSaveEnabled
        {
            get { return _isSaveEnabled; }
            set
            {
                _isSaveEnabled = value;
                RaisePropertyChanged("IsSaveEnabled"); 
            }
        }

        public RelayCommand SaveCommand { get; set; }

        public RelayCommand CancelCommand { get; set; }

        AddQuoteDynamicView _view { get; set; }

        private int _strategyNo;
        private string _fundID;
        private bool _isCredit;
        /// <summary>
        /// Credit status is decided once per dialog and decides which trade types
        /// GetTradeTypeSource offers. Unloaded is hooked so that the polling timer stops when the
        /// view goes away.
        /// </summary>
        public AddQuoteDynamicViewModel(AddQuoteDynamicView view, int strategyNo, string fundID)
        {
            _view = view;
            _strategyNo = strategyNo;
            _fundID = fundID;
            _isCredit = AccountManager.IsCreditAccount(fundID);

            StockChangedCommand = new RelayCommand(StockCodeChanged);
            TradeTypeChangedCommand = new RelayCommand(TradeTypeChanged);

            SaveCommand = new RelayCommand(DoOrder);
            CancelCommand = new RelayCommand(DoCancel);

            // Starts with an empty quote so IsValid and DoOrder can read the limit prices before
            // any data arrives. With NHighLimit at 0, the price-band check is skipped.
            _marketRealData = new MarketRealData();

            BindData();
            view.Unloaded += (s, e) => StopTimer();

        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindData()
        {
            this.PriceSource = StockHelper.GetPriceSourceWithHighLowLimit();
            // This value becomes pricelevel in DoOrder. -1 falls into the negative branch, giving
            // orderpricetype 3 with orderpricelevel 1.
            this.PriceSource.SelectedValue = "-1"; //默认最新价

            this.PercentSource = StockHelper.GetPercentSource();
            this.DepthSource = StockHelper.GetPositionDepthSource();
            this.WithdrawOrderTimeSource = StockHelper.GetWithdrawOrderTimeSource();
            this.WithdrawOrderTimeSource.SelectedValue = "3"; //默认3秒
            this.PriceFloatSource = StockHelper.GetPriceDynamicFloatSource();

            // Built with no stock selected yet. StockCodeChanged rebuilds the list for each chosen
            // stock.
            this.TradeTypeSource = StockHelper.GetTradeTypeSource(SelectedStock, "", _isCredit);
            this.AvailableVisibility = Visibility.Collapsed;
        }

        void StockCodeChanged()
        {
            // Hides the previous stock's quantity. StopTimer also drops the previous stock's
            // cached quote, so limits from the old stock cannot leak into the new one.
            this.AvailableVisibility = Visibility.Collapsed;

            StopTimer();  //终止计时器

            if (SelectedStock != null)
            {
                TradeTypeSource = StockHelper.GetTradeTypeSource(SelectedStock, "", _isCredit);

                // A fresh timer is made on each change after StopTimer, so at most one timer polls
                // at a time.
                timer = new DispatcherTimer();
                timer.Interval = new TimeSpan(0, 0, 5);
                //定时获取股票信息
                timer.Tick += GetMarketData;
                timer.Start();

                // isChanged is true so that price and quantity appear at once instead of after the
                // first five-second tick. Clearing the stock zeroes the prices but leaves
                // AvailableQuantity as it was.
                GetStockSum(true);  //获取股票其他信息
            }
            else
            {
                LimitStockPrice = 0;
                StockPrice = 0;
            }
        }

        void TradeTypeChanged()
        {
            AvailableVisibility = Visibility.Collapsed;
            // Reuses the cached quote and the current StockPrice (isChanged is false). Only the
            // limit price and the quantity are recomputed for the new trade type.
            GetStockSum();  //获取股票其他信息
        }

        DispatcherTimer timer;
        /// <summary>
        /// Resets the cached quote as well as stopping the timer. After an unload or a stock
        /// change, IsValid sees NHighLimit 0 until new data arrives.
        /// </summary>
        private void StopTimer()
        {
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }

            _marketRealData = new MarketRealData();
        }

        private MarketRealData _marketRealData; //行情数据
        /// <summary>
        /// Tick handler that runs on the UI thread. A null quote clears the cache and sets
        /// StockPrice to 0, which makes the next buy quantity computed by GetStockSum 0.
        /// </summary>
        private void GetMarketData(object sender, EventArgs e)
        {
            if (this.SelectedStock == null) return;

            string market = this.SelectedStock.Market;
            string stkcode = this.SelectedStock.StockCode;

            var data = MarketManager.GetMarketData(stkcode, market);
            if (data != null)
            {
                // Before the first trade of the day NDealPrice is 0, so the previous close is
                // used. For example, NDealPrice 0 and NPreClose 10.5 give StockPrice 10.5.
                this.StockPrice = data.NDealPrice > 0 ? data.NDealPrice : data.NPreClose;
                _marketRealData = data;
            }
            else
            {
                _marketRealData = new MarketRealData();
                this.StockPrice = 0;
            }
        }

        CancellationTokenSource _cts;
        /// <summary>
        /// Stock code, market ID and credit flag are read on the calling thread; the quote and fund
        /// lookups run inside TaskHelper.Run. Buy codes take the high limit and sell codes the low
        /// limit as LimitStockPrice. With no stock selected, nothing happens.
        /// </summary>
        private void GetStockSum(bool isChanged = false)
        {
            if (this.SelectedStock != null)
            {
                string market = this.SelectedStock.Market;
                string stkcode = this.SelectedStock.StockCode;
                //判断行情源
                string marketID = MarketManager.GetIDByMarket(market);

                string fundid = _fundID;
                string creditFlag = AccountManager.GetCreditFlag(fundid);

                TaskHelper.Run(() =>
                {
                    //获取最新价信息
                    if (isChanged)
                    {
                        var data = MarketManager.GetMarketData(stkcode, market);
                        if (data != null)
                        {
                            this.StockPrice = data.NDealPrice > 0 ? data.NDealPrice : data.NPreClose;
                            _marketRealData = data;
                        }
                    }
                    

                    // With no trade type selected, the limit and the quantity are zeroed and the
                    // label stays hidden.
                    if (TradeTypeSource == null || TradeTypeSource.SelectedItem == null)
                    {
                        LimitStockPrice = 0;
                        AvailableQuantity = 0;
                        return;
                    }

                    string tradeType = TradeTypeSource.SelectedItem.Value;
                    switch (tradeType)
                    {
                        case "B0": //买入
                            LimitStockPrice = _marketRealData.NHighLimit;
                            var stockFund = StockManager.GetStockFund("", creditFlag, fundid);
                            // Rounds down to whole 100-share lots, and a zero price gives 0 so
                            // there is no division by zero. For example, Fundavl 12345 at price 10
                            // gives 12.345 lots, floored to 12, so 1200 shares.
                            AvailableQuantity = StockPrice > 0 ? Math.Floor(stockFund.Fundavl / StockPrice / 100) * 100 : 0;
                            AvailableContent = "最大可买入";
                            AvailableVisibility = Visibility.Visible;
                            break;
                        case "S0": //卖出
                            LimitStockPrice = _marketRealData.NLowLimit;
                            AvailableQuantity = StockManager.GetAvailableQuantity(marketID, stkcode, fundid);
                            AvailableContent = "最大可卖出";
                            AvailableVisibility = Visibility.Visible;
                            break;
                        case "B1": //融资买入
                            LimitStockPrice = _marketRealData.NHighLimit;
                            var assetBalance = StockManager.GetAssetBalance("0", fundid); //强制取相应市场的余额
                            // The smaller of the two credit figures caps the amount, then the same
                            // lot rounding as B0 applies. For example, 50000 and 80000 at price 25
                            // give 2000 shares.
                            var creditAmt = (assetBalance.FinanceAvailableCredit < assetBalance.AvailableCredit)
                                ? assetBalance.FinanceAvailableCredit
                                : assetBalance.AvailableCredit;
                            AvailableQuantity = StockPrice > 0 ? Math.Floor(creditAmt / StockPrice / 100) * 100 : 0;
                            AvailableContent = "最大可融资买入";
                            AvailableVisibility = Visibility.Visible;
                            break;
                        case "S2": //融券卖出
                            LimitStockPrice = _marketRealData.NLowLimit;
                            // Unlike S0, the short-sell quantity lookup also receives the current
                            // StockPrice.
                            AvailableQuantity = StockManager.GetMarginQuantity(marketID, stkcode, StockPrice, fundid);
                            AvailableContent = "最大可融券卖出";
                            AvailableVisibility = Visibility.Visible;
                            break;
                        // Any other code zeroes the limit and the quantity and leaves the label
                        // hidden.
                        default:
                            LimitStockPrice = 0;
                            AvailableQuantity = 0;
                            break;
                    }

                }, ref _cts);
            }
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure shows one message and stops. The sell
        /// cap and the price band depend on values that GetStockSum and the timer filled in
        /// earlier.
        /// </summary>
        bool IsValid()
        {
            if (!StockHelper.AllowAlgorithmicOrder())
            {
                WindowManager.ShowMessage("非交易时间不允许下单", "", true);
                return false;
            }

            if (SelectedStock == null)
            {
                ShowError("SelectedStock", LocaleHelper.GetString("LInvalidStockCode"));
                return false;
            }

            // For example, 250 % 100 is 50, so 250 is rejected while 300 passes.
            if (!(TargetScale % 100 == 0))
            {
                ShowError("TargetScale", "目标数量必须为100的整数倍");
                return false;
            }

            // Applies to every code starting with S (S0 and S2) and compares against the quantity
            // from GetStockSum. Buy quantities get no upper check here.
            if (TradeTypeSource.SelectedValue.Substring(0,1) == "S" && TargetScale > AvailableQuantity)
            {
                ShowError("TargetScale", "目标数量不能超过可用股数");
                return false;
            }

            if (SingleUpperLimit % 100 != 0)
            {
                ShowError("SingleUpperLimit", "单笔上限必须为100的整数倍");
                return false;
            }

            if (SingleUpperLimit > 1000000)
            {
                ShowError("SingleUpperLimit", "单笔上限最大为一百万");
                return false;
            }

            // NHighLimit 0 means no quote is cached, so the band check is skipped and only the
            // zero check below applies.
            if (_marketRealData.NHighLimit != 0)
            {
                if (LimitStockPrice > _marketRealData.NHighLimit || LimitStockPrice < _marketRealData.NLowLimit)
                {
                    ShowError("LimitStockPrice", "委托限价必须在涨停价\n和跌停价之间");
                    return false;
                }
            }

            if (LimitStockPrice == 0)
            {
                ShowError("LimitStockPrice", "委托限价不能为零");
                return false;
            }

            if (IsTiming && (StartTime == null || StartTime <= StockHelper.Now))
            {
                ShowError("StartTime", LocaleHelper.GetString("LInvalidCurrentTime"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// 下单
        /// </summary>
        void DoOrder()
        {
            if (!IsValid()) return;

            bool confirmed = true;
            // Without market data the user must confirm. Declining returns before Save is disabled
            // or any request is made.
            if (!MarketManager.HasMarketData(this._marketRealData))
            {
                confirmed = WindowManager.Confirm(string.Format("{0}{1},是否继续下单?", SelectedStock.StockName, LocaleHelper.GetString("LNoMarketData")), "警告");
            }

            if (!confirmed) return;
            // Save stays disabled until the background request finishes, which blocks duplicate
            // submissions from repeated clicks.
            IsSaveEnabled = false;

            int substrategyno = 1;
            // The trade number is fetched before sending so that it can appear in both the success
            // and the failure log text.
            int tradeNo = StockApi.GetTradeNo(_fundID);
            int stparamid = -1;
            string msgid = "0";
            string stockCode = this.SelectedStock.StockCode;
            string stockName = this.SelectedStock.StockName;
            string marketID = MarketManager.GetIDByMarket(SelectedStock.Market);
            string stktype = "0"; //证券类型

            string tradetype = AccountManager.GetCreditFlag(_fundID);
            // The trade-type code splits into a buy/sell flag and a credit type. For example, "B1"
            // gives bsflag "B" and credittype "1".
            string bsflag = TradeTypeSource.SelectedValue.Substring(0, 1);
            string credittype = TradeTypeSource.SelectedValue.Substring(1, 1);
            int orderqtytype = 0;
            int orderqty = DataConvert.ToInt32(TargetScale);
            decimal orderamount = 0;
            int subordermaxqty = DataConvert.ToInt32(SingleUpperLimit);

            int orderpricetype = 0;
            int orderpricelevel = 0;
            decimal orderprice = 0;

            // Positive levels other than 12 map to type 2, and 13 maps to type 6 priced at the low
            // limit. 0 maps to type 1. Negative values and 12 map to type 3 with the absolute
            // level, and 12 maps to type 5 priced at the high limit. For example, "13" gives type
            // 6, level 13, price NLowLimit.
            int pricelevel = DataConvert.ToInt32(PriceSource.SelectedValue);
            if (pricelevel > 0 && pricelevel != 12)
            {
                orderpricetype = 2;
                if (pricelevel == 13) //跌停价
                {
                    orderpricetype = 6;
                    orderprice = _marketRealData.NLowLimit;
                }
                orderpricelevel = pricelevel;
            }
            else if (pricelevel == 0)
            {
                orderpricetype = 1;
                orderpricelevel = 0;
            }
            else
            {
                orderpricetype = 3;
                if (pricelevel == 12)  //涨停价
                {
                    orderpricetype = 5;
                    orderprice = _marketRealData.NHighLimit;
                }
                orderpricelevel = Math.Abs(pricelevel);
            }

            int floatpoint = DataConvert.ToInt32(PriceFloatSource.SelectedValue); //浮动跳
            decimal orderlimitprice = LimitStockPrice;

            int subordervalidperiod = DataConvert.ToInt32(this.WithdrawOrderTimeSource.SelectedValue); //单位秒
            int marketdeep = DataConvert.ToInt32(DepthSource.SelectedValue);
            decimal markettraderatio = DataConvert.ToDecimal(PercentSource.SelectedValue);
            int startmode = IsImmediately ? 0 : 1;
            // StartTime.Value is read only for timed starts, which IsValid has already checked for
            // null. Immediate starts send 0 with startmode 0.
            int starttime = IsImmediately ? 0 : DateTimeUtils.GetTime(StartTime.Value);

            // On success, it publishes QuoteDynamicRefreshEvent and closes the window. On failure,
            // it shows the error and keeps the dialog open. Either way it re-enables Save and
            // writes an operation log keyed by strategy and trade number.
            TaskHelper.Run(() =>
            {
                var result = StockApi.AddQuoteDynamicOrder(
                    _strategyNo,
                    substrategyno,
                    tradeNo,
                    stparamid,
                    _fundID,
                    msgid,
                    WapExec.Network,
                    WapType.QuoteDynamic, //盘口
                    0, //电话单流水（*）
                    stockCode,
                    marketID,
                    stktype,
                    tradetype,
                    bsflag,
                    credittype,
                    orderqtytype,
                    orderqty,
                    orderamount,
                    subordermaxqty,
                    orderpricetype,
                    orderpricelevel,
                    orderprice,
                    floatpoint,
                    orderlimitprice,
                    subordervalidperiod,
                    marketdeep,
                    markettraderatio,
                    starttime,
                    startmode,
                    100
                    );

                string text = string.Empty;
                if (result.IsSuccess)
                {
                    text = string.Format("新增算法单({0}){1}成功", tradeNo, stockName);
                    ServiceProvider.GetEvent<QuoteDynamicRefreshEvent>().Publish("");
                    DoCancel();
                }
                else
                {
                    text = string.Format("新增算法单({0}){1}失败：{2}", tradeNo, stockName, result.Error);
                    WindowManager.ShowMessage("新增盘口失败：" + result.Error, "", true);
                }
                IsSaveEnabled = true;
                //添加日志
                var log = new StockLog
                {
                    StrategyNo = _strategyNo,
                    TradeNo = tradeNo,
                    Content = text
                };
                StockManager.AddOperationLog(log, _fundID);
            });
        }

        /// <summary>
        /// Closes the hosting window by its "AddQuoteDynamic" key. It is also called after a
        /// successful save.
        /// </summary>
        void DoCancel()
        {
            WindowManager.CloseWindow("AddQuoteDynamic");
        }
    }
}
