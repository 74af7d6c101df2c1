using SysaLix.EVSCore.Notification;

namespace SysaLix.EasyVisionSystem.Notification
{
    /// <summary>
    /// 算法工具外观刷新通知
    /// </summary>
    public class AlgorithmToolAppearanceRefreshNotificationData : INotificationData
    {
    }
}
