using SysaLix.EVSCore.Peripheral;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.Light
{
    /// <summary>
    /// 光源控制器设置
    /// </summary>
    [JsonSerializeFlag("defc00bb-b480-4901-8171-e50873d3343b")]
    public class LightControllerSetting : PeripheralComSetting
    {
        /// <summary>
        /// 是否使用IO控制
        /// </summary>
        public bool ControlByIO;

        /// <summary>
        /// IO控制器品牌型号
        /// </summary>
        public PeripheralModel IOModel { get; set; } = new PeripheralModel();

        /// <summary>
        /// 通道数
        /// </summary>
        public int Channels = 8;

        /// <summary>
        /// 起始编号 1或0
        /// </summary>
        public int PortNoStartedFrom = 1;
    }
}
