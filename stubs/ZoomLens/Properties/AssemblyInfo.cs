// Stand-in for a zoom lens controller plug-in: PluginCore registers its controller from this attribute.
using SysaLix.PluginCore.Plugin;

[assembly: PluginLib("ZoomLens.Stub")]
