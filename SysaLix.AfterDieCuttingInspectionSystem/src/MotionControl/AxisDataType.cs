namespace SysaLix.MotionControl
{
    /// <summary>
    /// 轴监控数据类型
    /// </summary>
    public enum AxisDataType
    {
        Position,
        Speed,
    }
}
