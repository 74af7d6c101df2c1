namespace SysaLix.EasyVisionSystem.Notification
{
    /// <summary>
    /// 相机设置变化的方式
    /// </summary>
    public enum CcdSettingMode
    {
        /// <summary>
        /// 图像处理流程被整体替换，相机设置界面重建
        /// </summary>
        Cover = 0,

        /// <summary>
        /// IO、变焦镜头或光源设置更新，各相机配置页重新绑定
        /// </summary>
        Update = 1,
    }
}
