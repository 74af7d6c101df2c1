using System.Drawing;

namespace SysaLix.PluginCore.Plugin
{
    /// <summary>
    /// 插件属性
    /// </summary>
    public interface IPluginInfo
    {
        /// <summary>
        /// 插件类别
        /// </summary>
        string CategoryCode { get; }
        /// <summary>
        /// 插件编码
        /// </summary>
        string Code { get; }
        /// <summary>
        /// 插件名称
        /// </summary>
        string Name { get; }
        /// <summary>
        /// 插件描述
        /// </summary>
        string Description { get; }
        /// <summary>
        /// 插件图标
        /// </summary>
        Image Icon { get; }
        /// <summary>
        /// 序号
        /// </summary>
        int Sequence { get; }
        /// <summary>
        /// 是否可见
        /// </summary>
        bool Visible { get; }
    }
}
