namespace SysaLix.MotionControl
{
    /// <summary>
    /// 停止模式（运动控制卡 CANCEL/RAPIDSTOP 的模式）
    /// </summary>
    public enum MotionCancelMode
    {
        /// <summary>
        /// 立即停止，不减速
        /// </summary>
        Emergency = 3,
    }
}
