/*
 * Dropdown view model. ComboBoxItemModel pairs a display text with a value. In ComboBoxModel,
 * _selectedIndex is the only selection state: SelectedItem and SelectedValue are computed from it,
 * and setting either one goes through SelectedIndex. That setter raises change notifications for
 * all three properties and then SelectedIndexChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Quant.Common.ViewModels;

namespace Quant.Framework.ViewModels
{
    /// <summary>
    /// 下拉框选项
    /// </summary>
    public class ComboBoxItemModel
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// 下拉框选中项改变事件参数
    /// </summary>
    public class SelectedIndexChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// 下拉框：选项与选中项（未选中时 SelectedIndex 为 -1）
    /// </summary>
    public class ComboBoxModel : NotifyObject
    {
        private int _selectedIndex = -1;

        /// <summary>
        /// 选中项改变
        /// </summary>
        public event EventHandler<SelectedIndexChangedEventArgs> SelectedIndexChanged;

        /// <summary>
        /// 选项
        /// </summary>
        public ObservableCollection<ComboBoxItemModel> Items { get; } = new ObservableCollection<ComboBoxItemModel>();

        /// <summary>
        /// 选中项序号
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // Setting the index it already has raises no notifications and no event.
                if (_selectedIndex == value) return;
                _selectedIndex = value;
                RaisePropertyChanged("SelectedIndex");
                RaisePropertyChanged("SelectedItem");
                RaisePropertyChanged("SelectedValue");
                EventHandler<SelectedIndexChangedEventArgs> handler = SelectedIndexChanged;
                if (handler != null) handler(this, new SelectedIndexChangedEventArgs());
            }
        }

        /// <summary>
        /// 选中项
        /// </summary>
        public ComboBoxItemModel SelectedItem
        {
            // An index of -1 or one beyond the current items yields null.
            get { return _selectedIndex >= 0 && _selectedIndex < Items.Count ? Items[_selectedIndex] : null; }
            // IndexOf returns -1 for null or for an item not in the list, which clears the
            // selection.
            set { SelectedIndex = Items.IndexOf(value); }
        }

        /// <summary>
        /// 选中项的值（设为没有的值时不选中）
        /// </summary>
        public string SelectedValue
        {
            get { return SelectedItem == null ? null : SelectedItem.Value; }
            // The first item with a matching value is chosen, and a value with no match sets -1,
            // clearing the selection.
            set { SelectedIndex = Items.ToList().FindIndex(item => item.Value == value); }
        }

        /// <summary>
        /// 添加选项
        /// </summary>
        public void Add(string text, string value)
        {
            // Adding items does not change SelectedIndex and raises no selection notifications.
            Items.Add(new ComboBoxItemModel { Text = text, Value = value });
        }
    }
}
