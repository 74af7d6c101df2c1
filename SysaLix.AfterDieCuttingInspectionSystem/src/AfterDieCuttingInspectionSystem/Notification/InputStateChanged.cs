using SysaLix.EVSCore.Notification;

namespace SysaLix.AfterDieCuttingInspectionSystem.Notification
{
    /// <summary>
    /// IO输入状态改变通知
    /// </summary>
    public class InputStateChanged : INotificationData
    {
        /// <summary>
        /// 改变后的输入状态，下标为输入口号，true为有信号
        /// </summary>
        public bool[] NewValue { get; set; }
    }
}
