using SysaLix.EVSCore.Preprocessor;
using SysaLix.PluginCore.Plugin;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 算法控制器工厂
    /// 基于插件DLL管理控制算法控制器。
    /// </summary>
    public interface IAlgorithmControllerFactory : IInitiable
    {
        /// <summary>
        /// 获取指定编码的控制器
        /// </summary>
        /// <param name="id">编码</param>
        /// <returns></returns>
        IAlgorithmController GetController(string id);

        /// <summary>
        /// 获取指定编码的算法工具
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        IAlgorithmTool GetAlgorithm(string code);

        /// <summary>
        /// 获取指定编码的预处理算法
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        IPreprocessor GetPreprocessor(string code);

        /// <summary>
        /// 所有算法工具信息列表
        /// </summary>
        AlgorithmToolInfo[] AlgorithmToolInfos { get; }

        /// <summary>
        /// 所有预处理器信息列表
        /// </summary>
        PreprocessorInfo[] PreprocessorInfos { get; }

        /// <summary>
        /// 获取指定类型的算法工具信息列表
        /// </summary>
        /// <param name="categoryCode">算法类型编码</param>
        /// <returns></returns>
        AlgorithmToolInfo[] GetAlgorithmToolInfosByCategory(string categoryCode);
    }
}
