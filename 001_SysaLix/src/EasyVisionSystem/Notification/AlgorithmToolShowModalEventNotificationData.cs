using SysaLix.EVSCore.Notification;

namespace SysaLix.EasyVisionSystem.Notification
{
    /// <summary>
    /// 算法工具模态显示通知
    /// </summary>
    public class AlgorithmToolShowModalEventNotificationData : INotificationData
    {
    }
}
