/*
 * Drives a tab that lists quote-dynamic algorithm orders for one strategy and fund account, one
 * page at a time, and lets the user add, stop, delete and inspect them. The constructor reads the
 * strategy number and fund ID, subscribes to report and refresh events on the UI thread, wires the
 * commands and loads page 0. Page loads replace AlgorithmSource in the background, while the timer
 * and UpdateOrder only patch fields of items already in it, matched by TradeNo. Deletes, and
 * reports with status "c", publish QuoteDynamicRefreshEvent, which returns through RefreshPage and
 * reloads the first page.
 */
using GalaSoft.MvvmLight.Command;
using Microsoft.Practices.Prism.Events;
using Quant.Common;
using Quant.Common.Events;
using Quant.Common.Models;
using Quant.Common.Utils;
using Quant.Common.ViewModels;
using Quant.Framework;
using Quant.Framework.ViewModels;
using Quant.Modules.Common;
using Quant.Services;
using Quant.Strategies.DynamicTrade.Views;
using Quant.Core;
using Quant.Modules.Common.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Quant.Strategies.DynamicTrade.ViewModels
{
    /// <summary>
    /// 报价-转报价盘口算法ViewModel
    /// </summary>
    public class QuoteDynamicViewModel : TabViewModel
    {
        /// <summary>
        /// Replaced as a whole by each page load; timer refreshes and status reports change its
        /// items in place, so bindings on the items survive polling.
        /// </summary>
        private ObservableCollection<DynamicOrder> _algorithmSource;   //算法单
        private StrategyBottomView _strategyBottomContent;
        /// <summary>
        /// Starts true, but no timer exists until the view becomes visible or the refresh dropdown
        /// changes.
        /// </summary>
        private bool _isAutoRefresh = true;              //是否自动刷新
        private bool _isOrderEnabled = true;            //下单操作是否可用
        private PageInfo _orderPager;                  //分页
        /// <summary>
        /// Rows per page, handed to PageInfo once in InitSource.
        /// </summary>
        private int _pageSize = 10;                    //分页大小
        private Visibility _loadingVisibility;        //加载提示
        private bool _isAllChecked;                   //全选/反选
        private ComboBoxModel _refreshModel;         //刷新下拉框
        private bool _isDetailOpen;                 //算法单明细隐藏显示
        private DynamicOrder _currentOrder;        //当前算法单
        /// <summary>
        /// Taken from TabModel.Param in the constructor and used in every query, the bottom view
        /// and the add dialog.
        /// </summary>
        private int _strategyNo;                 //策略编号
        private string _fundID;                 //资金账号ID
        /// <summary>
        /// Polling interval in seconds; 10 until the refresh dropdown sets it, and zero or less
        /// means StartTimer creates no timer.
        /// </summary>
        private int _timerInterval = 10;        //定时间隔
        /// <summary>
        /// Non-null only while polling is active, because StopTimer nulls it; the IsAutoRefresh
        /// setter and the dropdown handler test it to decide whether to start a timer or adjust the
        /// current one.
        /// </summary>
        private DispatcherTimer _timer;         //时间类
        /// <summary>
        /// Passed by reference to TaskHelper.Run for page loads; refreshes use _stockCTS, so the
        /// two kinds of background work keep separate token sources.
        /// </summary>
        private CancellationTokenSource _orderCTS;
        private CancellationTokenSource _stockCTS;

        #region 属性

        /// <summary>
        /// 算法单
        /// </summary>
        public ObservableCollection<DynamicOrder> AlgorithmSource
        {
            get { return _algorithmSource; }
            set
            {
                _algorithmSource = value;
                RaisePropertyChanged("AlgorithmSource");
            }
        }

        /// <summary>
        /// 策略底部内容
        /// </summary>
        public StrategyBottomView StrategyBottomContent
        {
            get { return _strategyBottomContent; }
            set
            {
                _strategyBottomContent = value;
                RaisePropertyChanged("StrategyBottomContent");
            }
        }

        /// <summary>
        /// 算法单分页
        /// </summary>
        public PageInfo OrderPager
        {
            get { return _orderPager; }
            set
            {
                _orderPager = value;
                RaisePropertyChanged("OrderPager");
            }
        }

        /// <summary>
        /// 加载提示
        /// </summary>
        public Visibility LoadingVisibility
        {
            get { return _loadingVisibility; }
            set
            {
                _loadingVisibility = value;
                RaisePropertyChanged("LoadingVisibility");
            }
        }

        /// <summary>
        /// 全选/反选
        /// </summary>
        public bool IsAllChecked
        {
            get { return _isAllChecked; }
            set
            {
                _isAllChecked = value;
                RaisePropertyChanged("IsAllChecked");
                // Any assignment, from the header checkbox or from code, pushes the same value
                // onto every loaded item; BindList clears the flag through the field so this does
                // not happen there.
                CheckAll(_isAllChecked);
            }
        }

        /// <summary>
        /// 刷新下拉框
        /// </summary>
        public ComboBoxModel RefreshModel
        {
            get { return _refreshModel; }
            set
            {
                _refreshModel = value;
                RaisePropertyChanged("RefreshModel");
            }
        }

        /// <summary>
        /// 是否自动刷新
        /// </summary>
        public bool IsAutoRefresh
        {
            get { return _isAutoRefresh; }
            set
            {
                _isAutoRefresh = value;
                RaisePropertyChanged("IsAutoRefresh");
                // Turning on starts a timer only when none exists, so a repeated true keeps the
                // running one; turning off always stops it.
                if (_isAutoRefresh && _timer == null)
                {
                    StartTimer();
                }
                else if (!_isAutoRefresh)
                {
                    StopTimer();
                }
            }
        }

        /// <summary>
        /// 算法单明细隐藏显示
        /// </summary>
        public bool IsDetailOpen
        {
            get { return _isDetailOpen; }
            set
            {
                _isDetailOpen = value;
                RaisePropertyChanged("IsDetailOpen");
            }
        }

        /// <summary>
        /// 当前算法单
        /// </summary>
        public DynamicOrder CurrentOrder
        {
            get { return _currentOrder; }
            set
            {
                _currentOrder = value;
                RaisePropertyChanged("CurrentOrder");
            }
        }

        /// <summary>
        /// 下单操作是否可用
        /// </summary>
        public bool IsOrderEnabled
        {
            get { return _isOrderEnabled; }
            set
            {
                _isOrderEnabled = value;
                RaisePropertyChanged("IsOrderEnabled");
            }
        }

        #endregion

        #region 命令

        /// <summary>
        /// 添加算法单
        /// </summary>
        public RelayCommand AddOrderCommand { get; set; }

        /// <summary>
        /// 删除算法单
        /// </summary>
        public RelayCommand DeleteOrderCommand { get; set; }

        /// <summary>
        /// 刷新
        /// </summary>
        public RelayCommand RefreshCommand { get; set; }

        /// <summary>
        /// 停止算法单
        /// </summary>
        public RelayCommand StopOrderCommand { get; set; }

        /// <summary>
        /// 查看算法单明细
        /// </summary>
        public RelayCommand<int> ViewDetailCommand { get; set; }

        #endregion

        /// <summary>
        /// 构造
        /// </summary>
        public QuoteDynamicViewModel(QuoteDynamicView view)
        {
            // Strategy number and fund must be set before the subscriptions and BindData below,
            // because every query uses them.
            _strategyNo = TabModel.Param;
            _fundID = AccountManager.GetCurrentFundID(TabModel.Accounts);
            // Both handlers run on the UI thread, so UpdateOrder and RefreshPage can change the
            // bound collection and its items directly.
            ServiceProvider.GetEvent<QuoteDynamicReportEvent>().Subscribe(UpdateOrder, ThreadOption.UIThread);
            ServiceProvider.GetEvent<QuoteDynamicRefreshEvent>().Subscribe(RefreshPage, ThreadOption.UIThread);

            AddOrderCommand = new RelayCommand(AddOrder);
            DeleteOrderCommand = new RelayCommand(DeleteOrder);
            RefreshCommand = new RelayCommand(BindData);
            StopOrderCommand = new RelayCommand(StopOrder);
            ViewDetailCommand = new RelayCommand<int>(ViewDetail);

            StrategyBottomContent = new StrategyBottomView(_strategyNo, false, _fundID);
            // InitSource must run before BindData, because BindList reads OrderPager.
            InitSource();
            BindData();

            // Showing or hiding the view starts or stops polling (see OnIsVisibleChanged).
            view.IsVisibleChanged += OnIsVisibleChanged;
        }

        /// <summary>
        /// 初始化数据源
        /// </summary>
        private void InitSource()
        {
            RefreshModel = StockHelper.GetRefreshModel();
            RefreshModel.SelectedIndexChanged += OnRefreshModelSelectedIndexChanged;
            // The pager calls back into BindList when the user changes page.
            OrderPager = new PageInfo(_pageSize, BindList);
        }

        /// <summary>
        /// 刷新类型下拉框选中变化
        /// </summary>
        private void OnRefreshModelSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            // Example: choosing an entry whose value is 5 gives a 5-second interval; a value that
            // converts to 0 turns polling off.
            _timerInterval = DataConvert.ToInt32(RefreshModel.SelectedValue);
            if (_timer != null)
            {
                // A running timer is retuned in place rather than recreated; with auto-refresh off
                // or an interval of zero it is stopped instead.
                if (IsAutoRefresh && _timerInterval > 0)
                {
                    _timer.Interval = TimeSpan.FromSeconds(_timerInterval);
                }
                else
                {
                    StopTimer();
                }
            }
            else if (IsAutoRefresh)
            {
                // StartTimer returns without creating a timer when the interval is zero.
                StartTimer();
            }
        }

        /// <summary>
        /// 获取是否可见改变
        /// </summary>
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // With auto-refresh off, visibility changes are ignored, so showing the tab never
            // restarts polling the user turned off.
            if (IsAutoRefresh)
            {
                if (DataConvert.ToBoolean(e.NewValue))
                {
                    StartTimer();
                }
                else
                {
                    StopTimer();
                }
            }
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindData()
        {
            // Reloads from the first page; used by the refresh command, the constructor and
            // RefreshPage.
            BindList(0);
        }

        /// <summary>
        /// 绑定算法单
        /// </summary>
        private void BindList(int pageIndex = -1)
        {
            // A negative index keeps the pager's current page; 0 or more moves the pager before
            // loading.
            if (pageIndex > -1) OrderPager.PageIndex = pageIndex;
            LoadingVisibility = Visibility.Visible;
            // Written through the field with a manual notification, so the header checkbox clears
            // without the setter's CheckAll running over the old items.
            _isAllChecked = false;
            RaisePropertyChanged("IsAllChecked");
            TaskHelper.Run(() =>
            {
                // The page load asks only for today's orders, passed as the number from
                // DateTimeUtils.GetDate; the timer refresh passes 0 instead.
                int date = DateTimeUtils.GetDate(StockHelper.Now);
                AlgorithmSource = StrategyManager.GetQuoteOrder(_strategyNo, -1, OrderPager, _fundID, date);
                // Called right after the load so the new list gets the refresh query's fields at
                // once; it does nothing when every order is IsEnd.
                RefreshOrder(this, EventArgs.Empty);
                LoadingVisibility = Visibility.Collapsed;
            }, ref _orderCTS);
        }

        /// <summary>
        /// 开启定时刷新
        /// </summary>
        private void StartTimer()
        {
            // Stopping first keeps at most one timer and one Tick subscription alive.
            StopTimer();
            if (_timerInterval <= 0) return; //不刷新
            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromSeconds(_timerInterval);
            // DispatcherTimer raises Tick on the dispatcher thread, so RefreshOrder starts on the
            // UI thread.
            _timer.Tick += RefreshOrder;
            _timer.Start();
        }

        /// <summary>
        /// 停止定时刷新
        /// </summary>
        private void StopTimer()
        {
            if (_timer != null)
            {
                _timer.Stop();
                // Nulling lets IsAutoRefresh and the dropdown handler see that polling is off.
                _timer = null;
            }
        }

         /// <summary>
        /// 刷新算法单
        /// </summary>
        private void RefreshOrder(object sender, EventArgs e)
        {
            // Skips the server call when nothing is loaded or every loaded order is IsEnd, so a
            // page of finished orders stops polling traffic.
            if (AlgorithmSource != null && AlgorithmSource.Count(item => !item.IsEnd) > 0)
            {
                TaskHelper.Run(() =>
                {
                    // Same strategy, fund and pager as the page load but with date 0, using the
                    // separate _stockCTS.
                    ObservableCollection<DynamicOrder> result = StrategyManager.GetQuoteOrder(_strategyNo, -1, OrderPager, _fundID, 0);
                    if (result != null)
                    {
                        // The items are bound to the UI, so the merge runs on the UI thread.
                        ThreadDispatcher.Invoke(() =>
                        {
                            foreach (var item in AlgorithmSource)
                            {
                                // Matching is by TradeNo; loaded items missing from the result
                                // keep their old values, and result rows not on the page are not
                                // added.
                                var target = result.FirstOrDefault(p => p.TradeNo == item.TradeNo);
                                if (target != null)
                                {
                                    item.BsFlag = target.BsFlag;
                                    item.OrderQuantity = target.OrderQuantity;
                                    item.HasOrderedQuantity = target.HasOrderedQuantity;
                                    item.FinishProcess = target.FinishProcess;
                                    item.ParentOrderID = target.ParentOrderID;
                                    item.Status = target.Status;
                                    // StatusText is rebuilt from the new status code, not copied
                                    // from the result.
                                    item.StatusText = StockHelper.GetDynamicStatus(target.Status);
                                    item.StartTime = target.StartTime;
                                    item.EndTime = target.EndTime;
                                }
                            }
                        });
                    }
                }, ref _stockCTS);
            }
        }

        /// <summary>
        /// 刷新页面
        /// </summary>
        private void RefreshPage(string obj)
        {
            // The event payload is ignored; every refresh event reloads from page 0.
            BindData();
        }

       /// <summary>
        /// 删除算法单
        /// </summary>
        private void DeleteOrder()
        {
            if (AlgorithmSource == null)
            {
                return;
            }
            // A lazy query: it is evaluated again at each Count call and when the background loop
            // enumerates it, reading IsSelected at that moment.
            var list = AlgorithmSource.Where(item => item.IsSelected);
            if (list.Count() <= 0)
            {
                WindowManager.ShowMessage("请选择算法单");
                return;
            }
            // One selected order with Status "1" blocks the whole batch; none are deleted.
            if (list.Count(item => item.Status == "1") > 0)
            {
                WindowManager.ShowMessage("选中算法单正在运行，不能删除");
                return;
            }
            if (!WindowManager.Confirm("确认删除选中算法单？ ", "确认删除"))
            {
                return;
            }

            // Disables order actions while the background loop runs; the task enables them again
            // when it ends.
            IsOrderEnabled = false;
            TaskHelper.Run(() =>
            {
                int successCount = 0;
                var results = new System.Collections.Generic.List<string>();
                foreach (var item in list)
                {
                    string message = string.Empty;

                    // Each order is deleted by its own call, so a failure does not stop the
                    // remaining deletes.
                    DataResult result = StockApi.DeleteStrategyPosition(item.TradeNo, string.Empty, string.Empty, _fundID);
                    if (!result.IsSuccess)
                    {
                        message = string.Format("删除算法单({0})失败：{1}", item.TradeNo, result.Error);
                        results.Add(message);
                    }
                    else
                    {
                        message = string.Format("删除算法单({0})成功", item.TradeNo);
                        successCount++;
                    }

                    // Every attempt, success or failure, is written to the operation log with its
                    // message.
                    StockManager.AddOperationLog(new StockLog()
                    {
                        StrategyNo = item.StrategyNo,
                        TradeNo = item.TradeNo,
                        Content = message
                    }, _fundID);
                }

                // Failures are gathered and shown in one message; successes are not shown one by
                // one.
                if (results.Count > 0)
                {
                    WindowManager.ShowMessage(results);
                }
                if (successCount > 0)
                {
                    // Any success triggers a reload through RefreshPage; when all deletes fail the
                    // list is left as it is.
                    ServiceProvider.GetEvent<QuoteDynamicRefreshEvent>().Publish(null);
                }
                IsOrderEnabled = true;
            });
        }

        /// <summary>
        /// 添加算法单
        /// </summary>
        private void AddOrder()
        {
            // Reuses the popup registered under this key if one exists, but always gives it a new
            // add view for the current strategy and fund.
            Popup win = WindowManager.GetOrCreateWindow("AddQuoteDynamic", "新增算法", 685, 400);
            win.ControlContent = new AddQuoteDynamicView(_strategyNo, _fundID);
            win.Show();
        }

        /// <summary>
        /// 停止算法单
        /// </summary>
        private void StopOrder()
        {
            if (AlgorithmSource == null)
            {
                return;
            }
            // Only selected orders with IsButtonEnabled are stopped; other selected rows are left
            // out without a message.
            var list = AlgorithmSource.Where(p => p.IsSelected && p.IsButtonEnabled);
            if (list.Count() <= 0)
            {
                WindowManager.ShowMessage("请选择已启动的算法单");
                return;
            }
            if (!WindowManager.Confirm("确认停止选中算法单？"))
            {
                return;
            }

            IsOrderEnabled = false;
            TaskHelper.Run(() =>
            {
                var results = new System.Collections.Generic.List<string>();
                foreach(var item in list)
                {
                    // The stop is sent through AddQuoteDynamicOrder with the order's identifiers,
                    // stock and market plus WapExec.Active and WapType.Lift; the remaining
                    // arguments are fixed literals.
                    DataResult result = StockApi.AddQuoteDynamicOrder(item.StrategyNo,
                                                                      item.SubstrategyNo,
                                                                      item.TradeNo,
                                                                      item.ParamID,
                                                                      item.FundID,
                                                                      "0",
                                                                      WapExec.Active,
                                                                      WapType.Lift,
                                                                      item.ParentOrderID,
                                                                      item.StockCode,
                                                                      item.Market,
                                                                      "0",
                                                                      "0",
                                                                      "B",
                                                                      "0",
                                                                      0,
                                                                      decimal.Zero,
                                                                      decimal.Zero,
                                                                      0,
                                                                      1,
                                                                      0,
                                                                      decimal.Zero,
                                                                      0,
                                                                      decimal.Zero,
                                                                      1,
                                                                      1,
                                                                      decimal.One,
                                                                      0,
                                                                      0,
                                                                      100);
                    string message = string.Empty;
                    if (!result.IsSuccess)
                    {
                        message = string.Format("停止算法单({0})失败：{1}", item.TradeNo, result.Error);
                        results.Add(message);
                    }
                    else
                    {
                        message = string.Format("停止算法单({0})成功", item.TradeNo);
                    }

                    StockManager.AddOperationLog(new StockLog()
                    {
                        StrategyNo = item.StrategyNo,
                        TradeNo = item.TradeNo,
                        Content = message
                    }, _fundID);
                }

                // Shows either the list of failures or one success message; no refresh event is
                // published here, so statuses change through UpdateOrder or the timer.
                if (results.Count > 0)
                {
                    WindowManager.ShowMessage(results);
                }
                else
                {
                    WindowManager.ShowMessage("停止算法单成功");
                }
                
                IsOrderEnabled = true;
            });
        }

        /// <summary>
        /// 更新算法单
        /// </summary>
        public void UpdateOrder(DynamicReport report)
        {
            // A type-1 report with a message is only written to the error log; the list is not
            // touched.
            if (report.ReportType == 1 && !string.IsNullOrEmpty(report.Message))
            {
                LogHelper.Error("盘口错误：" + report.Message);
                return;
            }
            // Status "c" reloads the whole first page through the refresh event instead of
            // patching one row.
            if (report.Status == "c")
            {
                ServiceProvider.GetEvent<QuoteDynamicRefreshEvent>().Publish(null);
                return;
            }
            // Reports for orders not on the current page, or arriving before any load, are
            // ignored.
            var order = AlgorithmSource?.FirstOrDefault(item => item.TradeNo == report.TradeNo);
            if (order != null)
            {
                // Logs only real status changes, so repeated reports with the same status add no
                // entries; this log entry uses an empty fund ID.
                if (order.Status != report.Status)
                {
                    StockManager.AddOperationLog(new StockLog()
                    {
                        StrategyNo = report.StrategyNo,
                        Content = string.Format("盘口算法单{0}{1}", report.TradeNo, StockHelper.GetDynamicStatus(report.Status))
                    }, string.Empty);
                }

                // Report values are applied first so the row updates even when the lookup below
                // returns null.
                order.Status = report.Status;
                order.StatusText = StockHelper.GetDynamicStatus(report.Status);
                order.StartTime = report.StartTime;
                order.EndTime = report.EndTime;

                // A synchronous lookup on the UI thread; when it returns an order, its values
                // overwrite the report's, including status and times.
                DynamicOrder dynamicOrder = StrategyManager.GetQuoteSingleOrder(order.TradeNo);
                if (dynamicOrder != null)
                {
                    order.BsFlag = dynamicOrder.BsFlag;
                    order.OrderQuantity = dynamicOrder.OrderQuantity;
                    order.HasOrderedQuantity = dynamicOrder.HasOrderedQuantity;
                    order.FinishProcess = dynamicOrder.FinishProcess;
                    order.ParentOrderID = dynamicOrder.ParentOrderID;
                    order.StartTime = dynamicOrder.StartTime;
                    order.EndTime = dynamicOrder.EndTime;
                    order.Status = dynamicOrder.Status;
                    order.StatusText = StockHelper.GetDynamicStatus(dynamicOrder.Status);
                }
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        private void CheckAll(bool isChecked)
        {
            if (AlgorithmSource == null)
            {
                return;
            }
            foreach (var item in AlgorithmSource)
            {
                // Affects only the items of the current page, since AlgorithmSource holds one
                // page.
                item.IsSelected = isChecked;
            }
        }

        /// <summary>
        /// 查看算法单明细
        /// </summary>
        private void ViewDetail(int tradeNo)
        {
            // When no row has this TradeNo, CurrentOrder becomes null and the detail panel still
            // opens.
            CurrentOrder = AlgorithmSource.FirstOrDefault(item => item.TradeNo == tradeNo);
            IsDetailOpen = true;
        }
    }
}
