namespace SysaLix.MotionControl
{
    /// <summary>
    /// 原点回零模式（运动控制卡 DATUM 指令的模式）
    /// </summary>
    public enum DatumMode
    {
        /// <summary>
        /// 清除轴错误状态
        /// </summary>
        ClearAxisError = 0,
        /// <summary>
        /// 正向以 SPEED 找原点，再反向以 CREEP 离开原点
        /// </summary>
        ForwardToDatum = 3,
        /// <summary>
        /// 反向以 SPEED 找原点，再正向以 CREEP 离开原点
        /// </summary>
        BackwardToDatum = 4,
    }
}
