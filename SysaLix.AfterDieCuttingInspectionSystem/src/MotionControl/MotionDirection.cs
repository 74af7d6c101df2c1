namespace SysaLix.MotionControl
{
    /// <summary>
    /// 持续运动方向（运动控制卡 VMOVE 的参数）
    /// </summary>
    public enum MotionDirection
    {
        Forward = 1,
        Backward = -1,
    }
}
