/*
 * Describes one registered plugin library. Its setters are internal, so only this library fills
 * it, through PluginManager.RegisterPluginLib.
 */
using System.Reflection;

namespace SysaLix.PluginCore.Plugin
{
    public class PluginLibInfo
    {
        /// <summary>
        /// 插件库名称
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// 插件库程序集
        /// </summary>
        public Assembly Assembly { get; internal set; }

        /// <summary>
        /// 插件信息集合
        /// </summary>
        public IPluginInfo[] Plugins { get; internal set; }
    }
}
