using System.Collections.Generic;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 算法工具执行条件
    /// </summary>
    public class AlgorithmToolExecutionCondition
    {
        /// <summary>
        /// 执行组合类型
        /// </summary>
        public ExecutionType Type { get; set; }

        /// <summary>
        /// 条件数组
        /// </summary>
        public List<AlgorithmToolDependentItem> Conditions { get; set; } = new List<AlgorithmToolDependentItem>();
    }

    /// <summary>
    /// 算法工具依赖执行判定条件
    /// </summary>
    public class AlgorithmToolDependentItem
    {
        /// <summary>
        /// 算法工具Id
        /// </summary>
        public string AlgorithmToolId { get; set; } = "";
        /// <summary>
        /// true=检测为True则允许执行，false=检测为False则允许执行
        /// </summary>
        public bool ExecuteIfOk { get; set; } = true;
    }
}
