/*
 * View model base that adds INotifyDataErrorInfo to NotifyObject: one error message per property
 * is kept in a dictionary, and a property change through RaisePropertyChanged clears that
 * property's error first. Because of that, ShowError must be called after the property's value is
 * set, or setting the value wipes the error just shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Quant.Common.ViewModels;

namespace Quant.Framework.ViewModels
{
    /// <summary>
    /// 视图模型基类：属性改变通知；属性的错误显示在绑定该属性的控件上
    /// </summary>
    public class BaseViewModel : NotifyObject, INotifyDataErrorInfo
    {
        #region Fields
        /// <summary>
        /// Property name to its single current error; ShowError replaces rather than appends.
        /// </summary>
        private readonly Dictionary<string, string> _errors = new Dictionary<string, string>();
        #endregion

        #region Events
        /// <summary>
        /// 属性的错误已改变
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        #endregion

        #region Properties
        /// <summary>
        /// 是否有错误
        /// </summary>
        public bool HasErrors { get { return _errors.Count > 0; } }
        #endregion

        #region Methods
        /// <summary>
        /// 通知属性已改变，并清除该属性的错误
        /// </summary>
        /// <param name="propertyName">属性名</param>
        protected override void RaisePropertyChanged(string propertyName)
        {
            RemoveError(propertyName);
            base.RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// 在绑定属性的控件上显示错误，错误为空时清除
        /// </summary>
        /// <param name="propertyName">属性名</param>
        /// <param name="error">错误</param>
        protected void ShowError(string propertyName, string error)
        {
            if (string.IsNullOrEmpty(error)) RemoveError(propertyName);
            else
            {
                _errors[propertyName] = error;
                // ErrorsChanged makes bound controls call GetErrors again for this property.
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 清除属性的错误
        /// </summary>
        /// <param name="propertyName">属性名</param>
        protected void RemoveError(string propertyName)
        {
            // Raises ErrorsChanged only when an error was actually removed, so clearing a property
            // that had none stays silent.
            if (_errors.Remove(propertyName)) ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 取属性的错误
        /// </summary>
        /// <param name="propertyName">属性名</param>
        public IEnumerable GetErrors(string propertyName)
        {
            string error;
            // A null name (whole-object errors) or a property without an error returns null;
            // otherwise a one-element array.
            return propertyName != null && _errors.TryGetValue(propertyName, out error) ? new[] { error } : null;
        }
        #endregion
    }
}
