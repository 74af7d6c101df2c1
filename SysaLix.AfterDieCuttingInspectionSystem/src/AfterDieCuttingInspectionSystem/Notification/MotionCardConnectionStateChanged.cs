using SysaLix.EVSCore.Notification;

namespace SysaLix.AfterDieCuttingInspectionSystem.Notification
{
    /// <summary>
    /// 运动控制卡连接状态改变通知
    /// </summary>
    public class MotionCardConnectionStateChanged : INotificationData
    {
        /// <summary>
        /// 是否已连接
        /// </summary>
        public bool IsConnected { get; set; }
    }
}
