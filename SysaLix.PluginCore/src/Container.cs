/*
 * Holds one process-wide Windsor container that the installer fills and the plugin manager
 * resolves from. The class cannot be instantiated, so all access goes through the static Default
 * property and the ResolveAll shortcut.
 */
using Castle.Windsor;

namespace SysaLix.PluginCore
{
    public class Container
    {
        /// <summary>
        /// 主容器
        /// </summary>
        public static IWindsorContainer Default { get; } = new WindsorContainer();

        private Container()
        {
        }

        /// <summary>
        /// Resolves all components registered with <see cref="IWindsorContainer"/> service identified by given service type.
        /// </summary>
        /// <typeparam name="T">Service exposed by registered components. Must be a reference type.</typeparam>
        /// <returns>Array as resolved from the container.</returns>
        public static T[] ResolveAll<T>()
        {
            return Default.ResolveAll<T>();
        }
    }
}
