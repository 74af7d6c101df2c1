using SysaLix.EVSCore.Notification;

namespace SysaLix.EasyVisionSystem.Notification
{
    /// <summary>
    /// 相机设置已保存的通知
    /// </summary>
    public class CcdConfigFinishedEventNotificationData : INotificationData
    {
        /// <summary>
        /// 保存设置的窗体
        /// </summary>
        public object Sender { get; set; }
    }
}
