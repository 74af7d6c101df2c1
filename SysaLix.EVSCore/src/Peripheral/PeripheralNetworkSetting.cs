using SysaLix.EVSCore.Project;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.Peripheral
{
    /// <summary>
    /// 网络连接设置
    /// </summary>
    [JsonSerializeFlag("c0cfbec5-2619-4c57-8d4b-76832cd813eb")]
    public class PeripheralNetworkSetting : PeripheralSetting, INetworkSetting, ISetting
    {
        /// <summary>
        /// IP地址
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// 端口
        /// </summary>
        public int Port { get; set; }
    }
}
