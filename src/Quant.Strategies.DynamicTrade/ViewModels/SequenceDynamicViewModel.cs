/*
 * Shows one strategy's sequence algorithm orders for the current fund and today's date as a paged
 * list, with commands to add, stop, delete and inspect them. BindList loads a page on a background
 * task into SequenceDynamicSource and then calls RefreshOrder once. A DispatcherTimer calls
 * RefreshOrder again on each tick, copying fresh values onto the rows already shown rather than
 * replacing the collection. Pushed reports arrive through SequenceDynamicReportEvent into
 * UpdateOrder, and SequenceDynamicRefreshEvent reloads the first page. IsAutoRefresh, the
 * refresh-rate combo and the view's visibility all start or stop the timer, and StartTimer stops
 * any running timer first so at most one exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;
using Microsoft.Practices.Prism.Events;
using Telerik.Windows.Controls;
using Quant.Framework;
using Quant.Framework.ViewModels;
using Quant.Common;
using Quant.Common.Models;
using Quant.Common.ViewModels;
using Quant.Common.Events;
using Quant.Common.Utils;
using Quant.Core;
using Quant.Modules.Common;
using Quant.Modules.Common.Views;
using Quant.Services;
using Quant.Strategies.DynamicTrade.Views;

namespace Quant.Strategies.DynamicTrade.ViewModels
{
    /// <summary>
    /// 算法单
    /// </summary>
    public class SequenceDynamicViewModel : TabViewModel
    {
        #region Fields
        /// <summary>
        /// Rows of the current page. BindList replaces the whole collection, while RefreshOrder and
        /// UpdateOrder only change properties of rows already in it.
        /// </summary>
        private ObservableCollection<DynamicOrder> _sequenceDynamicSource;
        private StrategyBottomView _strategyBottomContent;
        private PageInfo _orderPager;
        private Visibility _loadingVisibility;
        private bool _isAllChecked;
        private ComboBoxModel _refreshModel;
        private bool _isAutoRefresh = true;
        private bool _isDetailOpen;
        private DynamicOrder _currentOrder;
        private bool _isOrderEnabled = true;
        /// <summary>
        /// Rows per page, handed to the PageInfo built in InitSource.
        /// </summary>
        private int _pageSize = 10;
        /// <summary>
        /// Taken from the tab parameter and passed to every order query, the bottom view and the
        /// add dialog.
        /// </summary>
        private int _strategyNo;
        private string _fundID;
        /// <summary>
        /// Null whenever no timer is running. IsAutoRefresh and OnRefreshModelSelectedIndexChanged
        /// test for null to decide between starting a new timer and retuning the existing one.
        /// </summary>
        private DispatcherTimer _timer;
        /// <summary>
        /// Seconds between timer ticks. It starts at 10 and follows the refresh-rate combo. Zero or
        /// less means StartTimer creates no timer.
        /// </summary>
        private int _timerInterval = 10;
        /// <summary>
        /// Passed by ref to TaskHelper.Run for page loads, kept apart from _stockCTS, which the
        /// timer refresh uses.
        /// </summary>
        private CancellationTokenSource _orderCTS;
        private CancellationTokenSource _stockCTS;
        #endregion

        #region Properties
        /// <summary>
        /// 算法单列表
        /// </summary>
        public ObservableCollection<DynamicOrder> SequenceDynamicSource { get { return _sequenceDynamicSource; } set { _sequenceDynamicSource = value; RaisePropertyChanged("SequenceDynamicSource"); } }
        /// <summary>
        /// 底部数据视图
        /// </summary>
        public StrategyBottomView StrategyBottomContent { get { return _strategyBottomContent; } set { _strategyBottomContent = value; RaisePropertyChanged("StrategyBottomContent"); } }
        /// <summary>
        /// 把单列表分页
        /// </summary>
        public PageInfo OrderPager { get { return _orderPager; } set { _orderPager = value; RaisePropertyChanged("OrderPager"); } }
        /// <summary>
        /// 加载Loading
        /// </summary>
        public Visibility LoadingVisibility { get { return _loadingVisibility; } set { _loadingVisibility = value; RaisePropertyChanged("LoadingVisibility"); } }
        /// <summary>
        /// 全选
        /// </summary>
        public bool IsAllChecked { get { return _isAllChecked; } set { _isAllChecked = value; RaisePropertyChanged("IsAllChecked"); CheckAll(_isAllChecked); } }
        /// <summary>
        /// 刷新频率
        /// </summary>
        public ComboBoxModel RefreshModel { get { return _refreshModel; } set { _refreshModel = value; RaisePropertyChanged("RefreshModel"); } }
        /// <summary>
        /// 是否自动刷新
        /// </summary>
        public bool IsAutoRefresh { get { return _isAutoRefresh; } set { _isAutoRefresh = value; RaisePropertyChanged("IsAutoRefresh"); if (_isAutoRefresh && _timer == null) StartTimer(); else if (!_isAutoRefresh) StopTimer(); } }
        /// <summary>
        /// 是否打开详情
        /// </summary>
        public bool IsDetailOpen { get { return _isDetailOpen; } set { _isDetailOpen = value; RaisePropertyChanged("IsDetailOpen"); } }
        /// <summary>
        /// 当前算法单
        /// </summary>
        public DynamicOrder CurrentOrder { get { return _currentOrder; } set { _currentOrder = value; RaisePropertyChanged("CurrentOrder"); } }
        /// <summary>
        /// 按钮是否可用
        /// </summary>
        public bool IsOrderEnabled { get { return _isOrderEnabled; } set { _isOrderEnabled = value; RaisePropertyChanged("IsOrderEnabled"); } }
        /// <summary>
        /// 新增算法单指令
        /// </summary>
        public RelayCommand AddOrderCommand { get; set; }
        /// <summary>
        /// 删除算法单指令
        /// </summary>
        public RelayCommand DeleteOrderCommand { get; set; }
        /// <summary>
        /// 刷新指令
        /// </summary>
        public RelayCommand RefreshCommand { get; set; }
        /// <summary>
        /// 停止指令
        /// </summary>
        public RelayCommand StopOrderCommand { get; set; }
        /// <summary>
        /// 查看详情命令
        /// </summary>
        public RelayCommand<int> ViewDetailCommand { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="view">对应视图</param>
        public SequenceDynamicViewModel(SequenceDynamicView view)
        {
            // TabModel.Param is read as the strategy number before any query runs, so it has to be
            // set before this constructor.
            _strategyNo = TabModel.Param;
            _fundID = AccountManager.GetCurrentFundID(TabModel.Accounts);

            // Both subscriptions use ThreadOption.UIThread, so RefreshPage and UpdateOrder start
            // on the UI thread even when the event is published from a background task, as
            // DeleteOrder does.
            ServiceProvider.GetEvent<SequenceDynamicRefreshEvent>().Subscribe(RefreshPage, ThreadOption.UIThread);
            //更新算法单报告单
            ServiceProvider.GetEvent<SequenceDynamicReportEvent>().Subscribe(UpdateOrder, ThreadOption.UIThread);

            AddOrderCommand = new RelayCommand(AddOrder);
            DeleteOrderCommand = new RelayCommand(DeleteOrder);
            // Manual refresh goes through BindData, which always goes back to page 0 instead of
            // reloading the page being shown.
            RefreshCommand = new RelayCommand(BindData);
            StopOrderCommand = new RelayCommand(StopOrder);
            ViewDetailCommand = new RelayCommand<int>(ViewDetail);

            // The bottom panel gets the same strategy number and fund ID as the list.
            StrategyBottomContent = new StrategyBottomView(_strategyNo, false, _fundID);

            // InitSource has to run before BindData, because BindList writes OrderPager.PageIndex
            // and passes OrderPager to the query.
            InitSource();
            BindData();

            //绑定事件
            view.IsVisibleChanged += OnIsVisibleChanged;
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitSource()
        {
            //刷新频率
            RefreshModel = StockHelper.GetRefreshModel();
            // Any later change of refresh rate goes through this handler, which keeps
            // _timerInterval and the timer in step with the combo.
            RefreshModel.SelectedIndexChanged += OnRefreshModelSelectedIndexChanged;
            //分页控件
            OrderPager = new PageInfo(_pageSize, BindList);
        }

        /// <summary>
        /// 刷新频率发生改变事件
        /// </summary>
        /// <param name="sender">事件成员</param>
        /// <param name="e">自定义事件参数</param>
        private void OnRefreshModelSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            // Example: choosing a value of 5 makes the timer tick every 5 seconds. Choosing 0
            // stops a running timer, and if no timer is running StartTimer returns without
            // creating one.
            _timerInterval = DataConvert.ToInt32(RefreshModel.SelectedValue);
            if (_timer != null)
            {
                // With a timer running, a positive interval only retunes it, and zero or auto
                // refresh being off stops it. With no timer, one is started only when auto refresh
                // is on.
                if (IsAutoRefresh && _timerInterval > 0)
                    _timer.Interval = TimeSpan.FromSeconds(_timerInterval);
                else StopTimer();
            }
            else if (IsAutoRefresh) StartTimer();
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindData()
        {
            // Passing 0 instead of the default -1 makes BindList reset the pager to the first
            // page.
            BindList(0);
        }

        /// <summary>
        /// 是否显示时发生改变
        /// </summary>
        /// <param name="sender">事件成员</param>
        /// <param name="e">事件参数</param>
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The timer follows visibility only while auto refresh is on, so a hidden view stops
            // polling and starts again when it is shown.
            if (IsAutoRefresh)
            {
                if (DataConvert.ToBoolean(e.NewValue))
                    StartTimer();
                else StopTimer();
            }
        }

        /// <summary>
        /// 收到dll推送
        /// </summary>
        /// <param name="report">报告单</param>
        private void UpdateOrder(DynamicReport report)
        {
            // A report of type 1 that carries a message is logged and changes no row.
            if (report.ReportType == 1 && !string.IsNullOrEmpty(report.Message))  //错误消息
            {
                LogHelper.Error("时序错误：" + report.Message);
                return;
            }
            // A status of "c" reloads the whole current page, because -1 keeps the page index,
            // instead of patching one row.
            if (report.Status == "c")
            {
                BindList(-1);
                return;
            }

            // The row lookup and property writes run on the dispatcher, because the rows are bound
            // to the view.
            ThreadDispatcher.Invoke(() =>
            {
                //获取符合条件列表项
                DynamicOrder order = SequenceDynamicSource?.FirstOrDefault(item => item.TradeNo == report.TradeNo);
                // Reports for orders that are not on the current page are dropped. Only paging or
                // a reload brings those orders in.
                if (order != null)
                {
                    if (order.Status != report.Status)
                    {
                        //加入操作日志
                        StockLog log = new StockLog { StrategyNo = report.StrategyNo };
                        log.Content = string.Format("时序算法单{0}{1}", report.TradeNo, StockHelper.GetDynamicStatus(report.Status));
                        StockManager.AddOperationLog(log, "");
                    }

                    // Values from the report are written first. If the single-order query below
                    // returns a result, its values overwrite these, so the server's copy wins over
                    // the pushed report.
                    order.Status = report.Status;
                    order.StatusText = StockHelper.GetDynamicStatus(report.Status);
                    order.StartTime = report.StartTime;
                    order.EndTime = report.EndTime;

                    // One extra server call per matching report, made on the UI thread inside the
                    // dispatcher callback.
                    DynamicOrder newOrder = StrategyManager.GetSequenceSingleOrder(order.TradeNo);
                    if (newOrder != null)
                    {
                        order.ParentOrderID = newOrder.ParentOrderID;
                        order.FinishProcess = newOrder.FinishProcess;
                        order.OrderQuantity = newOrder.OrderQuantity;
                        order.HasOrderedQuantity = newOrder.HasOrderedQuantity;

                        order.StartTime = newOrder.StartTime;
                        order.EndTime = newOrder.EndTime;

                        order.Status = newOrder.Status;
                        order.StatusText = StockHelper.GetDynamicStatus(newOrder.Status);
                    }
                }
            });
        }

        /// <summary>
        /// 绑定列表
        /// </summary>
        /// <param name="pageIndex">页索引</param>
        public void BindList(int pageIndex = -1)
        {
            // The default of -1 keeps the current page index. PageInfo was given BindList as its
            // callback in InitSource, so paging calls in here with the chosen index.
            if (pageIndex > -1) OrderPager.PageIndex = pageIndex;

            LoadingVisibility = Visibility.Visible;
            // The backing field is set and the change raised by hand to skip the IsAllChecked
            // setter, which would also run CheckAll over the old rows.
            _isAllChecked = false;
            RaisePropertyChanged("IsAllChecked");

            // The query runs through TaskHelper.Run with _orderCTS. The loading indicator is shown
            // before the task and hidden at its end.
            TaskHelper.Run(() =>
            {
                int date = DateTimeUtils.GetDate(StockHelper.Now);
                // The date comes from StockHelper.Now turned into a date value, so the list holds
                // only that day's orders, filtered by strategy and fund and sliced by OrderPager.
                SequenceDynamicSource = StrategyManager.GetSequenceOrder(_strategyNo, -1, OrderPager, _fundID, date);

                // One in-place refresh pass runs right after the load, without waiting for the
                // first timer tick.
                RefreshOrder(this, EventArgs.Empty);

                LoadingVisibility = Visibility.Collapsed;
            }, ref _orderCTS);
        }

        /// <summary>
        /// 启动计时器
        /// </summary>
        private void StartTimer()
        {
            // Stopping first means repeated calls, for example from visibility changes, never
            // leave two timers calling RefreshOrder.
            StopTimer();
            if (_timerInterval <= 0) return; //不刷新

            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromSeconds(_timerInterval);
            // The tick handler is the same RefreshOrder that BindList calls, which is why it has
            // an (object, EventArgs) signature.
            _timer.Tick += RefreshOrder;
            _timer.Start();
        }

        /// <summary>
        /// 关闭计时器
        /// </summary>
        private void StopTimer()
        {
            if (_timer != null)
            {
                _timer.Stop();
                // Clearing the reference matters, because other members treat a null _timer as
                // "not running".
                _timer = null;
            }
        }

        /// <summary>
        /// 定时刷新算法单
        /// </summary>
        /// <param name="sender">事件成员</param>
        /// <param name="e">自定义事件参数</param>
        private void RefreshOrder(object sender, EventArgs e)
        {
            if (SequenceDynamicSource != null)
            {
                // No server query is made when every row has ended or the page is empty.
                if (SequenceDynamicSource.Count(item => !item.IsEnd) > 0)
                {
                    TaskHelper.Run(() =>
                    {
                        int date = DateTimeUtils.GetDate(StockHelper.Today);
                        // Same query and pager as BindList, so it returns the same page of orders
                        // for updating the rows in place.
                        ObservableCollection<DynamicOrder> query = StrategyManager.GetSequenceOrder(_strategyNo, -1, OrderPager, _fundID, date);
                        if (query != null)
                        {
                            ThreadDispatcher.Invoke(() =>
                            {
                                // Only existing rows are updated, matched by TradeNo. Orders in
                                // the new result that are not already shown are ignored, and rows
                                // missing from the result keep their old values.
                                foreach (DynamicOrder item in SequenceDynamicSource)
                                {
                                    //获取符合条件列表项
                                    DynamicOrder order = query.FirstOrDefault(p => p.TradeNo == item.TradeNo);
                                    if (order != null)
                                    {
                                        item.BsFlag = order.BsFlag;
                                        item.OrderQuantity = order.OrderQuantity;
                                        item.HasOrderedQuantity = order.HasOrderedQuantity;
                                        item.FinishProcess = order.FinishProcess;
                                        item.ParentOrderID = order.ParentOrderID;

                                        item.Status = order.Status;
                                        item.StatusText = StockHelper.GetDynamicStatus(order.Status);
                                        item.StartTime = order.StartTime;
                                        item.EndTime = order.EndTime;
                                    }
                                }
                            });
                        }
                    }, ref _stockCTS);
                }
            }
        }

        /// <summary>
        /// 刷新当前页
        /// </summary>
        /// <param name="type">刷新类型</param>
        private void RefreshPage(string type)
        {
            // Only an empty or null payload reloads the page. DeleteOrder publishes null for this.
            if (string.IsNullOrEmpty(type)) BindData();
        }

        /// <summary>
        /// 停止算法单
        /// </summary>
        private void StopOrder()
        {
            if (SequenceDynamicSource != null)
            {
                // Only rows that are both ticked and have their button enabled can be stopped. The
                // LINQ query is deferred and is evaluated again when the loop below enumerates it.
                var query = SequenceDynamicSource.Where(p => p.IsSelected && p.IsButtonEnabled);
                if (query.Count() <= 0)
                {
                    WindowManager.ShowMessage("请选择已启动的算法单");
                    return;
                }

                if (WindowManager.Confirm("确认停止选中算法单？"))
                {
                    IsOrderEnabled = false;
                    TaskHelper.Run(() =>
                    {
                        List<string> errorList = new List<string>();
                        foreach (DynamicOrder item in query)
                        {
                            // Each order is sent as a Stop request keyed by strategy, substrategy,
                            // trade number, parameter ID, parent order ID and stock. All remaining
                            // order parameters are passed as empty strings or zero.
                            DataResult result = StockApi.AddSequenceDynamicOrder(item.StrategyNo, item.SubstrategyNo, item.TradeNo, item.ParamID, _fundID, "0",
                                WapExec.Stop, WapType.None, item.ParentOrderID,
                                item.StockCode, item.Market, item.StockType,
                                "", "", "", 0, 0M, 0M, 0, 0, 0, 0M, 0, 0M, 0, 0, 0, 0M, 0, 0M, 0M, 0M, 0, 0, 0, 0, 0);

                            //是否停止成功
                            string content = string.Empty;
                            // A failure does not stop the loop. Each order gets its own log entry,
                            // and failures are collected for one message at the end.
                            if (!result.IsSuccess)
                            {
                                content = string.Format("停止算法单({0})失败：{1}", item.TradeNo, result.Error);
                                errorList.Add(content);
                            }
                            else content = string.Format("停止算法单({0})成功", item.TradeNo);

                            //加入操作日志
                            StockManager.AddOperationLog(new StockLog { StrategyNo = item.StrategyNo, TradeNo = item.TradeNo, Content = content }, _fundID);
                        }

                        // One combined list of failures, or one success message, is shown after
                        // all orders have been processed.
                        if (errorList.Count > 0)
                            WindowManager.ShowMessage(errorList);
                        else WindowManager.ShowMessage("停止算法单成功");
                        IsOrderEnabled = true;
                    });
                }
            }
        }

        /// <summary>
        /// 删除时序算法单
        /// </summary>
        private void DeleteOrder()
        {
            if (SequenceDynamicSource == null)
            {
                WindowManager.ShowMessage("请选择算法单");
                return;
            }
            var query = SequenceDynamicSource.Where(item => item.IsSelected);
            if (query.Count() <= 0)
            {
                WindowManager.ShowMessage("请选择算法单");
                return;
            }
            // If any selected order has status "1", the whole batch is refused and nothing is
            // deleted.
            if (query.Count(item => item.Status == "1") > 0)
            {
                WindowManager.ShowMessage("选中算法单正在运行，不能删除");
                return;
            }

            if (WindowManager.Confirm("确认删除选中算法单？ ", "确认删除"))
            {
                IsOrderEnabled = false;
                TaskHelper.Run(() =>
                {
                    int deleteCount = 0;
                    List<string> errorList = new List<string>();
                    foreach (DynamicOrder item in query)
                    {
                        string content = string.Empty;
                        // Each order is deleted by trade number and fund ID. The other arguments
                        // are empty strings.
                        DataResult result = StockApi.DeleteStrategyPosition(item.TradeNo, "", "", _fundID, "");
                        if (!result.IsSuccess)
                        {
                            content = string.Format("删除算法单({0})失败：{1}", item.TradeNo, result.Error);
                            errorList.Add(content);
                        }
                        else
                        {
                            content = string.Format("删除算法单({0})成功", item.TradeNo);
                            deleteCount++;
                        }

                        //加入操作日志
                        StockManager.AddOperationLog(new StockLog { StrategyNo = item.StrategyNo, TradeNo = item.TradeNo, Content = content }, _fundID);
                    }

                    // Failures are reported together. Nothing is shown when every deletion
                    // succeeds, because the list reload follows instead.
                    if (errorList.Count > 0)
                        WindowManager.ShowMessage(errorList);

                    // Publishing null reaches RefreshPage, which calls BindData and reloads page
                    // 0. This happens only if at least one deletion succeeded.
                    if (deleteCount > 0)
                        ServiceProvider.GetEvent<SequenceDynamicRefreshEvent>().Publish(null);

                    IsOrderEnabled = true;
                });
            }
        }

        /// <summary>
        /// 新增算法单
        /// </summary>
        private void AddOrder()
        {
            // The window is fetched or created under the key "AddSequenceDynamic" at 685 by 400,
            // and it gets a new add view for this strategy and fund on every call.
            Popup win = WindowManager.GetOrCreateWindow("AddSequenceDynamic", "新增算法", 685, 400);
            win.ControlContent = new AddSequenceDynamicView(_strategyNo, _fundID);
            win.Show(false);
        }

        /// <summary>
        /// 全部选中或不选中
        /// </summary>
        /// <param name="isChecked">是否选中</param>
        private void CheckAll(bool isChecked)
        {
            // Ticking "select all" before any page has loaded does nothing.
            if (SequenceDynamicSource != null)
            {
                foreach (DynamicOrder item in SequenceDynamicSource)
                {
                    item.IsSelected = isChecked;
                }
            }
        }

        /// <summary>
        /// 查看详情
        /// </summary>
        /// <param name="tradeNo">算法编号</param>
        private void ViewDetail(int tradeNo)
        {
            // If tradeNo is not on the current page, CurrentOrder becomes null, and the detail
            // panel is still opened.
            CurrentOrder = SequenceDynamicSource.FirstOrDefault(item => item.TradeNo == tradeNo);
            IsDetailOpen = true;
        }
        #endregion
    }
}
