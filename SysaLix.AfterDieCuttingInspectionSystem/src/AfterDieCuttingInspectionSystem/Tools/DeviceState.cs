/*
 * Defines the machine states, each with a Chinese display text in its Description attribute.
 * Detection publishes Detecting, then Ok or Ng, through DeviceStateChanged notifications.
 */
using System.ComponentModel;

namespace SysaLix.AfterDieCuttingInspectionSystem.Tools
{
    /// <summary>
    /// 设备状态。主界面状态面板的标签以名称为Tag，指示按钮以数值为Tag。
    /// </summary>
    public enum DeviceState
    {
        [Description("待机")]
        Idle = 0,

        [Description("复位中")]
        Resetting = 1,

        [Description("物料就绪")]
        MaterialReady = 2,

        [Description("顶升")]
        JackerUpper = 3,

        [Description("检测中")]
        Detecting = 4,

        [Description("检测OK")]
        Ok = 5,

        [Description("检测NG")]
        Ng = 6,
    }
}
