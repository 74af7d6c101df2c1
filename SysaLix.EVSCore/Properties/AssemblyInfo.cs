using SysaLix.PluginCore.Json;
using SysaLix.PluginCore.Plugin;

// PluginCore registers the controllers and factories of this assembly (Startup.Init) and its
// [JsonSerializeFlag] classes for loading by $ClassId (JsonConvertTypeManager.Init).
[assembly: PluginLib("SysaLix.EVSCore")]
[assembly: AssemblyJsonSerialize("SysaLix.EVSCore")]
