/*
 * Holds one static Prism EventAggregator, and GetEvent forwards to it so that publishers and
 * subscribers receive the same event instance.
 */
using Microsoft.Practices.Prism.Events;

namespace Quant.Framework
{
    /// <summary>
    /// 全局服务：进程内唯一的事件聚合器
    /// </summary>
    public static class ServiceProvider
    {
        private static readonly EventAggregator _eventAggregator = new EventAggregator();

        /// <summary>
        /// 取事件（同一类型始终为同一实例）
        /// </summary>
        public static TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            return _eventAggregator.GetEvent<TEventType>();
        }
    }
}
