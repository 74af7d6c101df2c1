/*
 * Marks an assembly as a plugin library and names it; the installer loads and registers only
 * assemblies marked this way.
 */
using System;

namespace SysaLix.PluginCore.Plugin
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class PluginLibAttribute : Attribute
    {
        public PluginLibAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
