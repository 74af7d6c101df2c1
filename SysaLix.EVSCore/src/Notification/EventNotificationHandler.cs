/*
 * Wraps one subscriber's delegate together with a unique Id and a creation Tick, and passes
 * notification data to it. For a UI target whose constructing thread had a SynchronizationContext,
 * both paths marshal the call to that context. Otherwise Handle calls the delegate inline and
 * HandleAsync starts it through Task.Factory.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using SysaLix.Log;

namespace SysaLix.EVSCore.Notification
{
    /// <summary>
    /// 事件通知处理类
    /// </summary>
    public sealed class EventNotificationHandler<TEventRequestData> : IEventNotificationHandler<TEventRequestData>, IDisposable
        where TEventRequestData : INotificationData
    {
        public string Id { get; } = Guid.NewGuid().ToString("N").ToLower();
        /// <summary>
        /// Taken from Environment.TickCount at construction; the wrapper's untagged removal picks
        /// the handler with the largest value.
        /// </summary>
        public long Tick { get; } = Environment.TickCount;


        /// <summary>
        /// Ui上下文
        /// </summary>
        public SynchronizationContext Context { get; }


        /// <summary>
        /// ui通知
        /// </summary>
        public bool IsUiTarget { get; set; }

        /// <summary>
        /// 处理通知的委托
        /// </summary>
        public Action<TEventRequestData> Action { get; set; }

        public EventNotificationHandler(Action<TEventRequestData> action) : this(action, false)
        {
        }


        public EventNotificationHandler(Action<TEventRequestData> action, bool isUiEvent)
        {
            Action = action;
            IsUiTarget = isUiEvent;
            Context = SynchronizationContext.Current;
        }

        public void Handle(TEventRequestData eventData)
        {
            if (IsUiTarget && Context != null)
            {
                // Context.Send blocks the caller until the captured context has run the delegate.
                Context.Send(ActionDelegate, eventData);
                return;
            } 
            Action.Invoke(eventData);
        }

        public Task HandleAsync(TEventRequestData eventData)
        {
            if (IsUiTarget && Context != null)
            {
                Context.Post(ActionDelegate, eventData);
                // Post queues the call and returns null instead of a Task, so callers must allow
                // for a null result.
                return null;
            }
           return Task.Factory.StartNew(ActionDelegate, eventData, CancellationToken.None);
        }
          
        /// <summary>
        /// Data that is not TEventRequestData, including null, is ignored rather than passed on.
        /// </summary>
        private void ActionDelegate(object data)
        {
            if (data is TEventRequestData eventRequestData)
                Action(eventRequestData);
        }


        public void Dispose()
        {
        }
    }
}
