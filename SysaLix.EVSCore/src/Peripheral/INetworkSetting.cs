/*
 * Declares a setting that holds an IP address and a port.
 */
using SysaLix.EVSCore.Project;

namespace SysaLix.EVSCore.Peripheral
{
    public interface INetworkSetting: ISetting
    {
        string IP { get; set; }

        int Port { get; set; }
    }
}
