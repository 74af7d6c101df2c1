namespace SysaLix.EVSLib.Message
{
    /// <summary>
    /// 消息显示方式
    /// </summary>
    public enum MessageMode
    {
        /// <summary>
        /// 提示框(不阻塞)
        /// </summary>
        ToolTip,

        /// <summary>
        /// 消息对话框
        /// </summary>
        MessageBox,
    }
}
