/*
 * Holds what a successful subscription returns: the handler's tag and the notification type, both
 * of which UnSubscribe needs to find and remove that handler.
 */
using System;

namespace SysaLix.EVSCore.Notification
{
    /// <summary>
    /// 订阅响应
    /// </summary>
    public class EventSubscribeResponse
    {
        /// <summary>
        /// 订阅通知标识符
        /// </summary>
        public string EventTag { get; private set; }

        /// <summary>
        /// 订阅通知类型
        /// </summary>
        public Type EventType { get; private set; }

        public EventSubscribeResponse(string tag,Type type)
        {
            EventTag = tag;
            EventType = type;
        }
    }
}
