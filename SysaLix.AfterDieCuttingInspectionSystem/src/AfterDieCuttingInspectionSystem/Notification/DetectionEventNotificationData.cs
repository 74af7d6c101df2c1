using SysaLix.AfterDieCuttingInspectionSystem.Tools;
using SysaLix.EVSCore.Notification;

namespace SysaLix.AfterDieCuttingInspectionSystem.Notification
{
    /// <summary>
    /// 检测事件通知：一个物料开始检测或检测完成
    /// </summary>
    public class DetectionEventNotificationData : INotificationData
    {
        /// <summary>
        /// 事件类型
        /// </summary>
        public enum EventType
        {
            /// <summary>
            /// 开始检测
            /// </summary>
            DetectionStarted,

            /// <summary>
            /// 检测完成
            /// </summary>
            DetectionFinished,
        }

        /// <summary>
        /// 事件类型
        /// </summary>
        public EventType Type { get; set; }

        /// <summary>
        /// 检测对象
        /// </summary>
        public DetectionObject DetectionObject { get; set; }
    }
}
