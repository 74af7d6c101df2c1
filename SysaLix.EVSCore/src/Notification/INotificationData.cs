namespace SysaLix.EVSCore.Notification
{
    /// <summary>
    /// 事件通知数据接口
    /// EventNotificationCenter 按数据的运行时类型分发给订阅者
    /// </summary>
    public interface INotificationData
    {
    }
}
