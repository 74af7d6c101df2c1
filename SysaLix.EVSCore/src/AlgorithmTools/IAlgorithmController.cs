using SysaLix.EVSCore.Preprocessor;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 算法控制器
    /// 负责定义、初始化、管理算法工具。
    /// </summary>
    public interface IAlgorithmController
    {
        /// <summary>
        /// 控制器ID
        /// </summary>
        string Id { get; }

        /// <summary>
        /// 算法工具编码
        /// </summary>
        string[] Codes { get; }

        /// <summary>
        /// 算法工具信息
        /// </summary>
        AlgorithmToolInfo[] AlgorithmToolInfos { get; }

        /// <summary>
        /// 预处理器信息
        /// </summary>
        PreprocessorInfo[] PreprocessorInfos { get; }

        /// <summary>
        /// 获取算法工具
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        IAlgorithmTool GetAlgorithmTool(string code);

        /// <summary>
        /// 获取预处理算法
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        IPreprocessor GetPreprocessor(string code);

        /// <summary>
        /// 是否包含指定算法
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        bool ContainsAlgorithm(string code);

        /// <summary>
        /// 初始化控制器
        /// 插件DLL文件已加载的情况下, 进行内部初始化操作
        /// </summary>
        /// <returns></returns>
        bool Init();

        /// <summary>
        /// 卸载控制器
        /// 内部释放资源，清理对象
        /// </summary>
        /// <returns></returns>
        void Uninit();
    }
}
