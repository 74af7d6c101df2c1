namespace SysaLix.PluginCore.Plugin
{
    /// <summary>
    /// 可实现此接口以在Startup.Init()在进行系统相关的初始化操作
    /// </summary>
    public interface IInitiable
    {
        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        bool Init();

        /// <summary>
        /// 回收资源
        /// </summary>
        void Uninit();
    }
}
