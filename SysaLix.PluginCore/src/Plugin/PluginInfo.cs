/*
 * Describes one plugin and is marked for class-id JSON serialization, so it round-trips through
 * JsonClassConverter as its concrete type. The icon is not stored. It is read from disk on each
 * access, from a path built from the runtime type name and the plugin code.
 */
using SysaLix.PluginCore.Json;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace SysaLix.PluginCore.Plugin
{
    /// <summary>
    /// 插件
    /// </summary>
    [JsonSerializeFlag("4d377e4d-a783-41fd-bdf0-cf202f53af83")]
    public class PluginInfo : IPluginInfo
    {
        /// <summary>
        /// 图标路径
        /// 格式：Icons\[插件类型]\[插件code].png
        /// </summary>
        public const string IconsDir = "Icons";

        /// <summary>
        /// 插件类别编码
        /// </summary>
        public string CategoryCode { get; set; }
        /// <summary>
        /// 插件编码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 插件名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 图标
        /// 配置路径：\Icons\[插件类型]\[插件code]
        /// </summary>
        public Image Icon
        {
            get
            {
                // GetType gives the runtime type, so a subclass looks in a folder named after
                // itself. For example, Code "Cam1" on a PluginInfo gives
                // BaseDirectory\Icons\PluginInfo\Cam1.Png.
                string pluginTypeName = GetType().Name;
                Image ico = null;
                string icopath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, IconsDir, pluginTypeName, Code);
                icopath += $".{ImageFormat.Png}";
                try
                {
                    // A missing or unreadable file gives null. Image.FromFile keeps the file
                    // locked while the returned image is alive.
                    if (File.Exists(icopath))
                    {
                        ico = Image.FromFile(icopath);
                    }
                }
                catch
                {
                }

                return ico;
            }
        }
        /// <summary>
        /// 序号
        /// </summary>
        public int Sequence { get; set; }
        /// <summary>
        /// 是否可见
        /// </summary>
        public bool Visible { get; set; }

        public PluginInfo()
        {
        }

        public PluginInfo(string categoryCode, string code, string name,
            string description = null, int sequence = 999, bool visible = true)
        {
            CategoryCode = categoryCode;
            Code = code;
            Name = name;
            // Description falls back to the name when none is given.
            Description = description ?? name;
            Sequence = sequence;
            Visible = visible;
        }

        /// <summary>
        /// Icon is not copied because it is always recomputed from Code and the runtime type.
        /// </summary>
        public PluginInfo(PluginInfo pluginInfo)
        {
            CategoryCode = pluginInfo.CategoryCode;
            Code = pluginInfo.Code;
            Name = pluginInfo.Name;
            Description = pluginInfo.Description;
            Sequence = pluginInfo.Sequence;
            Visible = pluginInfo.Visible;
        }
    }
}
