using SysaLix.EVSCore.Peripheral;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.Light
{
    /// <summary>
    /// 光源控制器实现基类
    /// 继承自 <see cref="AbstractPeripheralController"/>，
    /// 实现 <see cref="ILightController"/> 接口
    /// </summary>
    public abstract class AbstractLightController : 
        AbstractPeripheralController, 
        ILightController
    {
        /// <summary>
        /// 获取光源亮度
        /// </summary>
        /// <param name="channel"> 光源通道（端口号） </param>
        /// <returns> 光源亮度 </returns>
        public abstract int GetBrightness(int channel);

        /// <summary>
        /// 启动光源
        /// </summary>
        /// <param name="channel"> 光源通道（端口号）</param>
        /// <returns> 执行结果 </returns>
        public abstract bool OpenLight(int channel);

        /// <summary>
        /// 启动光源
        /// </summary>
        /// <param name="channel"> 光源端口号 </param>
        /// <param name="val"> 光源亮度 </param>
        /// <returns></returns>
        public abstract bool OpenLight(int channel, int val);

        /// <summary>
        ///  关闭光源
        /// </summary>
        /// <param name="channel"> 光源端口号 </param>
        /// <returns></returns>
        public abstract bool CloseLight(int channel);
       

        /// <summary> 
        /// 光源端口数量，默认为4
        /// </summary>
        public int Channels { get; protected set; } = 4;

        /// <summary>
        /// Sets a default setting so that the Setting cast never sees null before Config is called.
        /// </summary>
        protected AbstractLightController()
        {
            SettingObject = new LightControllerSetting();
        }

        /// <summary>
        /// Hides the base Setting and casts, so assigning any other IPeripheralSetting type via the
        /// base property makes this getter throw.
        /// </summary>
        public LightControllerSetting Setting
        {
            get => (LightControllerSetting) SettingObject;
            set => Config(value);
        }
    }
}
