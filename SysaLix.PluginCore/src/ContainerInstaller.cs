/*
 * Registers components into the Windsor container. For each given base type, the classes deriving
 * from it in this library and in qualifying DLLs beside the executable become singletons exposed
 * under all their interfaces. Each DLL is first loaded reflection-only, so its assembly attributes
 * can be read without running its code. Only DLLs marked with the plugin-library or JSON-serialize
 * attribute are then loaded for execution. Only plugin libraries are registered and passed to the
 * plugin manager. A reflection-only resolve handler is attached for the whole scan and always
 * detached afterwards.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using SysaLix.Log;
using SysaLix.PluginCore.Json;
using SysaLix.PluginCore.Plugin;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace SysaLix.PluginCore
{
    internal class ContainerInstaller : IWindsorInstaller
    {
        private Type[] Types2Register { get; set; }

        public ContainerInstaller(Type[] types)
        {
            Types2Register = types;
        }

        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // Reflection-only loads do not resolve their dependencies on their own, so this
            // handler loads referenced assemblies the same way while attributes are being read.
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += AssemblyResolve;
            try
            {
                RegisterFromAssembly(container, Assembly.GetExecutingAssembly(), Types2Register);
                PluginManager pmgr = PluginManager.Instance;
                string dir = AppDomain.CurrentDomain.BaseDirectory;

                string pluginLibType = typeof(PluginLibAttribute).FullName;
                string serializeType = typeof(AssemblyJsonSerializeAttribute).FullName;
                string[] scanAssemblyAttributeTypes = new[] { pluginLibType, serializeType };
                foreach (string filepath in Directory.GetFiles(dir, "*.dll", SearchOption.TopDirectoryOnly))
                {
                    try
                    {
                        Assembly assembly = Assembly.ReflectionOnlyLoadFrom(filepath);
                        string[] assemblyAttributes = assembly.GetCustomAttributesData().Select(x => x.AttributeType.FullName).ToArray();
                        // Attributes are compared by full name because reflection-only attribute
                        // types are not the same Type objects as the loaded ones. DLLs with
                        // neither marker are skipped.
                        if (assemblyAttributes.All(x => !scanAssemblyAttributeTypes.Contains(x)))
                        {
                            continue;
                        }

                        // Loading by full name brings the assembly into the execution context so
                        // its types can be created. JSON-only assemblies are loaded here too, so
                        // that JsonConvertTypeManager.Init, which scans loaded assemblies, finds
                        // them later.
                        assembly = Assembly.Load(assembly.FullName);
                        if (assemblyAttributes.Contains(pluginLibType))
                        {
                            RegisterFromAssembly(container, assembly, Types2Register);
                            pmgr.RegisterPluginLib(assembly);
                        }
                    }
                    catch (BadImageFormatException)
                    {
                        // pass
                    }
                    catch (ArgumentException ex)
                    {
                        LoggerHelper.Error(ex.Message, ex);
                    }
                    catch (Exception ex)
                    {
                        LoggerHelper.Error(ex.Message, ex);
                    }
                }
            }
            finally
            {
                AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= AssemblyResolve;
            }
        }

        private Assembly AssemblyResolve(object sender, ResolveEventArgs args)
        {
            return Assembly.ReflectionOnlyLoad(args.Name);
        }

        private static void RegisterFromAssembly(IWindsorContainer container, Assembly assembly, Type[] types)
        {
            if (types == null)
            {
                return;
            }

            LoggerHelper.Debug($"Register Assembly: {assembly.GetName().Name}, Types: {string.Join(", ", types.Select(x => x.Name))}");
            foreach (Type type in types)
            {
                container.Register(Classes
                                    .FromAssembly(assembly)
                                    .BasedOn(type)
                                    .WithServiceAllInterfaces()
                                    .LifestyleSingleton());
            }
        }
    }
}
