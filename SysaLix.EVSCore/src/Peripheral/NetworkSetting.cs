using SysaLix.EVSCore.Project;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.Peripheral
{
    /// <summary>
    /// 网络连接设置
    /// </summary>
    [JsonSerializeFlag("31b89506-2dbd-4e74-8a0b-e65593053a81")]
    public class NetworkSetting : INetworkSetting, ISetting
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
