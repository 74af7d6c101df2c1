namespace SysaLix.EVSLib.Message
{
    /// <summary>
    /// 消息提供者：以一种显示方式把消息显示给用户
    /// </summary>
    public interface IMessageProvider
    {
        /// <summary>
        /// 该提供者负责的显示方式
        /// </summary>
        MessageMode Mode { get; }

        /// <summary>
        /// 显示消息。可能从任意线程调用。
        /// </summary>
        /// <param name="type">消息类型</param>
        /// <param name="message">消息内容</param>
        void Show(MessageType type, string message);
    }
}
