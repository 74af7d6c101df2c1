/*
 * Declares a disposable notification handler that holds a callback, a SynchronizationContext and a
 * UI flag; the in parameter lets a handler for base data serve derived data.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace SysaLix.EVSCore.Notification
{
    public interface IEventNotificationHandler<in TEventRequestData> : IDisposable where TEventRequestData : INotificationData
    {
        string Id { get; }

        long Tick { get; }

        bool IsUiTarget { get; }

        Action<TEventRequestData> Action { get; }

        SynchronizationContext Context { get; }

        void Handle(TEventRequestData eventData);

        Task HandleAsync(TEventRequestData eventData);
    }
}
