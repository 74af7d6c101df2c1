/*
 * Declares serial-port settings; Parity and StopBits use the System.IO.Ports enums.
 */
using SysaLix.EVSCore.Project;
using System.IO.Ports;

namespace SysaLix.EVSCore.Peripheral
{
    public interface IComSetting : ISetting
    {
        string COMPort { get; set; }

        int BaudRate { get; set; }

        Parity Parity { get; set; }

        int DataBits { get; set; }

        StopBits StopBits { get; set; }
    }
}
