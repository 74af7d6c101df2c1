namespace SysaLix.MotionControl
{
    /// <summary>
    /// 轴类型（运动控制卡的 ATYPE 值）
    /// </summary>
    public enum AxisType
    {
        虚拟轴 = 0,
    }
}
