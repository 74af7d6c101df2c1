namespace SysaLix.EVSCore.Notification.Data
{
    /// <summary>
    /// 物品检测事件通知参数
    /// </summary>
    public class ObjectDetectionEventNotificationData : INotificationData
    {
        /// <summary>
        /// 检测序列
        /// </summary>
        public long Sequence { get; set; }

        /// <summary>
        /// 事件类型
        /// </summary>
        public ObjectDetectionEventNotificationType EventType { get; set; }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public ObjectDetectionEventNotificationData()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sequence">检测序列</param>
        /// <param name="eventType">事件类型</param>
        public ObjectDetectionEventNotificationData(long sequence, ObjectDetectionEventNotificationType eventType)
        {
            // Both values are stored unchecked; the parameterless constructor is needed for the
            // new() constraint on subscriptions.
            Sequence = sequence;
            EventType = eventType;
        }
    }
}
