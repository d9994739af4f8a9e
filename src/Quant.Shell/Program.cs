using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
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
        [STAThread]
        public static void Main()
        {
            var settings = ConfigurationManager.AppSettings;
            var app = new Application();

            DataResult login = AccountManager.Login(settings["CounterAddress"], int.Parse(settings["CounterPort"]), settings["Account"], settings["Password"]);
            if (!login.IsSuccess)
            {
                WindowManager.ShowMessage("登录失败：" + login.Error, "", true);
                return;
            }
            ApiService quote = MarketManager.ApiService;
            if (!quote.Create(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings["QuoteDataPath"]), null, IntPtr.Zero, null, IntPtr.Zero, false, true)
                || quote.ConnectByStatic(settings["QuoteAddress"], int.Parse(settings["QuotePort"]), settings["Account"], settings["Password"], "", 0, 0, 10) != 0)
                WindowManager.ShowMessage("行情连接失败", "", true);

            var tabs = new TabControl();
            AddTab(tabs, "盘口算法", settings["QuoteStrategyNo"], () => new QuoteDynamicView());
            AddTab(tabs, "时序算法", settings["SequenceStrategyNo"], () => new SequenceDynamicView());
            app.Run(new Window { Title = "算法交易", Width = 1000, Height = 700, Content = tabs });

            AccountManager.Logout();
            quote.Disconnect();
        }

        /// <summary>
        /// 添加标签页：先设好标签模型（策略编号、资金账号）再建视图
        /// </summary>
        private static void AddTab(TabControl tabs, string header, string strategyNo, Func<UserControl> createView)
        {
            TabViewModel.NewTabModel = new TabModel { Param = int.Parse(strategyNo), Accounts = AccountManager.FundIDs.ToList() };
            tabs.Items.Add(new TabItem { Header = header, Content = createView() });
        }
    }
}
