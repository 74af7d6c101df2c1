/*
 * Holds machine-level settings, and its initializers are the defaults used whenever no saved file
 * exists. SettingManager loads it, FrmMain reads IsOffline to decide which buttons are enabled,
 * and DeviceManager uses the card address, ports and axes. The default gives two cameras, the
 * global-setting menu shown, online mode and one conveying axis.
 */
using System.Collections.Generic;
using SysaLix.MotionControl;

namespace SysaLix.AfterDieCuttingInspectionSystem.Setting
{
    /// <summary>
    /// 设备设置，保存在程序目录下的 Settings\DeviceSetting.json
    /// </summary>
    public class DeviceSetting
    {
        /// <summary>
        /// 相机个数
        /// </summary>
        public int Cameras { get; set; } = 2;

        /// <summary>
        /// 是否显示"全局设置"菜单
        /// </summary>
        public bool MenuGlobalSettingVisible { get; set; } = true;

        /// <summary>
        /// 是否离线模式
        /// </summary>
        public bool IsOffline { get; set; }

        /// <summary>
        /// 复位按钮的输入口
        /// </summary>
        public int InputPort4ResetDevice { get; set; }

        /// <summary>
        /// 物料就绪(左站有料)的输入口
        /// </summary>
        public int InputPort4MaterialReady { get; set; } = 1;

        /// <summary>
        /// 黄灯(NG提示)的输出口
        /// </summary>
        public int OutputPort4YellowLight { get; set; }

        /// <summary>
        /// 运动控制卡的IP地址
        /// </summary>
        public string MotionCardIp { get; set; } = "127.0.0.1";

        /// <summary>
        /// 运动控制卡的各轴：传送轴反向找原点(原点信号在输入口2)
        /// </summary>
        public List<Axis> Axes { get; set; } = new List<Axis>
        {
            new Axis(0, "传送轴")
            {
                // SetAxisInfo writes these values to the motion card when DeviceManager connects.
                // DatumIn 2 is the input watched while the axis homes backward.
                Units = 1000,
                Speed = 100,
                Accel = 1000,
                CreepSpeed = 10,
                MaxSpeed = 1000000,
                DatumMode = DatumMode.BackwardToDatum,
                DatumIn = 2,
            },
        };
    }
}
