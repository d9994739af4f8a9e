/*
 * Code-behind that builds a QuoteDynamicViewModel, given this view, as the data context and hooks
 * the shared grid-loaded handler onto gridParam.
 */
using System.Windows.Controls;
using Quant.Framework;
using Quant.Strategies.DynamicTrade.ViewModels;
using Telerik.Windows.Controls;

namespace Quant.Strategies.DynamicTrade.Views
{
    public partial class QuoteDynamicView : UserControl
    {
        public QuoteDynamicView()
        {
            InitializeComponent();

            this.DataContext = new QuoteDynamicViewModel(this);
            gridParam.Loaded += Quant.Windows.EventHelper.GridViewLoaded;
        }
    }
}
