/*
 * Runs actions on the thread pool and logs their exceptions, so the returned tasks finish without
 * fault. The overload taking cts cancels the previous token and stores a new one, so that an
 * earlier run that has not yet started is dropped.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Quant.Core;

namespace Quant.Framework
{
    /// <summary>
    /// 后台任务：异常记入日志
    /// </summary>
    public static class TaskHelper
    {
        /// <summary>
        /// 后台执行
        /// </summary>
        public static Task Run(Action action)
        {
            return Task.Run(() => Execute(action));
        }

        /// <summary>
        /// 后台执行，并取消同一 cts 上一次尚未开始的执行
        /// </summary>
        public static Task Run(Action action, ref CancellationTokenSource cts)
        {
            // Cancelling only stops a task that has not started, because the token is not passed
            // into the action, so an action already running continues.
            if (cts != null) cts.Cancel();
            cts = new CancellationTokenSource();
            return Task.Run(() => Execute(action), cts.Token);
        }

        private static void Execute(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                LogHelper.Error("后台任务出错", ex);
            }
        }
    }
}
