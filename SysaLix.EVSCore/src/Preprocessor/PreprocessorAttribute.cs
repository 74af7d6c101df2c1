using System;

namespace SysaLix.EVSCore.Preprocessor
{
    /// <summary>
    /// 视觉预处理插件算法属性标签。<para/>
    /// 用于标注视觉预处理插件相关信息。<para/>
    /// </summary>
    /// <remarks>
    /// 该属性启用方式: 使用时在继承了 <see cref="IPreprocessor"/> 类的前面 <b>加上[Preprocessor(...)]</b>。
    /// </remarks>
    [AttributeUsage(AttributeTargets.Class)]
    public class PreprocessorAttribute : Attribute
    {
        /// <summary>
        /// 视觉预处理插件算法分类编号。<para/>
        /// 视觉预处理插件算法分类编码范围: 不能重复，且范围为 1~999<para/>
        /// </summary>
        public string CategoryCode { get; }

        /// <summary>
        /// 视觉预处理插件算法编号。<para/>
        /// 视觉预处理插件算法编码范围: 不能重复，且范围为 1~999<para/>
        /// </summary>
        public string Code { get; }

        /// <summary>
        /// 视觉预处理插件算法名。<para/>
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// 视觉预处理插件算法描述。<para/>
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// 视觉预处理插件算法排序。<para/>
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// 视觉预处理插件算法可见性。<para/>
        /// 配置时会根据该属性显示对应的算法工具。<para/>
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// 视觉预处理插件算法标签属性构造函数。<para/>
        /// </summary>
        /// <param name="code">视觉预处理插件算法编号。<para/>一般是数字字符串，范围: 不能重复，且范围为 1~999</param>
        /// <param name="name">视觉预处理插件算法名。</param>
        /// <param name="description">视觉预处理插件算法描述。</param>
        /// <param name="sequence">视觉预处理插件算法排序。</param>
        /// <param name="visible">视觉预处理插件可见性。</param>
        public PreprocessorAttribute(string code, string name, string description = null,
            int sequence = 999, bool visible = true)
        {
            Code = code;
            Name = name;
            // A null description falls back to the name, so the description is never null unless
            // the name is.
            Description = description ?? name;
            Sequence = sequence;
            Visible = visible;
        }

        /// <summary>
        /// 获取属性对应插件信息 <see cref="PreprocessorInfo"/>。
        /// </summary>
        /// <returns>属性对应插件信息。</returns>
        /// <exception cref="TypeLoadException">插件不存在。</exception>
        /// <exception cref="ArgumentNullException">传入参数为null</exception>
        public static PreprocessorInfo GetInfo(Type type)
        {
            // GetCustomAttribute returns null when the type has no PreprocessorAttribute, and the
            // PreprocessorInfo constructor then dereferences it, so only tagged types may be
            // passed here.
            return new PreprocessorInfo((PreprocessorAttribute)GetCustomAttribute(type, typeof(PreprocessorAttribute)));
        }
    }
}
