namespace SysaLix.PluginCore.Plugin
{
    /// <summary>
    /// 插件类型，新增插件类型需要在此注册
    /// </summary>
    public enum PluginType
    {
        /// <summary>
        /// 检测工具
        /// </summary>
        AlgorithmTool,
        /// <summary>
        /// 预处理工具
        /// </summary>
        Preprocessor,
        /// <summary>
        /// 相机控制器
        /// </summary>
        CameraController,
        /// <summary>
        /// IO控制器
        /// </summary>
        IOController,
    }
}
