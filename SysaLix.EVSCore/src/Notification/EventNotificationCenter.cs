/*
 * Routes notification data, by its exact runtime type, to a per-type handler wrapper kept in one
 * static concurrent dictionary. Subcribe creates the wrapper for a type on first use and adds a
 * new handler that captures the subscriber's SynchronizationContext. The returned response carries
 * the handler's tag and type, which UnSubscribe needs to remove that one handler. Publish passes
 * the data to every handler of that type without waiting for them, while Send runs them before it
 * returns. Data whose type has no wrapper is dropped.
 */
using SysaLix.Log;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace SysaLix.EVSCore.Notification
{
    /// <summary>
    /// 事件通知中心类。<para />
    /// 用于进行调用系统的事件管理和通知
    /// </summary>
    public static class EventNotificationCenter
    {
        private static readonly ConcurrentDictionary<Type, EventNotificationHandlerWrapper> EventHandlerWrappers =
            new ConcurrentDictionary<Type, EventNotificationHandlerWrapper>();

        /// <summary>
        /// EventNotification事件处理封装字典对象
        /// </summary>
        public static ConcurrentDictionary<Type, EventNotificationHandlerWrapper> HandlerWrappers
        {
            get { return EventHandlerWrappers; }
        }

        /// <summary>
        /// Convenience overload that appends a successful subscription to the caller's list so the
        /// list can later go to UnSubscribe in one call; unlike the other overload, isUiTarget
        /// defaults to true here, and a failed subscription adds nothing.
        /// </summary>
        public static void Subcribe<T>(Action<T> action, ref List<EventSubscribeResponse> eventSubcribes,
            bool isUiTarget = true) where T : INotificationData, new()
        {
            var response = Subcribe(action, isUiTarget);
            if (null != response)
                eventSubcribes.Add(response);
        }

        /// <summary>
        /// 订阅通知
        /// </summary>
        /// <typeparam name="T">实现<see cref="INotificationData"/>的类型</typeparam>
        /// <param name="action">处理通知的委托</param>
        /// <param name="isUiTarget">是否为UI线程订阅(true 则在哪个线程创建，就在哪个线程接受事件)</param>
        /// <returns>返回订阅通知UniqueKeyResponse，用于取消订阅</returns>
        public static EventSubscribeResponse Subcribe<T>(Action<T> action, bool isUiTarget = false) 
            where T : INotificationData, new()
        {
            // Every failure ends in a null return rather than an exception: a null action, a tag
            // already present, or an exception from reflection, with the last two logged.
            try
            {
                if (null == action)
                    return null;

                var notificationType = typeof(T);

                // GetOrAdd builds EventNotificationHandlerWrapperImpl<T> by reflection the first
                // time T is subscribed; later subscriptions for T reuse that same wrapper.
                var eventHandlerWrapper = EventHandlerWrappers.GetOrAdd(notificationType,
                    t =>
                        (EventNotificationHandlerWrapper)Activator.CreateInstance(
                            typeof(EventNotificationHandlerWrapperImpl<>).MakeGenericType(notificationType)));

                // These two arguments select the handler's (action, isUiEvent) constructor, which
                // also captures SynchronizationContext.Current, so the thread calling Subcribe
                // decides where UI-target handlers run later.
                var args = new object[] { action, isUiTarget };

                var handler =
                    Activator.CreateInstance(typeof(EventNotificationHandler<>).MakeGenericType(notificationType),
                        args);

                // The tag is the new handler's Guid-based Id; a false result means that Id was
                // already in the wrapper.
                if (eventHandlerWrapper.TryAddHandler(handler, out string key))
                {
                    return new EventSubscribeResponse(key, notificationType);
                }
                else
                {
                    LoggerHelper.Error(string.Format("subcribe event fail,eventType:{0},eventTag:{1}, same eventTag is exist!",
                        typeof(T), key), null);
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.Error(string.Format("subcribe event fail,eventType:{0},error:{1}", typeof(T), ex.Message),
                    null);
            }

            return null;
        }

        /// <summary>
        /// 取消订阅
        /// </summary>
        /// <typeparam name="T">实现<see cref="INotificationData"/>的类型</typeparam> 
        public static void UnSubscribe<T>() where T : INotificationData
        {
            // With no tag, this removes a single handler of T, the one with the largest Tick, not
            // all of them; nothing happens if T was never subscribed.
            var notificationType = typeof(T);

            if (EventHandlerWrappers.TryGetValue(notificationType, out var eventHandlerWrapper))
            {
                eventHandlerWrapper.RemoveHandler(); 
            }
        }

        /// <summary>
        /// 反订阅
        /// </summary>
        /// <param name="eventSubcribes"></param>
        public static void UnSubscribe(params EventSubscribeResponse[] eventSubcribes)
        {
            if (eventSubcribes == null || eventSubcribes.Length == 0)
                return;
            foreach (var eventSubcribe in eventSubcribes)
            {
                // Null entries and responses with no type are skipped, so null results from failed
                // subscriptions can be passed in as they are.
                if (eventSubcribe?.EventType == null)
                    continue;
                var notificationType = eventSubcribe.EventType;
                if (EventHandlerWrappers.TryGetValue(notificationType, out var eventHandlerWrapper))
                {
                    eventHandlerWrapper.RemoveHandler(eventSubcribe.EventTag);
                }
            }
        }

        /// <summary>
        /// 发布通知
        /// </summary>
        /// <param name="notificationData"> 参数 </param>
        public static void Publish(INotificationData notificationData)
        {
            if (notificationData == null)
                return;

            // 发布Notification的方式是获取指定Notification对应的EventNotificationHandlerWrapper，
            // 然后异步调用EventNotificationHandlerWrapper的HandleAsync方法来完成
            Type notificationType = notificationData.GetType();
            // The lookup uses GetType(), so handlers subscribed for a base or interface type do
            // not receive data of a derived type.
            if (EventHandlerWrappers.TryGetValue(notificationType, out EventNotificationHandlerWrapper eventHandlerWrapper))
            {
                eventHandlerWrapper.HandleAsync(notificationData);
            }
        }

        /// <summary>
        /// 发布通知，立刻执行
        /// </summary>
        /// <param name="noficationData"></param>
        public static void Send(INotificationData noficationData)
        {
            if (noficationData == null)
                return;

            // 发布Notification的方式是获取指定Notification对应的EventNotificationHandlerWrapper，
            // 然后同步调用EventNotificationHandlerWrapper的Handle方法来完成
            var notificationType = noficationData.GetType();
            if (EventHandlerWrappers.TryGetValue(notificationType, out var eventHandlerWrapper))
            {
                eventHandlerWrapper.Handle(noficationData);
            }
        }
    }
}
