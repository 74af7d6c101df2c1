using SysaLix.EVSCore.Notification;

namespace SysaLix.EasyVisionSystem.Notification
{
    /// <summary>
    /// 算法工具模态显示通知
    /// </summary>
    public class AlgorithmToolShowModalEventNotificationData : INotificationData
    {
        /// <summary>
        /// 要显示(设置)的算法工具Id
        /// </summary>
        public string AlgorithmToolId { get; set; }
    }
}
