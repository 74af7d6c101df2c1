using SysaLix.EVSCore.Project;
using SysaLix.PluginCore.Json;
using System.IO.Ports;

namespace SysaLix.EVSCore.Peripheral
{
    /// <summary>
    /// 串口连接设置
    /// </summary>
    [JsonSerializeFlag("fc989ac4-0f77-4306-bb2a-1387277f101c")]
    public class ComSetting : IComSetting, ISetting
    {
        /// <summary>
        /// 串口号
        /// </summary>
        public string COMPort { get; set; } = "COM1";

        /// <summary>
        /// 波特率
        /// </summary>
        public int BaudRate { get; set; } = 9600;

        /// <summary>
        /// 数据位
        /// </summary>
        public int DataBits { get; set; } = 8;

        /// <summary>
        /// 校验方式
        /// </summary>
        public Parity Parity { get; set; }

        /// <summary>
        /// 停止位
        /// </summary>
        public StopBits StopBits { get; set; } = StopBits.One;

        /// <summary>
        /// 串口交互结束字符
        /// </summary>
        public string EndChars { get; set; } = string.Empty;
    }
}
