namespace SysaLix.MotionControl
{
    /// <summary>
    /// 硬件位置比较模式（运动控制卡 HW_PSWITCH 的模式）
    /// </summary>
    public enum ComparatorMode
    {
        Start = 1,
    }
}
