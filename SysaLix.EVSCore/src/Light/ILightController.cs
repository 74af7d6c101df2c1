using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.Peripheral;

namespace SysaLix.EVSCore.Light
{
    /// <summary>
    /// 光源控制器接口
    /// </summary>
    public interface ILightController : IPeripheralController
    {
        /// <summary>
        /// 通道数
        /// </summary>
        int Channels { get; }

        /// <summary>
        /// 获取当前亮度
        /// </summary>
        /// <param name="channel">通道号</param>
        /// <returns></returns>
        int GetBrightness(int channel);

        /// <summary>
        /// 点亮光源
        /// </summary>
        /// <param name="channel">通道号</param>
        /// <returns></returns>
        bool OpenLight(int channel);

        /// <summary>
        /// 点亮并设置光源亮度
        /// </summary>
        /// <param name="channel">通道号</param>
        /// <param name="val">光源亮度,0~100</param>
        /// <returns></returns>
        bool OpenLight(int channel, int val);

        /// <summary>
        /// 关闭光源
        /// </summary>
        /// <param name="channel">通道号</param>
        /// <returns></returns>
        bool CloseLight(int channel);
    }
}
