/*
 * Starts and stops the plugin system. Init fills the container from the given base types and then
 * initializes each resolved IInitiable. Only after that does it build the JSON class-id map, which
 * depends on the assemblies the installer loaded.
 */
using SysaLix.Log;
using SysaLix.PluginCore.Json;
using SysaLix.PluginCore.Plugin;
using System;
using System.Threading.Tasks;

namespace SysaLix.PluginCore
{
    public static class Startup
    {
        /// <summary>
        /// 初始化系统
        /// </summary>
        public static void Init(Type[] types)
        {
            if (types == null)
            {
                return;
            }

            Profiler profiler = new Profiler() ;
            Container.Default.Install(
                new ContainerInstaller(types)
            );

            foreach (var type in types)
            {
                // The given type itself is resolved as the service, and Init's bool result is
                // ignored.
                PluginManager.Instance.GetFactory<IInitiable>(type)?.Init();
            }

            JsonConvertTypeManager.Init();

            profiler.Stop();
            LoggerHelper.Debug($"SysaLix.PluginCore.Startup.Init() Elapsed Time (ms):{profiler.GetTotalElapsedTime()}");
        }

        public static void Uninit(Type[] types)
        {
            if (types == null)
            {
                return;
            }

            foreach (var type in types)
            {
                var obj = PluginManager.Instance.GetFactory<IInitiable>(type);
                if (obj != null)
                {
                    // Each Uninit runs on its own thread-pool task that is not awaited, so this
                    // method returns before cleanup finishes and cleanups may overlap.
                    Task.Run(() =>
                    {
                        obj.Uninit();
                    });
                }
            }
        }
    }
}
