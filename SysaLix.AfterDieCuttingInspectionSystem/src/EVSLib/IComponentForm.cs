using SysaLix.EVSLib.Notification;

namespace SysaLix.EVSLib
{
    /// <summary>
    /// 组件窗体接口：显示检测信息的窗体(如主界面)
    /// </summary>
    public interface IComponentForm
    {
        /// <summary>
        /// 当前显示检测信息的相机序号
        /// </summary>
        int CurrentCcdIndex { get; set; }

        /// <summary>
        /// 处理消息通知
        /// </summary>
        /// <param name="obj">消息通知</param>
        void OnMessageEvent(MessageEvent obj);
    }
}
