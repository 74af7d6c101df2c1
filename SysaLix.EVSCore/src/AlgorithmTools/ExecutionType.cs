namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// AlwaysExecution = 0, so an unset value means the tool always runs.
    /// </summary>
    public enum ExecutionType
    {
        /// <summary>
        /// 正常模式
        /// </summary>
        AlwaysExecution,

        /// <summary>
        /// 忽略模式，依赖此算法的后続算法将跳过
        /// </summary>
        AlwaysNoExecution,

        /// <summary>
        /// 条件执行，依赖此算法的后続算法按情况执行(依赖此算法OK时照常执行，依赖此算法NG时跳过)
        /// </summary>
        ConditionalExecution,
    }
}
