/*
 * Code-behind for the advanced settings panel. It passes the fixed quantity and the
 * random-quantity flag straight into a new SequenceDynamicAdvancedSettingViewModel, which becomes
 * the data context.
 */
using System.Windows.Controls;
using Quant.Strategies.DynamicTrade.ViewModels;

namespace Quant.Strategies.DynamicTrade.Views
{
    /// <summary>
    /// SequenceDynamicAdvancedSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class SequenceDynamicAdvancedSettingView : UserControl
    {
        public SequenceDynamicAdvancedSettingView(decimal fixedQuantity, bool isRandomQuantityEnabled)
        {
            InitializeComponent();

            this.DataContext = new SequenceDynamicAdvancedSettingViewModel(fixedQuantity, isRandomQuantityEnabled);
        }
    }
}
