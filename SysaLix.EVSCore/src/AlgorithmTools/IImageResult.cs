using System.Collections.Generic;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 图像结果
    /// 包含了预处理状态、执行状态、执行的算法工具集。
    /// </summary>
    public interface IImageResult
    {
        /// <summary>
        /// 是否已经做了预处理
        /// </summary>
        bool IsPreProcessed { get; set; }

        /// <summary>
        /// 执行结果是为NG
        /// </summary>
        bool IsNg { get; }

        /// <summary>
        /// 是否处理结束
        /// </summary>
        bool IsFinished { get; }

        /// <summary>
        /// 检测算法集合
        /// </summary>
        IList<IAlgorithmTool> AlgorithmTools { get; set; }
    }
}
