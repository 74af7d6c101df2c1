using System.Collections.Generic;
using SysaLix.EVSCore.Project;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.IOController
{
    [JsonSerializeFlag("8e9643da-e843-45a8-9ca2-80ef5b9ee706")]
    public class IOAxisMoveSetting: ISetting
    {
        /// <summary>
        /// 单轴号
        /// </summary>
        public ushort AxisNo { get; set; }

        /// <summary>
        /// 最小速度 可以认为是启动速度
        /// </summary>
        public double MinSpeed { get; set; }

        /// <summary>
        /// 最大速度
        /// </summary>
        public double MaxSpeed { get; set; }

        /// <summary>
        /// 停止速度
        /// </summary>
        public double StopSpeed { get; set; }

        /// <summary>
        /// 梯形加速时间
        /// </summary>
        public double Tacc { get; set; } = 0.2D;

        /// <summary>
        /// 梯形减速时间
        /// </summary>
        public double Tdec { get; set; } = 0.2D;

        /// <summary>
        /// 运动方向
        /// </summary>
        public ushort MoveDir { get; set; }
       
        /// <summary>
        /// 是否启用  0 未启用 1 启用
        /// </summary>
        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// 是否分拣轴  0 否 1 是
        /// </summary>
        public bool IsSorting { get; set; }
    }

    [JsonSerializeFlag("20dc7533-173e-4dd9-921b-caacc27595bc")]
    public class IOMotionControllerSetting: ISetting
    {
        /// <summary>
        /// One entry per axis. IsSorting marks the axes used for sorting.
        /// </summary>
        public List<IOAxisMoveSetting> AsixSettings { get; set; } = new List<IOAxisMoveSetting>();
        /// <summary>
        /// 分拣设置
        /// </summary>
        public IOMotionSortingSetting Sorting { get; set; } = new IOMotionSortingSetting();
    }

    [JsonSerializeFlag("a01d3e15-6c73-4d78-a8b2-43433a9a460c")]
    public class IOMotionSortingSetting : ISetting
    {
        /// <summary>
        /// 分拣检测使用IO端口
        /// </summary>
        public int CheckInPort { get; set; }

        public int CheckInMode { get; set; }
        

        /// <summary>
        /// 相机触发节点个数
        /// </summary>
        public int CameraTriggerNodeNum => CameraTriggerNodes?.Count ?? 0;
       

        public List<IOMotionSortingTriggerSetting> CameraTriggerNodes { get; set; } = new List<IOMotionSortingTriggerSetting>();
        /// <summary>
        /// CameraTriggerTime and BlowTriggerTime default to 4. Their unit is not stated here.
        /// </summary>
        public int CameraTriggerTime { get; set; } = 4;

        public int CameraTriggerLevel { get; set; }





        /// <summary>
        /// 吹气触发节点个数
        /// </summary>
        public int BlowTriggerNodeNum => BlowTriggerNodes?.Count ?? 0;

        public List<IOMotionSortingTriggerSetting> BlowTriggerNodes { get; set; } = new List<IOMotionSortingTriggerSetting>();
        public int BlowTriggerTime { get; set; } = 4;

        public int BlowTriggerLevel { get; set; }


        #region 工件信息
        /// <summary>
        /// 工件最大宽度  mm
        /// </summary>
        public int MaxWidth { get; set; }

        /// <summary>
        /// 工件最小宽度  mm
        /// </summary>
        public int MinWidth { get; set; }

        /// <summary>
        /// 工件间距最小值  mm
        /// </summary>
        public int MinDistance { get; set; }

        /// <summary>
        /// 触发最短间隔 ms
        /// </summary>
        public int MinTimeIntervel { get; set; }
        #endregion

    }

    public class IOMotionSortingTriggerSetting
    {
        /// <summary>
        /// 终点所占宽度
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// 使用触发端口
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// 触发个数
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// 脉冲偏移
        /// </summary>
        public double TriggerPhase { get; set; }

        /// <summary>
        /// 是否启用  0 未启用 1 启用
        /// </summary>
        public bool IsEnabled { get; set; } = true;
    }


    /// <summary>
    /// 物料分拣状态信息
    /// </summary>
    public class SortingPieceStatus
    {
        /// <summary>
        /// 检测到的物件数量
        /// </summary>
        public int PieceFind { get; set; }

        /// <summary>
        /// 已过所有相机的物件数量
        /// </summary>
        public int PiecePassCamera { get; set; }

        /// <summary>
        /// 当前工件与后一个的距离
        /// </summary>
        public int Dist2Next { get; set; }

        /// <summary>
        /// 当前工件实际尺寸
        /// </summary>
        public int PieceWidth { get; set; }

        /// <summary>
        /// 相机触发次数
        /// </summary>
        public uint[] CameraTriggerCount { get; set; }
        /// <summary>
        /// 吹气触发次数
        /// </summary>
        public uint[] BlowTriggerCount { get; set; }
        public override string ToString()
        {
            // string.Join throws if either trigger count array is still null, since neither array
            // is initialized.
            return $"检测到的物件数量:{PieceFind},已过所有相机的物件数量:{PiecePassCamera}," +
                $"当前工件与后一个的距离:{Dist2Next},当前工件实际尺寸:{PieceWidth}," +
                $"相机触发次数:{string.Join("|", CameraTriggerCount)},吹气触发次数:{string.Join("|", BlowTriggerCount)}";
        }
    }
}
