/*
 * Notification payload that carries only which kind of CCD setting changed, as a CcdSettingMode.
 */
using SysaLix.EVSCore.Notification;

namespace SysaLix.EasyVisionSystem.Notification
{
    /// <summary>
    /// 相机(CCD)相关设置发生变化的通知
    /// </summary>
    public class CcdSettingChangedEventNotificationData : INotificationData
    {
        public CcdSettingMode ChangeMode { get; set; }
    }
}
