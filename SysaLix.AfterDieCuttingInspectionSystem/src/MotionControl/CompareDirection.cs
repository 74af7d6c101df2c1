namespace SysaLix.MotionControl
{
    /// <summary>
    /// 硬件位置比较方向（运动控制卡 HW_PSWITCH 的方向）
    /// </summary>
    public enum CompareDirection
    {
        Forward = 1,
    }
}
