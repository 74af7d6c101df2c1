using SysaLix.PluginCore.Json;
using SysaLix.PluginCore.Plugin;

// PluginCore registers HikVisionCameraController from this assembly (Startup.Init) and HikVisionCamera's
// $ClassId for loading camera settings (JsonConvertTypeManager.Init).
[assembly: PluginLib("SysaLix.Plugin.Cameras.HikVisionCamera")]
[assembly: AssemblyJsonSerialize("SysaLix.Plugin.Cameras.HikVisionCamera")]
