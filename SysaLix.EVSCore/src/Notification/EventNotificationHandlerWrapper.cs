/*
 * Gives the notification center one non-generic type for the handler set of each notification
 * type. Each EventNotificationHandlerWrapperImpl<T> keeps T's handlers in a concurrent dictionary
 * keyed by handler Id. TryAddHandler fills it and RemoveHandler empties it one entry at a time.
 * Handle and HandleAsync cast the incoming data to T and pass it to every handler in the
 * dictionary's enumeration order.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using SysaLix.Log;

namespace SysaLix.EVSCore.Notification
{
    /// <summary>
    /// EventNotificationCenter处理包装抽象类。用于统一各种EventNotificationCenter的引用
    /// </summary>
    public abstract class EventNotificationHandlerWrapper
    {
        /// <summary>
        /// A null or blank tag means remove the newest handler; the result is false when no handler
        /// matches.
        /// </summary>
        public abstract bool RemoveHandler(string eventTag = null);

        public abstract bool TryAddHandler(object handler, out string eventTag);

        /// <summary>
        /// 同步执行
        /// </summary>
        /// <param name="requestData"></param>
        public abstract void Handle(INotificationData requestData);

        /// <summary>
        /// 异步执行
        /// </summary>
        /// <param name="requestData"></param>
        public abstract void HandleAsync(INotificationData requestData);
    }

    /// <summary>
    /// EventNotificationCenter处理包装类。基于T的具体实例继承于EventNotificationHandlerWrapper
    /// </summary>
    public sealed class EventNotificationHandlerWrapperImpl<TEventRequestData>
        : EventNotificationHandlerWrapper, IDisposable where TEventRequestData : INotificationData
    {
        /// <summary>
        /// 维护订阅的集合
        /// </summary>
        public ConcurrentDictionary<string, IEventNotificationHandler<TEventRequestData>> EventHandlers =
            new ConcurrentDictionary<string, IEventNotificationHandler<TEventRequestData>>();

        /// <summary>
        /// 添加事件通知
        /// </summary>
        /// <param name="handler"> 事件订阅通知实例 </param>
        /// <param name="eventTag"></param>
        /// <returns></returns>
        public override bool TryAddHandler(object handler, out string eventTag)
        {
            eventTag = null;
            // A handler built for another notification type is rejected and the tag stays null, so
            // the caller's log shows an empty tag.
            if (!(handler is IEventNotificationHandler<TEventRequestData> eventHandler))
                return false;
            eventTag = eventHandler.Id;
            var success = EventHandlers.TryAdd(eventTag, eventHandler);
            return success;
        }



        /// <summary>
        /// 移除相关事件通知
        /// </summary>
        public override bool RemoveHandler(string eventTag = null)
        {
            IEventNotificationHandler<TEventRequestData> eventHandler;
             
            if (!string.IsNullOrWhiteSpace(eventTag))
            {
                EventHandlers.TryGetValue(eventTag, out eventHandler);
            }
            else
            {
                // OrderBy keeps equal Ticks in enumeration order, so among handlers created within
                // the same tick, the one enumerated last is removed.
                eventHandler = EventHandlers.Values.OrderBy(o => o.Tick).LastOrDefault();
            }

            if (eventHandler == null)
            {
                LoggerHelper.Error("Remove Subcribe EventHandler Fail，EventTag:" + eventTag +" Not Exist!!", null);
                return false;
            }

            // Removal goes by the handler's own Id, which lets the untagged branch work too; it
            // fails if another thread removed the entry after the lookup above.
            if (!EventHandlers.TryRemove(eventHandler.Id, out var removeHandler))
            {
                LoggerHelper.Error("Remove Subcribe EventHandler Error，EventTag:" + eventHandler.Id + " TryRemove Error!!", null);
                return false;
            }

            // The handler is disposed only after it has left the dictionary.
            removeHandler?.Dispose();
            return true;
        }

        /// <summary>
        /// 同听执行事件通知
        /// </summary>
        /// <param name="requestData"> 事件通知执行参数 </param>
        public override void Handle(INotificationData requestData)
        {
            // Data of another type is skipped silently; the handlers then run one after another,
            // so one that throws stops the rest.
            if (!(requestData is TEventRequestData eventData))
                return;
            foreach (var eventHandler in EventHandlers)
            {
                eventHandler.Value?.Handle(eventData);
            }
        }

        /// <summary>
        /// 异步执行事件通知
        /// </summary>
        /// <param name="requestData">事件通知执行参数 </param>
        public override void HandleAsync(INotificationData requestData)
        {
            if (!(requestData is TEventRequestData eventData))
                return;
            foreach (var eventHandler in EventHandlers)
            {
                // The returned tasks are not awaited, so this returns once every handler has been
                // started or posted; the ?. covers the null that a posted UI handler returns.
                eventHandler.Value?.HandleAsync(eventData)?.ConfigureAwait(false);
            }
        }


        public void Dispose()
        {
            // Disposes each handler but leaves them all in the dictionary.
            if (EventHandlers == null) return;
            foreach (var eventHandler in EventHandlers)
            {
                eventHandler.Value.Dispose();
            }
        }
    }
}
