using System;

namespace SysaLix.PluginCore.Plugin
{
    /// <summary>
    /// 插件管理
    /// </summary>
    public interface IPluginFactory
    {
        /// <summary>
        /// 注册插件
        /// </summary>
        /// <param name="code"></param>
        /// <param name="type"></param>
        void Register(string code, Type type);

        /// <summary>
        /// 获得插件实例
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="code"></param>
        /// <returns></returns>
        T GetPlugin<T>(string code) where T : class;
    }
}
