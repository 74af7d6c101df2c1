/*
 * Each member's value is a bit number in the axis status word, not a mask, so a test shifts 1 left
 * by it; the numbers skip several bits.
 */
namespace SysaLix.MotionControl
{
    /// <summary>
    /// 轴状态（AXISSTATUS）的位编号，与 SysaLix.ZMotion.ZMCAxisMask 的掩码位相同
    /// </summary>
    public enum AxisErrorStatus
    {
        随动误差超限告警 = 1,
        与远程轴通讯出错 = 2,
        远程驱动器报错 = 3,
        正向硬限位 = 4,
        反向硬限位 = 5,
        找原点中 = 6,
        HOLD速度保持信号输入 = 7,
        随动误差超限出错 = 8,
        超过正向软限位 = 9,
        超过负向软限位 = 10,
        CANCEL执行中 = 11,
        脉冲频率超过MAX_SPEED限制 = 12,
        机械手指令坐标错误 = 14,
        电源异常 = 18,
        运动中触发特殊运动指令失败 = 21,
        告警信号输入 = 22,
        轴进入暂停状态 = 23,
    }
}
