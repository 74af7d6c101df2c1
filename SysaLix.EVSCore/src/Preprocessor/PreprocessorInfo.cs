using SysaLix.PluginCore.Json;
using SysaLix.PluginCore.Plugin;
using Newtonsoft.Json;

namespace SysaLix.EVSCore.Preprocessor
{
    /// <summary>
    /// 视觉预处理插件信息类。
    /// </summary>
    [JsonSerializeFlag("4afe0dd4-c621-4f88-9d22-841ce6523960")]
    public class PreprocessorInfo : PluginInfo
    {
        /// <summary>
        /// 构造函数。
        /// </summary>
        public PreprocessorInfo()
        {

        }

        /// <summary>
        /// 拷贝构造函数。
        /// </summary>
        /// <param name="preprocessorInfo">插件信息。</param>
        public PreprocessorInfo(PreprocessorInfo preprocessorInfo)
            : base(preprocessorInfo)
        {
        }

        /// <summary>
        /// 视觉预处理插件属性类构造函数。
        /// </summary> 
        /// <param name="attr">视觉预处理插件属性类。</param> 
        public PreprocessorInfo(PreprocessorAttribute attr)
            :base(attr.CategoryCode, attr.Code, attr.Name, attr.Description, attr.Sequence, attr.Visible)
        {
        }
        
        /// <summary>
        /// 视觉预处理插件属性类构造函数。
        /// </summary>
        /// <param name="code">视觉预处理插件编码。</param>
        /// <param name="name">视觉预处理插件名称。</param>
        /// <param name="description">视觉预处理插件描述。</param>
        public PreprocessorInfo(string code, string name, string description)
            : base(null, code, name, description, 999, true)
        {
        }
    }
}
