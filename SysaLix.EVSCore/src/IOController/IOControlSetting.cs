/*
 * A serializable IO settings model: a root IOControlSetting holds card groups, single-port
 * definitions and grouped-port definitions, plus timing and heartbeat options. The types are plain
 * data; the only logic is counts and levels derived from the stored values on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SysaLix.EVSCore.Peripheral;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.IOController
{
    [JsonSerializeFlag("1e038a35-4439-485b-baf2-9e8aa24af8fa")]
    public class IOControlSetting:PeripheralSetting
    {
        /// <summary>
        /// 唯一编码
        /// </summary>
        public string Id { get; set; } = Guid.NewGuid().ToString("N");

        /// <summary>
        /// 相机触发持续时间ms
        /// </summary>
        public int SignalDurationInMs { get; set; } = 20;

        public string ConnectorIoModel { get; set; }

        


        /// <summary>
        /// LocalVisualIOController reads the first group with Type 0 and the first with Type 1 to
        /// size its input and output ports.
        /// </summary>
        public List<IOCardGroup> IOGroups { get; set; } = new List<IOCardGroup>();

        /// <summary>
        /// 相机自动拍照周期
        /// </summary>
        public int CameraAutoTriggerInterval { get; set; } = 500;

        public IoHeartBeatMode HeartBeatMode { get; set; } = IoHeartBeatMode.Pulse;

        /// <summary>
        /// Port counts are taken from Mode: 0 counts as an input, 1 as an output, and any other
        /// Mode is counted by neither.
        /// </summary>
        public int InputPortNum => Ports.Count(x => x.Mode == 0);

        public int OutputPortNum => Ports.Count(x => x.Mode == 1);

        public List<IOPortSetting> Ports { get; set; } = new List<IOPortSetting>();
        public List<IOPortGroupSetting> GroupPorts { get; set; } = new List<IOPortGroupSetting>();
    }

    public class IOCardGroup
    {
        public int Type { get; set; } //0 输入，1输出
        public int GroupNumber { get; set; }
        public int ExtendCardNo { get; set; } //实际的IO卡次序
        /// <summary>
        /// Eight channels unless set; LocalVisualIOController caps this at 32.
        /// </summary>
        public int Channels { get; set; } = 8;
        public int Sequence { get; set; }
    }
    public class IOPortSetting
    {
        public string Name { get; set; }
        public ushort Port { get; set; }
        public ushort ExtendCardNo { get; set; }
        public IOPortEventType EventType { get; set; }
        public int Duration { get; set; } = 50;
        public IOMonitorMode MonitorMode { get; set; } = IOMonitorMode.None;

        /// <summary>
        /// Mode 0 marks an input and 1 an output for InputPortNum and OutputPortNum.
        /// </summary>
        public int Mode { get; set; }

        public int Level { get; set; }

        /// <summary>
        /// Only Level 1 maps to 0; every other value, including 0 or 2, maps to 1.
        /// </summary>
        public int ReverseLevel
        {
            get { return Level == 1 ? 0 : 1; }
        }
        public int Priority { get; set; }
    }
    public class IOPortGroupSetting
    {
        public string Name { get; set; }
        public ushort Port { get; set; }
        public IOPortEventType EventType { get; set; }
        public int Duration { get; set; } = 50;
        public IOMonitorMode MonitorMode { get; set; } = IOMonitorMode.None;

        public int Mode { get; set; }
        public int ExtendCardNo { get; set; }
        public int Priority { get; set; }
        public List<IoPort> IoPorts { get; set; }=new List<IoPort>();
    }

    public class IoPort
    {
        public ushort Port { get; set; }
        public int Level { get; set; }

        /// <summary>
        /// Formats as, for example, IO:3 Level:1.
        /// </summary>
        public override string ToString()
        {
            return $"IO:{Port} Level:{Level}";
        }
    }
}
