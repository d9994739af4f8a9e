/*
 * Starts the trading shell: it installs a WPF dispatcher synchronization context and a validation
 * error template, logs in to the counter through AccountManager using app settings, starts the
 * market-data ApiService, then shows a window with one tab per algorithm view. A failed login ends
 * Main at once, while a failed quote connection only shows a message and startup goes on. When the
 * window closes, it logs out and disconnects the quote service.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using Quant.Common;
using Quant.Framework;
using Quant.Framework.ViewModels;
using Quant.Services;
using Quant.Strategies.DynamicTrade.Views;
using Quant.UnifiedApi;

namespace Quant.Shell
{
    /// <summary>
    /// 程序入口：读设置，登录柜台、连接行情，以标签页显示盘口与时序算法单
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF windows and controls require an STA thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            var settings = ConfigurationManager.AppSettings;
            var app = new Application();
            //视图在 Run 之前建立：先设好界面线程的同步上下文，UIThread 订阅的事件才投递到界面线程
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(app.Dispatcher));
            //校验错误（如新增算法单的输入检查）显示在出错控件的下方
            Validation.ErrorTemplateProperty.OverrideMetadata(typeof(Control), new FrameworkPropertyMetadata(CreateErrorTemplate()));

            // int.Parse throws on a missing or non-numeric CounterPort, ending startup before any
            // window appears.
            DataResult login = AccountManager.Login(settings["CounterAddress"], int.Parse(settings["CounterPort"]), settings["Account"], settings["Password"]);
            if (!login.IsSuccess)
            {
                // On failure, Main returns without running the application or building any tab.
                WindowManager.ShowMessage("登录失败：" + login.Error, "", true);
                return;
            }
            ApiService quote = MarketManager.ApiService;
            // ConnectByStatic runs only if Create succeeded; a failed Create or a nonzero connect
            // result shows the same message, and the window still opens without quotes.
            if (!quote.Create(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings["QuoteDataPath"]), null, IntPtr.Zero, null, IntPtr.Zero, false, true)
                || quote.ConnectByStatic(settings["QuoteAddress"], int.Parse(settings["QuotePort"]), settings["Account"], settings["Password"], "", 0, SipMarketApi.UI_LOGIN_NORMAL, 10) != 0)
                WindowManager.ShowMessage("行情连接失败", "", true);

            var tabs = new TabControl();
            // AddTab sets the static NewTabModel just before building each view, so each tab's
            // model is set and read in turn; QuoteStrategyNo and SequenceStrategyNo must parse as
            // integers.
            AddTab(tabs, "盘口算法", settings["QuoteStrategyNo"], () => new QuoteDynamicView());
            AddTab(tabs, "时序算法", settings["SequenceStrategyNo"], () => new SequenceDynamicView());
            // Run blocks until the window closes; the logout and disconnect below then run on this
            // same thread.
            app.Run(new Window { Title = "算法交易", Width = 1000, Height = 700, Content = tabs });

            AccountManager.Logout();
            quote.Disconnect();
        }

        /// <summary>
        /// 校验错误模板：红框，框下显示第一条错误信息
        /// </summary>
        private static ControlTemplate CreateErrorTemplate()
        {
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BorderBrushProperty, Brushes.Red);
            border.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            border.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            // AdornedElementPlaceholder marks where the control with the error sits, so the red
            // border wraps it.
            border.AppendChild(new FrameworkElementFactory(typeof(AdornedElementPlaceholder)));
            var message = new FrameworkElementFactory(typeof(TextBlock));
            message.SetValue(TextBlock.ForegroundProperty, Brushes.Red);
            message.SetValue(TextBlock.BackgroundProperty, Brushes.White);
            message.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            // The message does not take hit tests, so clicks on it reach whatever lies beneath.
            message.SetValue(UIElement.IsHitTestVisibleProperty, false);
            // The template's data context is the control's validation error collection, so this
            // shows only the first error's content.
            message.SetBinding(TextBlock.TextProperty, new Binding("[0].ErrorContent"));
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.AppendChild(border);
            panel.AppendChild(message);
            return new ControlTemplate(typeof(Control)) { VisualTree = panel };
        }

        /// <summary>
        /// 添加标签页：先设好标签模型（策略编号、资金账号）再建视图
        /// </summary>
        private static void AddTab(TabControl tabs, string header, string strategyNo, Func<UserControl> createView)
        {
            // ToList makes a new list for each tab's model from the fund IDs known after login.
            TabViewModel.NewTabModel = new TabModel { Param = int.Parse(strategyNo), Accounts = AccountManager.FundIDs.ToList() };
            tabs.Items.Add(new TabItem { Header = header, Content = createView() });
        }
    }
}
