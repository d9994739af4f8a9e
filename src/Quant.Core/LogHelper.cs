/*
 * Sends error messages, tagged "Error", to whatever handlers are subscribed to LogEvent, and
 * writes them with a timestamp to standard error when there are none.
 */
using System;

namespace Quant.Core
{
    /// <summary>
    /// 日志帮助类：每条日志交给 LogEvent 的订阅者
    /// </summary>
    public static class LogHelper
    {
        /// <summary>
        /// 日志事件（类型，内容）
        /// </summary>
        public static event LogEventHandler LogEvent;

        /// <summary>
        /// 记录错误
        /// </summary>
        public static void Error(string message)
        {
            Write("Error", message);
        }

        /// <summary>
        /// 记录错误及异常
        /// </summary>
        public static void Error(string message, Exception e)
        {
            // The exception is appended on a new line through its ToString, which includes its
            // type, message and stack trace.
            Write("Error", e == null ? message : message + Environment.NewLine + e);
        }

        private static void Write(string type, string msg)
        {
            // Copying the delegate first means a handler that unsubscribes between the null check
            // and the call cannot cause a NullReferenceException.
            LogEventHandler handler = LogEvent;
            if (handler != null)
            {
                handler(type, msg);
            }
            else
            {
                Console.Error.WriteLine("[{0}] {1:yyyy-MM-dd HH:mm:ss} {2}", type, DateTime.Now, msg);
            }
        }
    }
}
