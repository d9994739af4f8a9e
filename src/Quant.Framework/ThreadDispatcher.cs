/*
 * Runs an action synchronously on the WPF application's dispatcher thread.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace Quant.Framework
{
    /// <summary>
    /// 界面线程调度
    /// </summary>
    public static class ThreadDispatcher
    {
        /// <summary>
        /// 在界面线程上执行（已在界面线程上时直接执行）
        /// </summary>
        /// <param name="action">操作</param>
        public static void Invoke(Action action)
        {
            Dispatcher dispatcher = Application.Current?.Dispatcher;
            // With no Application (dispatcher null), or when already on that thread, the action
            // runs directly on the caller's thread.
            if (dispatcher == null || dispatcher.CheckAccess()) action();
            else dispatcher.Invoke(action);
        }
    }
}
