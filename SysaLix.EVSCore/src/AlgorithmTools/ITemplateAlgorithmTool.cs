using SysaLix.EVSCore.Common;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 包含模板图像功能
    /// </summary>
    public interface ITemplateAlgorithmTool
    {
        /// <summary>
        /// 加载模板
        /// </summary>
        /// <returns></returns>
        OperationResult LoadTemplate();
    }
}
