/*
 * Switches lights through an IO controller's output ports, one port per channel, with no
 * brightness control; lighting writes the level opposite the port's idle level and closing writes
 * the idle level.
 */
using SysaLix.EVSCore.Peripheral;

namespace SysaLix.EVSCore.Light
{
    /// <summary>
    /// 由IO卡输出口开关的光源：通道n为IO控制器的输出口n，点亮为有信号(与空闲电平相反)，不能调节亮度。
    /// IO控制器由设置中的IOModel指定，其初始化与释放由IO控制器的使用者负责。
    /// </summary>
    public class IOLightController : BaseIOLightController
    {
        public override IPeripheralModel Model => new PeripheralModel("SysaLix 示例科技", "IO Light IO光源");

        public override bool DoInit()
        {
            return IOController != null && IOController.Init();
        }

        public override bool DoUninit()
        {
            return true;
        }

        public override bool OpenLight(int channel)
        {
            return Write(channel, true);
        }

        public override bool OpenLight(int channel, int val)
        {
            return Write(channel, val > 0);
        }

        public override bool CloseLight(int channel)
        {
            return Write(channel, false);
        }

        private bool Write(int channel, bool on)
        {
            var controller = IOController;
            if (controller == null || !Initialized)
            {
                return false;
            }

            // With idle high, idle is 1, so lighting writes 0 and closing writes 1; a write counts
            // as done only when it returns 0.
            var idle = controller.DefaultVoltIsHighVolt ? 1 : 0;
            return controller.Write(channel, on ? 1 - idle : idle) == 0;
        }
    }
}
