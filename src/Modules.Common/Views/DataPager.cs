/*
 * Pager made of a previous button, a text block and a next button laid out in a row. The control
 * is its own multi-value converter. The text binds to PageInfo.PageIndex and TotalCount so that
 * either change refreshes it, but Convert reads PageInfo directly instead of using the bound
 * values. Button clicks compute the target page and call PageInfo.GoTo only when that page exists.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Quant.Common.ViewModels;

namespace Quant.Modules.Common.Views
{
    /// <summary>
    /// 分页控件：上一页、下一页与页码，翻页时调用 PageInfo.GoTo
    /// </summary>
    public class DataPager : StackPanel, IMultiValueConverter
    {
        #region Fields
        /// <summary>
        /// 分页
        /// </summary>
        public static readonly DependencyProperty PageInfoProperty = DependencyProperty.Register("PageInfo", typeof(PageInfo), typeof(DataPager));
        #endregion

        #region Properties
        /// <summary>
        /// 分页
        /// </summary>
        public PageInfo PageInfo { get { return (PageInfo)GetValue(PageInfoProperty); } set { SetValue(PageInfoProperty, value); } }
        #endregion

        #region Constructors
        /// <summary>
        /// 构造函数
        /// </summary>
        public DataPager()
        {
            Orientation = Orientation.Horizontal;
            var text = new TextBlock { Margin = new Thickness(8, 0, 8, 0), VerticalAlignment = VerticalAlignment.Center };
            // Both bindings use this control as their source, so replacing PageInfo, or changing
            // its PageIndex or TotalCount, reruns Convert.
            var binding = new MultiBinding { Converter = this };
            binding.Bindings.Add(new Binding("PageInfo.PageIndex") { Source = this });
            binding.Bindings.Add(new Binding("PageInfo.TotalCount") { Source = this });
            text.SetBinding(TextBlock.TextProperty, binding);
            Children.Add(CreateButton("上一页", -1));
            Children.Add(text);
            Children.Add(CreateButton("下一页", 1));
        }
        #endregion

        #region Methods
        private Button CreateButton(string content, int step)
        {
            var button = new Button { Content = content };
            button.Click += (s, e) =>
            {
                // With no PageInfo the index is -1, so the range check below rejects it and the
                // click does nothing.
                int index = PageInfo == null ? -1 : PageInfo.PageIndex + step;
                // Valid targets are 0 through PageCount - 1, so "previous" on the first page and
                // "next" on the last page are ignored.
                if (index >= 0 && index < PageCount(PageInfo)) PageInfo.GoTo(index);
            };
            return button;
        }

        private static int PageCount(PageInfo pager)
        {
            // This is ceiling division with PageSize assumed positive: 25 items at 10 per page
            // give (25 + 9) / 10 = 3, and 0 items give 0, raised to 1 by Math.Max.
            return Math.Max(1, (pager.TotalCount + pager.PageSize - 1) / pager.PageSize);
        }

        /// <summary>
        /// 页码文字：第几页/共几页，共几条
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The page number is shown 1-based; index 0 of 25 items at 10 per page reads "第 1/3
            // 页，共 25 条".
            return PageInfo == null ? "" : string.Format("第 {0}/{1} 页，共 {2} 条", PageInfo.PageIndex + 1, PageCount(PageInfo), PageInfo.TotalCount);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The text is display-only, so conversion back is refused.
            throw new NotSupportedException();
        }
        #endregion
    }
}
