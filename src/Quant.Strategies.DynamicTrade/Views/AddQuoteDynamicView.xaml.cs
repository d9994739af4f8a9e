/*
 * Code-behind for the add order-book order view. It creates AddQuoteDynamicViewModel with itself,
 * the strategy number and the fund ID, then focuses stockBox once loaded.
 */
using System.Windows;
using System.Windows.Controls;
using Quant.Common.Models;
using Quant.Services;
using Quant.Strategies.DynamicTrade.ViewModels;

namespace Quant.Strategies.DynamicTrade.Views
{
    /// <summary>
    /// AddQuoteDynamicView.xaml 的交互逻辑
    /// </summary>
    public partial class AddQuoteDynamicView : UserControl
    {
        public AddQuoteDynamicView(int strategyNo, string fundID)
        {
            InitializeComponent();
            // The view passes itself so that the view model can move focus to its timePicker.
            this.DataContext = new AddQuoteDynamicViewModel(this, strategyNo, fundID);
            this.Loaded += AddQuoteDynamicView_Loaded;
        }

        void AddQuoteDynamicView_Loaded(object sender, RoutedEventArgs e)
        {
            stockBox.Focus();  //设置默认焦点
        }
    }
}
