/*
 * Attached property that runs a command, with a null parameter, whenever a Selector's selection
 * changes, plus a Loaded handler that makes a DataGrid read-only. The SelectionChanged handler is
 * added only when the property goes from null to a command, and it looks the command up when the
 * event fires, so replacing the command takes effect without another subscription. Setting it on
 * an element that is not a Selector throws InvalidCastException.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Quant.Windows
{
    /// <summary>
    /// 视图事件帮助
    /// </summary>
    public static class EventHelper
    {
        #region Fields
        /// <summary>
        /// 选择改变时执行的命令（附加属性）
        /// </summary>
        public static readonly DependencyProperty SelectionChangedCommandProperty = DependencyProperty.RegisterAttached("SelectionChangedCommand", typeof(ICommand), typeof(EventHelper),
            new PropertyMetadata(null, (d, e) => { if (e.OldValue == null) ((Selector)d).SelectionChanged += (s, a) => GetSelectionChangedCommand(d)?.Execute(null); }));
        #endregion

        #region Methods
        public static ICommand GetSelectionChangedCommand(DependencyObject d) { return (ICommand)d.GetValue(SelectionChangedCommandProperty); }

        public static void SetSelectionChangedCommand(DependencyObject d, ICommand value) { d.SetValue(SelectionChangedCommandProperty, value); }

        /// <summary>
        /// 表格加载：设为只读（不显示新增行、不能用删除键删行；单元格模板中的选中框仍可点）
        /// </summary>
        /// <param name="sender">表格</param>
        /// <param name="e">事件参数</param>
        public static void GridViewLoaded(object sender, RoutedEventArgs e)
        {
            ((DataGrid)sender).IsReadOnly = true;
        }
        #endregion
    }
}
