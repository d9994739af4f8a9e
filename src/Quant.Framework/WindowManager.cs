/*
 * Shows message and confirm boxes and keeps named popup windows so that each name has at most one
 * open window. A popup's entry is dropped when it closes, so the next GetOrCreateWindow call for
 * that name builds a fresh window.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Quant.Framework
{
    /// <summary>
    /// 窗口管理：消息框、确认框、按名称管理的弹出窗口
    /// </summary>
    public static class WindowManager
    {
        #region Fields
        private static readonly Dictionary<string, Popup> _windows = new Dictionary<string, Popup>();
        #endregion

        #region Methods
        /// <summary>
        /// 显示消息（可在后台线程调用）
        /// </summary>
        /// <param name="message">消息</param>
        /// <param name="title">标题</param>
        /// <param name="isError">是否错误</param>
        public static void ShowMessage(string message, string title = "", bool isError = false)
        {
            // An empty title falls back to "提示"; the box goes through ThreadDispatcher, which
            // blocks the calling thread until the user closes it.
            ThreadDispatcher.Invoke(() => MessageBox.Show(message, string.IsNullOrEmpty(title) ? "提示" : title, MessageBoxButton.OK, isError ? MessageBoxImage.Error : MessageBoxImage.Information));
        }

        /// <summary>
        /// 显示多条消息，每条一行
        /// </summary>
        /// <param name="messages">消息</param>
        public static void ShowMessage(IEnumerable<string> messages)
        {
            // Uses the default title and the information icon.
            ShowMessage(string.Join(Environment.NewLine, messages));
        }

        /// <summary>
        /// 确认
        /// </summary>
        /// <param name="message">消息</param>
        /// <param name="title">标题</param>
        /// <returns>是否确认</returns>
        public static bool Confirm(string message, string title = "确认")
        {
            // Unlike ShowMessage this is not dispatched, so it runs on the calling thread.
            return MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        /// <summary>
        /// 取得指定名称的弹出窗口，没有时新建
        /// </summary>
        /// <param name="name">窗口名称</param>
        /// <param name="title">标题</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        public static Popup GetOrCreateWindow(string name, string title, int width, int height)
        {
            Popup win;
            // An existing window is returned as it is; title, width and height are only used when
            // a new one is built.
            if (!_windows.TryGetValue(name, out win))
            {
                // The owner is the main window, so the popup centres on it and Application.Current
                // must be set.
                win = new Popup { Title = title, Width = width, Height = height, Owner = Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner };
                win.Closed += (s, e) => _windows.Remove(name);
                _windows[name] = win;
            }
            return win;
        }

        /// <summary>
        /// 关闭指定名称的弹出窗口（可在后台线程调用）
        /// </summary>
        /// <param name="name">窗口名称</param>
        public static void CloseWindow(string name)
        {
            // An unknown name does nothing; Close fires the Closed handler that removes the entry.
            ThreadDispatcher.Invoke(() =>
            {
                Popup win;
                if (_windows.TryGetValue(name, out win)) win.Close();
            });
        }
        #endregion
    }
}
