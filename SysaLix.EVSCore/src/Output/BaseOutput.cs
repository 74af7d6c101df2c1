/*
 * Gives IOutput implementers empty virtual handlers for object, CCD and algorithm-tool detection
 * events, so a subclass overrides only the events it reacts to.
 */
using SysaLix.EVSCore.Notification.Data;

namespace SysaLix.EVSCore.Output
{
    public abstract class BaseOutput : IOutput
    {
        public virtual void OnObjectDetectionEventHandler(ObjectDetectionEventNotificationData eventData)
        {
        }

        public virtual void OnCCDDetectionEventHandler(CCDDetectionEventNotificationData eventNotificationData)
        {
        }

        public virtual void OnAlgorithmToolEventHandler(AlgorithmToolEventNotificationData eventNotificationData)
        {
        }
    }
}
