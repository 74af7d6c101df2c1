/*
 * Process-wide registry of loaded plugin libraries and entry point for resolving factories. The
 * installer reports each plugin assembly here while the container is being set up. Callers later
 * resolve factories from Container.Default by generic service type or by a runtime type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SysaLix.PluginCore.Plugin
{
    /// <summary>
    /// 插件管理
    /// </summary>
    public class PluginManager
    {
        public static readonly PluginManager Instance = new PluginManager();

        private readonly List<PluginLibInfo> _pluginLibs;

        private PluginManager()
        {
            _pluginLibs = new List<PluginLibInfo>();
        }

        /// <summary>
        /// 获取插件库列表
        /// </summary>
        public IReadOnlyList<PluginLibInfo> PluginLibs => _pluginLibs.AsReadOnly();

        /// <summary>
        /// 获取插件工厂
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetFactory<T>()
        {
            try
            {
                // Any resolve failure, such as an unregistered service, is swallowed and gives
                // default, which is null for reference types.
                return Container.Default.Resolve<T>();
            }
            catch (Exception)
            {
                // pass
            }

            return default;
        }

        /// <summary>
        /// 获取插件工厂
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="type"></param>
        /// <returns></returns>
        public T GetFactory<T>(Type type) where T : class
        {
            try
            {
                // Resolving by runtime type and casting with as gives null both when nothing is
                // registered and when the component is not a T.
                return Container.Default.Resolve(type) as T;
            }
            catch (Exception)
            {
                // pass
            }

            return default;
        }

        public void RegisterPluginLib(Assembly assembly)
        {
            // Reads the library name from the assembly attribute; an assembly without the
            // attribute is ignored.
            PluginLibAttribute pluginLib = Attribute.GetCustomAttribute(assembly, typeof(PluginLibAttribute)) as PluginLibAttribute;
            if (pluginLib == null)
            {
                return;
            }

            PluginLibInfo libInfo = new PluginLibInfo()
            {
                Assembly = assembly,
                Name = pluginLib.Name,
            };

            if (!_pluginLibs.Contains(libInfo))
            {
                _pluginLibs.Add(libInfo);
            }

            List<IPluginInfo> pluginInfos = new List<IPluginInfo>();

            libInfo.Plugins = pluginInfos.ToArray();
        }
    }
}
