using System.Collections.Generic;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 数学运算工具
    /// </summary>
    public interface IMathematicalOperationTool
    {
        /// <summary>
        /// JavaScript脚本
        /// </summary>
        string Script { get; set; }

        /// <summary>
        /// 获取依赖的算法ID
        /// </summary>
        /// <returns></returns>
        List<string> GetDependAlgorithmToolIDs();
    }
}
