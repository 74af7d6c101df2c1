namespace SysaLix.EVSCore.Notification.Data
{
    /// <summary>
    /// CCD检测事件通知参数
    /// </summary>
    public class CCDDetectionEventNotificationData : INotificationData
    {
        /// <summary>
        /// 检测序列
        /// </summary>
        public long Sequence { get; set; }

        /// <summary>
        /// CCD序列
        /// </summary>
        public int CcdIndex { get; set; }

        /// <summary>
        /// 事件类型
        /// </summary>
        public CCDDetectionEventNotificationType EventType { get; set; }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public CCDDetectionEventNotificationData()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sequence">检测序列</param>
        /// <param name="ccdIndex">CCD序列</param>
        /// <param name="eventType">事件类型</param>
        public CCDDetectionEventNotificationData(long sequence, int ccdIndex, CCDDetectionEventNotificationType eventType)
        {
            // Sequence identifies the detection cycle and CcdIndex the camera within it; neither
            // is range-checked.
            Sequence = sequence;
            CcdIndex = ccdIndex;
            EventType = eventType;
        }
    }
}
