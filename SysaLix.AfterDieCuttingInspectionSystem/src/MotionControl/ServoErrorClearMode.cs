namespace SysaLix.MotionControl
{
    /// <summary>
    /// 总线驱动器报警清除模式（运动控制卡 DRIVE_CLEAR 的模式）
    /// </summary>
    public enum ServoErrorClearMode
    {
        CurrentAlarm = 0,
        AlarmHistory = 1,
        ExternalInputAlarm = 2,
    }
}
