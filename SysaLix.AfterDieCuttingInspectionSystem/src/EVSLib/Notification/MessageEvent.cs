using SysaLix.EVSCore.Notification;

namespace SysaLix.EVSLib.Notification
{
    /// <summary>
    /// 消息通知：携带一条要显示给用户的消息
    /// </summary>
    public class MessageEvent : INotificationData
    {
        /// <summary>
        /// 消息内容
        /// </summary>
        public string Message { get; set; }
    }
}
