using SysaLix.EVSCore.AlgorithmTools;

namespace SysaLix.EVSCore.Notification.Data
{
    /// <summary>
    /// 算法工具事件通知参数
    /// </summary>
    public class AlgorithmToolEventNotificationData : INotificationData
    {
        /// <summary>
        /// 检测序列
        /// </summary>
        public long Sequence { get; set; }

        /// <summary>
        /// 算法工具
        /// </summary>
        public IAlgorithmTool AlgorithmTool { get; set; }

        /// <summary>
        /// 事件类型
        /// </summary>
        public AlgorithmToolEventNotificationType EventType { get; set; }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public AlgorithmToolEventNotificationData()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sequence">检测序列</param>
        /// <param name="algorithmTool">算法工具</param>
        /// <param name="eventType">事件类型</param>
        public AlgorithmToolEventNotificationData(long sequence, IAlgorithmTool algorithmTool, AlgorithmToolEventNotificationType eventType)
        {
            // Sequence ties this event to one detection cycle; AlgorithmTool may be null and is
            // stored as given.
            Sequence = sequence;
            AlgorithmTool = algorithmTool;
            EventType = eventType;
        }
    }
}
