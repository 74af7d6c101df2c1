/*
 * Names the start and finish events of an object detection.
 */
namespace SysaLix.EVSCore.Notification.Data
{
    public enum ObjectDetectionEventNotificationType
    {
        ObjectDectectionStarted,

        ObjectDectectionFinished,
    }
}
