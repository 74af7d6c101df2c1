namespace SysaLix.MotionControl
{
    /// <summary>
    /// IO 口状态（运动控制卡 IN/OP 的值）
    /// </summary>
    public enum IoState
    {
        Unknown = -1,
        Off = 0,
        On = 1,
    }
}
