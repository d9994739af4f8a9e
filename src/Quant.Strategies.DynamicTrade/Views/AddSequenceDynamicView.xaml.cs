/*
 * Code-behind for the add sequence order view. It sets a new AddSequenceDynamicViewModel, given
 * this view, the strategy number and the fund ID, as the data context, then moves keyboard focus
 * to stockBox when the control has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using Quant.Common.Models;
using Quant.Services;
using Quant.Strategies.DynamicTrade.ViewModels;
using Telerik.Windows.Controls;

namespace Quant.Strategies.DynamicTrade.Views
{
    /// <summary>
    /// AddSequenceDynamicView.xaml 的交互逻辑
    /// </summary>
    public partial class AddSequenceDynamicView : UserControl
    {
        public AddSequenceDynamicView(int strategyNo, string fundID)
        {
            InitializeComponent();

            this.DataContext = new AddSequenceDynamicViewModel(this, strategyNo, fundID);
            this.Loaded += AddSequenceDynamicView_Loaded;
        }

        void AddSequenceDynamicView_Loaded(object sender, RoutedEventArgs e)
        {
            stockBox.Focus();  //设置默认焦点
        }
    }
}
