/*
 * Named bit masks for an axis status word; HomeWoAlarm stores the two home-and-limit masks per
 * axis as it starts homing.
 */
namespace SysaLix.ZMotion
{
    public enum ZMCAxisMask
    {
        ALL = 0xFFFF,
        None = 0,
        FieldbusDisconnect = 1 << 2, // 总线掉线
        HomeAndPosLimit = (1 << 6) + (1 << 4),  // 原点信号，上限位(正向限位)
        HomeAndNegLimit = (1 << 6) + (1 << 5),  // 原点信号，下限位(反向限位)
        CommFault = 6575676,  // 通信异常
        CommFaultandHome = CommFault + (1 << 6) // 通信异常+原点信号
    }
}
