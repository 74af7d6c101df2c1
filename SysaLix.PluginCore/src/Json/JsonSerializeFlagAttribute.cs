/*
 * Attributes for the class-id JSON scheme. The class attribute supplies the id the converter
 * writes and looks up, and the assembly attribute makes an assembly eligible for loading and type
 * scanning.
 */
using System;

namespace SysaLix.PluginCore.Json
{
    /// <summary>
    /// 反序列化可识别类
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class)]
    public class JsonSerializeFlagAttribute : Attribute
    {
        /// <summary>
        /// 类识别标识
        /// </summary>
        public Guid ClassId { get; set; }

        public JsonSerializeFlagAttribute()
        {
            // Without an explicit id, a new Guid is generated each time the attribute instance is
            // created.
            ClassId = Guid.NewGuid();
        }

        public JsonSerializeFlagAttribute(string guid)
        {
            ClassId = Guid.Parse(guid);
        }
    }

    /// <summary>
    /// 反序列化可识别程序集特性
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class AssemblyJsonSerializeAttribute : Attribute
    {
        /// <summary>
        /// 类识别标识
        /// </summary>
        public string AssemblyId { get; set; }

        public AssemblyJsonSerializeAttribute(string id)
        {
            AssemblyId = id;
        }
    }
}
