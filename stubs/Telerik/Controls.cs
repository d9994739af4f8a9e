// 代替 Telerik UI for WPF 的 Telerik.Windows.Controls：只有 DynamicTrade 的代码与 XAML 用到的控件，派生自最接近的 WPF 控件
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// 表格
    /// </summary>
    public class RadGridView : DataGrid { }

    /// <summary>
    /// 按钮
    /// </summary>
    public class RadButton : Button { }

    /// <summary>
    /// 时间选择框：输入 HH:mm:ss，失去焦点时得出当天的时间
    /// </summary>
    public class RadTimePicker : TextBox
    {
        public static readonly DependencyProperty SelectedValueProperty = DependencyProperty.Register("SelectedValue", typeof(DateTime?), typeof(RadTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((RadTimePicker)d).Text = e.NewValue == null ? "" : ((DateTime)e.NewValue).ToString("HH:mm:ss")));

        /// <summary>
        /// 选中时间
        /// </summary>
        public DateTime? SelectedValue { get { return (DateTime?)GetValue(SelectedValueProperty); } set { SetValue(SelectedValueProperty, value); } }

        /// <summary>
        /// Unlike Telerik's picker, which has a drop-down of times, this TextBox stub only parses
        /// typed text, and only when focus leaves.
        /// </summary>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            DateTime time;
            SelectedValue = DateTime.TryParse(Text, out time) ? DateTime.Today + time.TimeOfDay : (DateTime?)null;
        }
    }
}
