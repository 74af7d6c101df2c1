namespace SysaLix.EVSCore.Notification
{
    /// <summary>
    /// 事件通知参数抽象类
    /// </summary>
    public abstract class NotificationData : INotificationData
    {
        /// <summary>
        /// 是否UI线程发送的通知
        /// </summary>
        public bool IsUiTarget { get; set; }
    }
}
