namespace SysaLix.MotionControl
{
    /// <summary>
    /// 总线节点信息编号（运动控制卡 NODE_INFO 的选择值）
    /// </summary>
    public enum BusNodeInfoIndex
    {
        VendorId = 0,
        DeviceId = 1,
        DeviceVersion = 2,
        Alias = 3,
    }
}
