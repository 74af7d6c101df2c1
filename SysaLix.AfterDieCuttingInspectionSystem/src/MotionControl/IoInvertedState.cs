namespace SysaLix.MotionControl
{
    /// <summary>
    /// 输入口反转状态（运动控制卡 INVERT_IN 的值）
    /// </summary>
    public enum IoInvertedState
    {
        Unknown = -1,
        Off = 0,
        On = 1,
    }
}
