/*
 * Notification data carrying one DetectionObject, exposed as a publicly settable property for
 * whoever publishes it.
 */
using SysaLix.AfterDieCuttingInspectionSystem.Tools;
using SysaLix.EVSCore.Notification;

namespace SysaLix.AfterDieCuttingInspectionSystem.Notification
{
    public class DetectionFinished : INotificationData
    {
        public DetectionObject DetectionObject { get; set; }
    }
}
