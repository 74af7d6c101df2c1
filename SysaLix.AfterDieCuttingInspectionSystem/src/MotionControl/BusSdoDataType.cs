namespace SysaLix.MotionControl
{
    /// <summary>
    /// 总线 SDO 数据类型（运动控制卡 SDO_READ/SDO_WRITE 的类型值）
    /// </summary>
    public enum BusSdoDataType
    {
        Bool = 1,
        Int8 = 2,
        Int16 = 3,
        Int32 = 4,
        UInt8 = 5,
        UInt16 = 6,
        UInt32 = 7,
    }
}
