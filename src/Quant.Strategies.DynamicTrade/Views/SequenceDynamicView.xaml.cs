/*
 * Code-behind that only loads the XAML and sets a new SequenceDynamicViewModel, given this view,
 * as the data context.
 */
using System.Windows.Controls;
using Quant.Framework;
using Quant.Strategies.DynamicTrade.ViewModels;
using Telerik.Windows.Controls;

namespace Quant.Strategies.DynamicTrade.Views
{
    /// <summary>
    /// SequenceDynamicView.xaml 的交互逻辑
    /// </summary>
    public partial class SequenceDynamicView : UserControl
    {
        public SequenceDynamicView()
        {
            InitializeComponent();

            this.DataContext = new SequenceDynamicViewModel(this);
        }
    }
}
