/*
 * Backs a dialog that sets up and submits a time-sliced ("sequence dynamic") algorithmic order for
 * one stock. Choosing a stock restarts a five-second quote timer and runs a background lookup of
 * the maximum tradable quantity, which depends on the selected trade type code. Saving runs
 * IsValid, warns if no quote has been loaded, and derives per-slice quantities in Calculation. It
 * then maps the price, interval and advanced-setting selections onto order fields, submits them on
 * a background task, logs the outcome and closes the window on success. The cached quote in
 * _marketRealData is shared by the timer, the quantity lookup and order submission.
 */
using GalaSoft.MvvmLight.Command;
using Microsoft.Practices.Prism.Events;
using Quant.Common;
using Quant.Common.Events;
using Quant.Common.Models;
using Quant.Common.Utils;
using Quant.Core;
using Quant.Framework;
using Quant.Framework.Utils;
using Quant.Framework.ViewModels;
using Quant.Modules.Common;
using Quant.Services;
using Quant.Strategies.DynamicTrade.Views;
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Quant.Strategies.DynamicTrade.ViewModels
{
    /// <summary>
    /// 时序动态
    /// </summary>
    public class AddSequenceDynamicViewModel : BaseViewModel
    {
        /// <summary>
        /// 所依赖的View
        /// </summary>
        AddSequenceDynamicView _view { get; set; }

        /// <summary>
        /// 高级设置
        /// </summary>
        public RelayCommand AdvancedSettingCommand { get; set; }

        /// <summary>
        /// 保存并下单
        /// </summary>
        public RelayCommand SaveCommand { get; set; }

        /// <summary>
        /// 取消
        /// </summary>
        public RelayCommand CancelCommand { get; set; }

        /// <summary>
        /// 输入框失去焦点
        /// </summary>
        public RelayCommand LostFocusCommand { get; set; }

        /// <summary>
        /// 交易类别改变
        /// </summary>
        public RelayCommand TradeTypeChangedCommand { get; set; }

        /// <summary>
        /// 订单间隔改变
        /// </summary>
        public RelayCommand OrderIntervalChangedCommand { get; set; }

        /// <summary>
        /// 已选择的股票
        /// </summary>
        private StockInfoItem _selectedStock;
        /// <summary>
        /// The setter always re-runs StockCodeChanged, even when the same stock is assigned again,
        /// so the timer and the quantity lookup restart on every assignment.
        /// </summary>
        public StockInfoItem SelectedStock
        {
            get { return _selectedStock; }
            set
            {
                _selectedStock = value;
                RaisePropertyChanged("SelectedStock");

                StockCodeChanged();
            }
        }

        /// <summary>
        /// 可用股数前置标识
        /// </summary>
        private Visibility _availableVisibility;
        public Visibility AvailableVisibility
        {
            get { return _availableVisibility; }
            set { _availableVisibility = value; RaisePropertyChanged("AvailableVisibility"); }
        }

        /// <summary>
        /// 可用股数前置内容
        /// </summary>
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

        /// <summary>
        /// 最大可用股数/额度
        /// </summary>
        private decimal _maximumQuantity;
        public decimal MaximumQuantity
        {
            get { return _maximumQuantity; }
            set
            {
                _maximumQuantity = value;
                RaisePropertyChanged("MaximumQuantity");
            }
        }

        /// <summary>
        /// 目标数量
        /// </summary>
        private decimal _orderQuantity = 100m;
        /// <summary>
        /// Non-positive values are silently dropped and raise no change notification, so the
        /// property keeps its last positive value (100 at start).
        /// </summary>
        public decimal OrderQuantity
        {
            get { return _orderQuantity; }
            set
            {
                if (value > 0m)
                {
                    _orderQuantity = value;
                    RaisePropertyChanged("OrderQuantity");
                }
            }
        }

        /// <summary>
        /// 交易类别源
        /// </summary>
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

        /// <summary>
        /// 价格源
        /// </summary>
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

        /// <summary>
        /// 价格浮动源
        /// </summary>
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

        /// <summary>
        /// 订单间隔源
        /// </summary>
        private ObservableCollection<string> _orderIntervalSource;
        public ObservableCollection<string> OrderIntervalSource
        {
            get { return _orderIntervalSource; }
            set
            {
                _orderIntervalSource = value;
                RaisePropertyChanged("OrderIntervalSource");
            }
        }

        /// <summary>
        /// 订单间隔
        /// </summary>
        private int _orderIntervalSelectedIndex;
        public int OrderIntervalSelectedIndex
        {
            get { return _orderIntervalSelectedIndex; }
            set
            {
                _orderIntervalSelectedIndex = value;
                RaisePropertyChanged("OrderIntervalSelectedIndex");
            }
        }

        /// <summary>
        /// 自动撤单
        /// </summary>
        private int _automaticCancellation;
        public int AutomaticCancellation
        {
            get { return _automaticCancellation; }
            set
            {
                _automaticCancellation = value;
                RaisePropertyChanged("AutomaticCancellation");
            }
        }

        /// <summary>
        /// 当前价格
        /// </summary>
        private decimal _currentPrice { get; set; }
        public decimal CurrentPrice
        {
            get { return _currentPrice; }
            set
            {
                _currentPrice = value;
                RaisePropertyChanged("CurrentPrice");
            }
        }

        /// <summary>
        /// 单笔上限
        /// </summary>
        private int _upperLimit = 100;
        public int UpperLimit
        {
            get { return _upperLimit; }
            set
            {
                _upperLimit = value;
                RaisePropertyChanged("UpperLimit");
            }
        }

        /// <summary>
        /// 立即
        /// </summary>
        private bool _isImmediately = true;
        /// <summary>
        /// IsImmediately and IsTiming are two views of one flag. Each setter writes both backing
        /// fields, keeps IsTimingEnabled equal to the timing state, and notifies both names, so a
        /// radio-button pair bound to them stays consistent.
        /// </summary>
        public bool IsImmediately
        {
            get { return _isImmediately; }
            set
            {
                _isImmediately = value; _isTiming = !_isImmediately; IsTimingEnabled = _isTiming;
                RaisePropertyChanged("IsImmediately"); RaisePropertyChanged("IsTiming");
            }
        }

        /// <summary>
        /// 定时
        /// </summary>
        private bool _isTiming;
        public bool IsTiming
        {
            get { return _isTiming; }
            set
            {
                _isTiming = value; _isImmediately = !_isTiming; IsTimingEnabled = _isTiming;
                // Focusing the time picker relies on _view, which the constructor assigns before
                // any binding can set this property.
                if (_isTiming) _view.timePicker.Focus();
                RaisePropertyChanged("IsTiming"); RaisePropertyChanged("IsImmediately");
            }
        }

        /// <summary>
        /// 起始时间
        /// </summary>
        private DateTime? _startTime;
        public DateTime? StartTime
        {
            get { return _startTime; }
            set { _startTime = value; RaisePropertyChanged("StartTime"); }
        }

        /// <summary>
        /// 启用定时时间
        /// </summary>
        private bool _isTimingEnabled;
        public bool IsTimingEnabled
        {
            get { return _isTimingEnabled; }
            set { _isTimingEnabled = value; RaisePropertyChanged("IsTimingEnabled"); }
        }

        /// <summary>
        /// 委托耗时
        /// </summary>
        private int _elapsedTime = 60;
        public int ElapsedTime
        {
            get
            {
                return _elapsedTime;
            }
            set
            {
                _elapsedTime = value;
                RaisePropertyChanged("ElapsedTime");
            }
        }

        /// <summary>
        /// 策略编号
        /// </summary>
        private int _strategyNo;
        private string _fundID;
        private bool _isCredit;
        private MarketRealData _marketRealData;

        /// <summary>
        /// 行情刷新定时器
        /// </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// 保存并下单按钮是否启用
        /// </summary>
        private bool _isSaveEnabled = true;
        /// <summary>
        /// Cleared while an order is being submitted and set again after the server replies, so a
        /// second click cannot send a duplicate while the first is in flight.
        /// </summary>
        public bool IsSaveEnabled
        {
            get { return _isSaveEnabled; }
            set { _isSaveEnabled = value; RaisePropertyChanged("IsSaveEnabled"); }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public AddSequenceDynamicViewModel(AddSequenceDynamicView view, int strategyNo, string fundID)
        {
            _view = view;
            _strategyNo = strategyNo;
            _fundID = fundID;
            // This must be computed before BindData, which passes _isCredit when it builds the
            // trade type list.
            _isCredit = AccountManager.IsCreditAccount(fundID);
            SaveCommand = new RelayCommand(DoOrder);
            AdvancedSettingCommand = new RelayCommand(DynamicSetting);
            CancelCommand = new RelayCommand(DoCancel);
            TradeTypeChangedCommand = new RelayCommand(TradeTypeChanged);
            OrderIntervalChangedCommand = new RelayCommand(SetAutomaticCancellation);
            // No stock is selected yet, so the trade type list built here has no stock.
            // StockCodeChanged rebuilds it once a stock is chosen.
            BindData();
            // Stops the quote timer when the view leaves the visual tree, so ticks do not keep
            // polling for a closed dialog.
            view.Unloaded += (s, e) => StopTimer();
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindData()
        {
            TradeTypeSource = StockHelper.GetTradeTypeSource(SelectedStock, string.Empty, _isCredit);
            // The interval choices line up by index with SetAutomaticCancellation. Index 0 ("10")
            // gives 5, index 1 ("20") gives 15, and any other index gives 20.
            OrderIntervalSource = new ObservableCollection<string>(new string[] { "10", "20", "30" });
            AutomaticCancellation = 5;
            PriceSource = StockHelper.GetPriceSourceWithHighLowLimit();
            // The initial price choice "-1" falls into the final else branch of DoOrder. That
            // gives orderpricetype 3 and price level 1.
            PriceSource.SelectedValue = "-1";
            PriceFloatSource = StockHelper.GetPriceDynamicFloatSource();
            AvailableVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 设置自动撤单时间
        /// </summary>
        private void SetAutomaticCancellation()
        {
            // Any index other than 0 or 1, including -1 when nothing is selected, gives 20.
            if (OrderIntervalSelectedIndex == 0)
                AutomaticCancellation = 5;
            else if (OrderIntervalSelectedIndex == 1)
                AutomaticCancellation = 15;
            else
                AutomaticCancellation = 20;
        }

        /// <summary>
        /// 交易类别改变
        /// </summary>
        private void TradeTypeChanged()
        {
            // Hides the available-quantity label first. The default branch of GetStockSum does not
            // change visibility, so an unsupported trade type leaves the label hidden.
            AvailableVisibility = Visibility.Collapsed;
            GetStockSum();
        }

        /// <summary>
        /// 获取证券余额（标的证券最大可买）
        /// </summary>
        private void GetStockSum(bool isChanged = false)
        {
            if (SelectedStock != null)
            {
                string creditFlag = AccountManager.GetCreditFlag(_fundID);
                // The lookup runs on a background task and passes the shared _cts field by
                // reference. The properties it sets are bound values that the view receives
                // through change notification.
                TaskHelper.Run(() =>
                {
                    // Only a stock change passes true, so the price is refreshed before the
                    // quantity limits are computed. A trade type change reuses the current
                    // CurrentPrice.
                    if (isChanged)
                    {
                        var data = MarketManager.GetMarketData(SelectedStock.StockCode, SelectedStock.Market, 3);
                        if (data != null)
                        {
                            // Falls back to the previous close when there is no positive last deal
                            // price, for example before the first trade of the day.
                            CurrentPrice = data.NDealPrice > 0m ? data.NDealPrice : data.NPreClose;
                            _marketRealData = data;
                        }
                    }
                    // The trade type value is a two-character code. Its first letter is the
                    // buy/sell side and its second is the credit type, as DoOrder later splits it.
                    if (TradeTypeSource != null && TradeTypeSource.SelectedItem != null)
                    {
                        var type = TradeTypeSource.SelectedItem.Value;
                        switch (type)
                        {
                            case "B0":
                                var stockfund = StockManager.GetStockFund(string.Empty, creditFlag, _fundID);
                                // Rounds down to whole lots of 100 shares. Example: funds 10000 at
                                // price 12.34 gives 10000/12.34 = 810.37, then 8.1037 lots,
                                // floored to 8, giving 800. With no positive price the result is
                                // 0, which avoids a division by zero.
                                MaximumQuantity = CurrentPrice > 0m ? Math.Floor(stockfund.Fundavl / CurrentPrice / 100) * 100 : 0m;
                                AvailableContent = "最大可买入";
                                AvailableVisibility = Visibility.Visible;
                                break;
                            case "S0":
                                // For a plain sell, the limit comes straight from the available
                                // position rather than from the price.
                                MaximumQuantity = StockManager.GetAvailableQuantity(SelectedStock.MarketID, SelectedStock.StockCode, _fundID);
                                AvailableContent = "最大可卖出";
                                AvailableVisibility = Visibility.Visible;
                                break;
                            case "B1":
                                var assetbalance = StockManager.GetAssetBalance("0", _fundID);
                                // Margin buying is capped by the smaller of the two credit
                                // figures. For example, 50000 and 30000 give 30000, which is then
                                // rounded down to lots of 100 as in the cash-buy case.
                                decimal creditAmt = assetbalance.FinanceAvailableCredit < assetbalance.AvailableCredit ? assetbalance.FinanceAvailableCredit : assetbalance.AvailableCredit;
                                MaximumQuantity = CurrentPrice > 0m ? Math.Floor(creditAmt / CurrentPrice / 100) * 100 : 0;
                                AvailableContent = "最大可融资买入";
                                AvailableVisibility = Visibility.Visible;
                                break;
                            case "S2":
                                // The short-sale limit is computed by the service from the current
                                // price, so it is only as fresh as CurrentPrice.
                                MaximumQuantity = StockManager.GetMarginQuantity(SelectedStock.MarketID, SelectedStock.StockCode, CurrentPrice, _fundID);
                                AvailableContent = "最大可融券卖出";
                                AvailableVisibility = Visibility.Visible;
                                break;
                            // Any other trade type code has no quantity limit to show, so the
                            // maximum is zeroed and the label stays hidden.
                            default:
                                MaximumQuantity = 0m;
                                break;
                        }
                    }
                    else
                    {
                        // With no trade type selected, the maximum is zeroed. IsValid would then
                        // reject any sell quantity above 0.
                        MaximumQuantity = 0m;
                    }
                }, ref _cts);
            }
        }

        /// <summary>
        /// 股票代码改变
        /// </summary>
        private void StockCodeChanged()
        {
            // The old timer is stopped before a new one is created, so at most one timer drives
            // GetMarketData at a time.
            AvailableVisibility = Visibility.Collapsed;
            StopTimer();
            if (SelectedStock != null)
            {
                // Rebuilds the trade type list for the stock, since the available codes can depend
                // on the security and the credit flag.
                TradeTypeSource = StockHelper.GetTradeTypeSource(SelectedStock, string.Empty, _isCredit);
                timer = new DispatcherTimer();
                // Quotes are polled every five seconds on the UI dispatcher for as long as this
                // stock stays selected.
                timer.Interval = TimeSpan.FromSeconds(5);
                timer.Tick += GetMarketData;
                timer.Start();
                // An immediate lookup fills the price and limits without waiting for the first
                // tick.
                GetStockSum(true);
            }
            else
            {
                // With no stock, the price is reset to 0. StopTimer has already replaced the
                // cached quote with an empty one.
                CurrentPrice = 0m;
            }
        }

        /// <summary>
        /// 获取行情
        /// </summary>
        private void GetMarketData(object sender, EventArgs e)
        {
            // A tick can arrive after the selection was cleared, so it is ignored in that case.
            if (SelectedStock == null)
            {
                return;
            }
            var market = SelectedStock.Market;
            var data = MarketManager.GetMarketData(SelectedStock.StockCode, market, 3);
            if (data != null)
            {
                CurrentPrice = data.NDealPrice > 0m ? data.NDealPrice : data.NPreClose;
                _marketRealData = data;
            }
            else
            {
                // A failed fetch stores an empty quote and a zero price. DoOrder's HasMarketData
                // check then asks the user to confirm before submitting.
                _marketRealData = new MarketRealData();
                CurrentPrice = 0m;
            }
        }

        /// <summary>
        /// 停止timer
        /// </summary>
        private void StopTimer()
        {
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
            // Also resets the cached quote, so a stale quote from the previous stock is never used
            // for limit prices or the no-data check.
            _marketRealData = new MarketRealData();
        }

        /// <summary>
        /// 固定量
        /// </summary>
        private decimal _fixedQuantity;
        /// <summary>
        /// 是否启用下单量随机化
        /// </summary>
        private bool _isRandomQuantityEnabled;
        /// <summary>
        /// 取消后台任务
        /// </summary>
        CancellationTokenSource _cts;

        /// <summary>
        /// Derives the fixed per-slice quantity that DoOrder and the advanced-settings dialog use.
        /// It returns without changing anything if the quantity or elapsed time is not positive.
        /// </summary>
        public void Calculation()
        {
            if (OrderQuantity <= 0m ||
                ElapsedTime <= 0)
            {
                return;
            }

            // ElapsedTime is multiplied by 60, so 60 becomes 3600 in the same unit as the interval
            // values.
            var time = ElapsedTime.ToDecimal() * 60;
            if (time > 0)
            {
                // Indexes the interval list directly, so it needs a valid selected index.
                var interval = OrderIntervalSource[OrderIntervalSelectedIndex];
                // The share per slice is quantity times interval over total time. Example: 10000
                // shares, interval "10", elapsed 60 gives 10000*10/3600 = 27.78, which GetQuantity
                // then converts.
                _fixedQuantity = (OrderQuantity * interval.ToDecimal() / time).GetQuantity();
                // If the slice rounds to nothing, it falls back to one lot of 100 and turns
                // randomisation off.
                if (_fixedQuantity <= 0)
                {
                    _isRandomQuantityEnabled = false;
                    _fixedQuantity = 100;
                    return;
                }
                _isRandomQuantityEnabled = true;
            }
        }

        /// <summary>
        /// 验证输入框
        /// </summary>
        private bool IsValid()
        {
            // Checked first, so outside trading hours no field errors are shown at all.
            if (!StockHelper.AllowAlgorithmicOrder())
            {
                WindowManager.ShowMessage("非交易时间不允许下单");
                return false;
            }
            if (SelectedStock == null)
            {
                ShowError("SelectedStock", LocaleHelper.GetString("LInvalidStockCode"));
                return false;
            }
            // Example: 150 is rejected and 200 is accepted. The same lot rule is applied to
            // UpperLimit below.
            if (OrderQuantity % 100 != 0)
            {
                ShowError("OrderQuantity", "目标数量必须为100的整数倍");
                return false;
            }
            // Only sells are checked against MaximumQuantity, using the first letter of the trade
            // type code. Buys may exceed the displayed maximum.
            if (TradeTypeSource.SelectedValue.Substring(0, 1) == "S")
            {
                if (OrderQuantity > MaximumQuantity)
                {
                    ShowError("OrderQuantity", "目标数量不能超过可用股数");
                    return false;
                }
            }
            if (UpperLimit % 100 != 0)
            {
                ShowError("UpperLimit", "单笔上限必须为100的整数倍");
                return false;
            }
            if (UpperLimit > 1000000)
            {
                ShowError("UpperLimit", "单笔上限最大为一百万");
                return false;
            }
            if (ElapsedTime <= 0)
            {
                ShowError("ElapsedTime", "委托耗时必须大于零");
                return false;
            }
            // A timed start needs a time strictly later than the time reported by StockHelper.Now.
            if (IsTiming && (!StartTime.HasValue || StartTime <= StockHelper.Now))
            {
                ShowError("StartTime", LocaleHelper.GetString("LInvalidCurrentTime"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// 向服务端提交时序动态委托
        /// </summary>
        public void DoOrder()
        {
            if (!IsValid())
            {
                return;
            }
            var result = true;
            // An empty or missing cached quote does not block the order, but the user must confirm
            // it.
            if (!MarketManager.HasMarketData(_marketRealData))
            {
                result = WindowManager.Confirm(SelectedStock.StockName + LocaleHelper.GetString("LNoMarketData") + ",是否继续下单?", "警告");
            }
            if (!result)
            {
                return;
            }
            // The button is disabled before the submission is built. The background task
            // re-enables it after the reply, whether it succeeded or failed.
            IsSaveEnabled = false;
            // Refreshes _fixedQuantity from the current inputs before it is copied into fixvalue.
            Calculation();
            int substrategyno = 1;
            int stparamid = -1;
            // The trade number is fetched on the calling thread, so the success and failure
            // messages and the log entry all refer to it.
            int tradeNo = StockApi.GetTradeNo(_fundID);
            string msgid = "0";
            int parentorderid = 0;
            var stockCode = SelectedStock.StockCode;
            var stockName = SelectedStock.StockName;
            string marketID = "0";
            string stktype = "0";
            string tradetype = AccountManager.GetCreditFlag(_fundID);
            string bsflag = "B";
            string credittype = "0";
            //按数量
            int orderqtytype = 0;
            decimal orderamount = 0;
            //按指定价格
            int orderpricetype = 0;
            int orderpricelevel = 0;
            decimal orderprice = 0;
            int floatpoint = 0;
            decimal orderlimitprice = 1000000m;
            string ordersfrequency = "10";
            int subordervalidperiod = 0;
            int ordernumlimittype = 0;
            //量随机化固定量
            decimal fixvalue = 0;
            //持仓比例
            int marketdeep = 0;
            decimal markettraderatio = 0;
            decimal ordermaxprice = 0;
            decimal orderminprice = 0;
            int orderlimitpricetype = 0;
            int mintradeunit = 100;
            int startmode = 0;
            int executetime = 0;
            int starttime = 0;

            // Example: trade type "S2" gives bsflag "S" and credittype "2". "B0" gives "B" and
            // "0".
            bsflag = TradeTypeSource.SelectedValue.Substring(0, 1);
            credittype = TradeTypeSource.SelectedValue.Substring(1, 1);
            marketID = MarketManager.GetIDByMarket(SelectedStock.Market);

            // Price choice codes: 0 is the latest price, 12 and 13 are limit-up and limit-down,
            // and other positive and negative values are quote levels.
            var pricetype = PriceSource.SelectedValue.ToInt32();
            if (pricetype > 0 && pricetype != 12)//盘口价格
            {
                orderpricetype = 2;
                // The limit-down choice changes the price type to 6 and takes the low limit from
                // the cached quote.
                if (pricetype == 13) //跌停价
                {
                    orderpricetype = 6;
                    orderprice = _marketRealData.NLowLimit;
                }
                orderpricelevel = pricetype;
            }
            else if (pricetype == 0)//最新价
            {
                // The latest price uses type 1 and level 0.
                orderpricetype = 1;
                orderpricelevel = 0;
            }
            else//对手价
            {
                // Negative codes and 12 land here. Code 12 becomes type 5 with the cached high
                // limit. Example: -1 gives type 3.
                orderpricetype = 3;//自动选择
                if (pricetype == 12) //涨停价
                {
                    orderpricetype = 5;
                    orderprice = _marketRealData.NHighLimit;
                }
                orderpricelevel = -pricetype;
            }

            // The level sent is always the absolute value of the code, so -3 and 3 both give level
            // 3, and 12 and 13 give 12 and 13.
            orderpricelevel = Math.Abs(pricetype);
            floatpoint = PriceFloatSource.SelectedValue.ToInt32();
            // Example: a float selection of "2" adds 0.02 to the price. floatpoint gets the same
            // value as an integer.
            var priceFloatRatio = PriceFloatSource.SelectedValue.ToDecimal() / 100;
            // The interval sent is the selected list entry, converted to an int when the order is
            // submitted.
            ordersfrequency = OrderIntervalSource[OrderIntervalSelectedIndex];
            subordervalidperiod = AutomaticCancellation;

            if (SelectedStock != null)
            {
                var data = MarketManager.GetMarketData(SelectedStock.StockCode, SelectedStock.Market, 3);
                // IsValid has already required a stock, so this runs on every order. The price it
                // computes from a fresh quote replaces any limit price set in the branches above.
                orderprice = StockHelper.GetStockPrice(data, PriceSource.SelectedValue) + priceFloatRatio;//下单价格=选择行情价格+(动态浮动/100)
            }

            executetime = ElapsedTime;

            if (IsTiming)
            {
                startmode = 1;
                // A timed start switches startmode to 1. IsValid has already ensured that
                // StartTime has a value.
                starttime = StartTime.Value.GetTime(6);
            }

            // These checks run in order and each one overwrites ordernumlimittype. If several
            // advanced options are on, the last enabled one among fixed, random and position ratio
            // decides the type.
            if (CustomSetting.IsFixedCapacity)
            {
                ordernumlimittype = 1;
                fixvalue = _fixedQuantity;
            }

            if (CustomSetting.IsRandomQuantity)
            {
                ordernumlimittype = 2;
                fixvalue = _fixedQuantity;
            }

            // Position ratio sends the depth index and percentage from the advanced settings
            // instead of a fixed quantity.
            if (CustomSetting.IsPositionRatio)
            {
                ordernumlimittype = 3;
                marketdeep = CustomSetting.PositionDepthIndex;
                markettraderatio = CustomSetting.PositionPercent;
            }

            // Price bounds apply only when price fixing is on. If both bound modes are on, the
            // sequence-price bounds (type 2) win because they are assigned last.
            if (CustomSetting.IsPriceFixing)
            {
                if (CustomSetting.IsSequenceIncreasement)
                {
                    orderlimitpricetype = 1;
                    orderminprice = CustomSetting.SequenceIncreasementLowLimit;
                    ordermaxprice = CustomSetting.SequenceIncreasementHighLimit;
                }
                if (CustomSetting.IsSequencePrice)
                {
                    orderlimitpricetype = 2;
                    orderminprice = CustomSetting.SequencePriceLowLimit;
                    ordermaxprice = CustomSetting.SequencePriceHighLimit;
                }
            }
            // Local values captured here are sent as they stand. OrderQuantity and UpperLimit are
            // read from the properties when the task runs.
            TaskHelper.Run(() =>
              {
                  var resultData = StockApi.AddSequenceDynamicOrder(_strategyNo, substrategyno, tradeNo, stparamid, _fundID, msgid, WapExec.Network, WapType.SequenceDynamic, parentorderid, stockCode, marketID, stktype, tradetype, bsflag, credittype, orderqtytype, OrderQuantity, orderamount,
                  UpperLimit, orderpricetype, orderpricelevel, orderprice, floatpoint, orderlimitprice, ordersfrequency.ToInt32(), subordervalidperiod, ordernumlimittype, fixvalue, marketdeep, markettraderatio, ordermaxprice, orderminprice, orderlimitpricetype, starttime,
                  startmode, mintradeunit, executetime);
                  var content = string.Empty;
                  // On success, the refresh event tells listeners to reload the order list, and
                  // the dialog closes. On failure it stays open so the user can adjust and retry.
                  if (resultData.IsSuccess)
                  {
                      content = string.Format("新增算法单({0}){1}成功", tradeNo, stockName);
                      ServiceProvider.GetEvent<SequenceDynamicRefreshEvent>().Publish(string.Empty);
                      DoCancel();
                  }
                  else
                  {
                      content = string.Format("新增算法单({0}){1}失败：{2}", tradeNo, stockName, resultData.Error);
                      WindowManager.ShowMessage("新增算法单失败：" + resultData.Error);
                  }
                  IsSaveEnabled = true;
                  // Every submission is logged with the trade number, whatever the outcome.
                  StockManager.AddOperationLog(new StockLog { StrategyNo = _strategyNo, TradeNo = tradeNo, Content = content }, _fundID);
              });
        }

        /// <summary>
        /// 高级设置
        /// </summary>
        public void DynamicSetting()
        {
            // Recomputes the slice quantity so the settings view opens with values that match the
            // current quantity, interval and elapsed time.
            Calculation();
            var win = WindowManager.GetOrCreateWindow("AddSequenceDynamicSetting", "高级设置", 560, 370);
            win.ControlContent = new SequenceDynamicAdvancedSettingView(_fixedQuantity, _isRandomQuantityEnabled);
            win.Show(false);
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void DoCancel()
        {
            // Closes the dialog by its window key, which differs from the key used by the
            // advanced-settings window.
            WindowManager.CloseWindow("AddSequenceDynamic");
        }
    }
}
