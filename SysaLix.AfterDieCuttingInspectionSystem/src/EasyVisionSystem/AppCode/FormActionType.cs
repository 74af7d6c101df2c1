namespace SysaLix.EasyVisionSystem.AppCode
{
    /// <summary>
    /// 窗体操作类型
    /// </summary>
    public enum FormActionType
    {
        /// <summary>
        /// 新建
        /// </summary>
        New,

        /// <summary>
        /// 编辑
        /// </summary>
        Edit,
    }
}
