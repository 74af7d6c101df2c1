using Newtonsoft.Json;
using System;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 算法工具类型特性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AlgorithmToolAttribute : Attribute
    {
        /// <summary>
        /// 算法功能类型
        /// </summary>
        public string CategoryCode { get; }

        /// <summary>
        /// 算法代码
        /// </summary>
        public string Code { get; }

        /// <summary>
        /// 算法名称
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// 描述信息
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// 序号
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// 是否可见
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// 算法工具特性
        /// </summary>
        /// <param name="categoryCode">算法功能类型</param>
        /// <param name="code">代码</param>
        /// <param name="name">名称</param>
        /// <param name="description">描述信息</param>
        /// <param name="sequence">序号</param>
        /// <param name="visible">是否可见</param>
        public AlgorithmToolAttribute(string categoryCode, string code, string name, string description = null, int sequence = 999, bool visible = true)
        {
            CategoryCode = categoryCode;
            Code = code;
            Name = name;
            // When no description is given, it falls back to the name.
            Description = description ?? name;
            Sequence = sequence;
            Visible = visible;
        }

        /// <summary>
        /// If the type has no AlgorithmToolAttribute, null is passed to the info constructor, which
        /// reads attr.CategoryCode and throws.
        /// </summary>
        public static AlgorithmToolInfo GetToolInfo(Type type)
        {
            return new AlgorithmToolInfo(Attribute.GetCustomAttribute(type, typeof(AlgorithmToolAttribute)) as AlgorithmToolAttribute);
        }
    }
}
