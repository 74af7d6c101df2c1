using System.Collections.Generic;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 相机工具执行条件
    /// </summary>
    public class CcdExecutionCondition
    {
        /// <summary>
        /// 执行组合类型
        /// </summary>
        public ExecutionType Type { get; set; }

        /// <summary>
        /// 依赖条件数组
        /// </summary>
        public List<CcdDependentItem> Conditions { get; set; } = new List<CcdDependentItem>();
    }

    /// <summary>
    /// 相机工具执行判定条件
    /// </summary>
    public class CcdDependentItem
    {
        /// <summary>
        /// 相机序号
        /// </summary>
        public int CcdIndex { get; set; } = -1;

        /// <summary>
        /// 用于显示的相机序号
        /// </summary>
        public int ReadableCcdIndex => CcdIndex + 1;

        /// <summary>
        /// true=检测为True则允许执行，false=检测为False则允许执行
        /// </summary>
        public bool ExecuteIfOk { get; set; } = true;
    }
}
