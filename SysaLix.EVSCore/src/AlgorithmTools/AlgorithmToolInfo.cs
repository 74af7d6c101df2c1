/*
 * Plugin info describing an algorithm tool, built by copying another info, from an
 * AlgorithmToolAttribute's fields, or at runtime from bare code, name and description with no
 * category, sequence 999 and visible.
 */
using SysaLix.PluginCore.Json;
using SysaLix.PluginCore.Plugin;
using System.Collections.Concurrent;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 算法工具信息
    /// </summary>
    [JsonSerializeFlag("f4f60c1e-08dc-41cc-8d1a-e69f46c29fd0")]
    public class AlgorithmToolInfo : PluginInfo
    {
        public AlgorithmToolInfo()
        {
        }

        public AlgorithmToolInfo(AlgorithmToolInfo algorithmToolInfo) : base(algorithmToolInfo)
        {

        }

        /// <summary>
        /// The attribute has already replaced a null description with the name, so Description is
        /// never null here.
        /// </summary>
        public AlgorithmToolInfo(AlgorithmToolAttribute attr) : base(attr.CategoryCode, attr.Code, attr.Name, attr.Description, attr.Sequence, attr.Visible)
        {
        }

        /// <summary>
        /// 用于运行时动态传入工具的基本信息
        /// </summary>
        /// <param name="code">工具代码</param>
        /// <param name="name">工具名称</param>
        /// <param name="description">工具描述</param>
        public AlgorithmToolInfo(string code, string name, string description) : base(null, code, name, description, 999, true)
        {
        }
    }
}
