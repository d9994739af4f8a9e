// Stands in for Prism's event aggregator (Microsoft.Practices.Prism.Events): the members the program calls.
// As in Prism, subscribers are held by weak reference. A UIThread subscriber that subscribed on a UI thread (an STA
// thread with a synchronization context) is called later on that thread, posted there; any other subscriber is called
// at once on the publishing thread.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace Microsoft.Practices.Prism.Events
{
    /// <summary>
    /// 订阅者在哪个线程上收到事件
    /// </summary>
    public enum ThreadOption
    {
        PublisherThread,
        UIThread
    }

    /// <summary>
    /// 事件基类
    /// </summary>
    public abstract class EventBase
    {
    }

    /// <summary>
    /// 带负载的事件
    /// </summary>
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public void Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            SynchronizationContext uiContext = threadOption == ThreadOption.UIThread && Thread.CurrentThread.GetApartmentState() == ApartmentState.STA
                ? SynchronizationContext.Current : null;
            lock (_subscriptions) _subscriptions.Add(new Subscription(action, uiContext));
        }

        public void Publish(TPayload payload)
        {
            var actions = new List<Action<TPayload>>();
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s =>
                {
                    Action<TPayload> action = s.GetAction();
                    if (action != null) actions.Add(action);
                    return action == null;
                });
            }
            foreach (Action<TPayload> action in actions) action(payload);
        }

        /// <summary>
        /// 订阅：实例方法只弱引用其对象，对象回收后订阅随之失效；有界面线程上下文时投递到界面线程调用
        /// </summary>
        private sealed class Subscription
        {
            private readonly Action<TPayload> _static;
            private readonly WeakReference _target;
            private readonly MethodInfo _method;
            private readonly SynchronizationContext _uiContext;

            public Subscription(Action<TPayload> action, SynchronizationContext uiContext)
            {
                if (action.Target == null) _static = action;
                else { _target = new WeakReference(action.Target); _method = action.Method; }
                _uiContext = uiContext;
            }

            public Action<TPayload> GetAction()
            {
                Action<TPayload> action = _static;
                if (action == null)
                {
                    object target = _target.Target;
                    if (target == null) return null;
                    action = (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), target, _method);
                }
                if (_uiContext == null) return action;
                return payload => _uiContext.Post(state => action(payload), null);
            }
        }
    }

    /// <summary>
    /// 事件聚合器：每种事件一个实例
    /// </summary>
    public class EventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                EventBase e;
                if (!_events.TryGetValue(typeof(TEventType), out e)) _events[typeof(TEventType)] = e = new TEventType();
                return (TEventType)e;
            }
        }
    }
}
