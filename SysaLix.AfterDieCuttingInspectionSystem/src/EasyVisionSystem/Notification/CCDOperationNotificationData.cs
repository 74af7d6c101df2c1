/*
 * Carries the index of an image-processing flow that was added or deleted, together with which of
 * the two it was. It is sent through the notification center and has no behaviour of its own.
 */
using SysaLix.EVSCore.Notification;

namespace SysaLix.EasyVisionSystem.Notification
{
    /// <summary>
    /// 添加或删除CCD(图像处理流程)的通知，设备据此重启
    /// </summary>
    public class CCDOperationNotificationData : INotificationData
    {
        public enum OperationType
        {
            AddCCD,
            DeleteCCD,
        }

        /// <summary>
        /// 添加或删除的图像处理流程序号
        /// </summary>
        public int CcdIndex { get; set; }

        public OperationType Type { get; set; }
    }
}
