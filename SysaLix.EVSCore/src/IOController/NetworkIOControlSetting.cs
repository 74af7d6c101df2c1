/*
 * Adds an IP address and a port to the IO settings; AbstractNetworkIOController converts plain
 * IOControlSetting objects into this type.
 */
using SysaLix.EVSCore.Peripheral;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.IOController
{
    [JsonSerializeFlag("028c7bf9-dacf-4021-ae66-f4a120472b2e")]
    public class NetworkIOControlSetting: IOControlSetting, INetworkSetting
    {
        public string IP { get; set; }
        public int Port { get; set; }
    }
}
