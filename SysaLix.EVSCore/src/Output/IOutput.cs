/*
 * Declares the three callbacks an output receives: one each for object detection, CCD detection
 * and algorithm tool notifications.
 */
namespace SysaLix.EVSCore.Output
{
    public interface IOutput
    {
        void OnObjectDetectionEventHandler(Notification.Data.ObjectDetectionEventNotificationData eventData);

        void OnCCDDetectionEventHandler(Notification.Data.CCDDetectionEventNotificationData eventNotificationData);

        void OnAlgorithmToolEventHandler(Notification.Data.AlgorithmToolEventNotificationData eventNotificationData);
    }
}
