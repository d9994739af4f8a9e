/*
 * Base for objects that raise PropertyChanged; derived setters call Set, which stores the value
 * and then goes through the overridable RaisePropertyChanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Quant.Common.ViewModels
{
    /// <summary>
    /// 属性改变时通知界面的对象
    /// </summary>
    public class NotifyObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 通知属性已改变
        /// </summary>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // Copying the event to a local keeps it from turning null between the check and the
            // call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 赋值并通知
        /// </summary>
        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Notifies even when the new value equals the old one.
            field = value;
            RaisePropertyChanged(propertyName);
        }
    }
}
