/*
 * Names the start, finish and cancellation events of a CCD detection.
 */
namespace SysaLix.EVSCore.Notification.Data
{
    public enum CCDDetectionEventNotificationType
    {
        CCDDetectionStarted,

        CCDDetectionFinished,

        CCDDetectionCancelled,
    }
}
