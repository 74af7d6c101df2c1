using SysaLix.AfterDieCuttingInspectionSystem.Tools;
using SysaLix.EVSCore.Notification;

namespace SysaLix.AfterDieCuttingInspectionSystem.Notification
{
    /// <summary>
    /// 设备状态改变通知
    /// </summary>
    public class DeviceStateChanged : INotificationData
    {
        /// <summary>
        /// 新的设备状态
        /// </summary>
        public DeviceState State { get; set; }
    }
}
