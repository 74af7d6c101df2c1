/*
 * Axis holds one motion axis's settings, with defaults from its constructor, and runs a background
 * monitor. StartMonitoring starts a long-running loop that polls ZMotionInterface.Instance every
 * 50 ms for position, speed and status. Position and speed results go out through
 * AxisDataChangedHandler. Status changes go out through AxisStatusChangedHandler. StopMonitoring
 * or Dispose cancels the loop, and GetAxisErrorStatuses turns a status code into its set bits.
 */
using System;
using System.Threading.Tasks;

namespace SysaLix.MotionControl
{
    /// <summary>
    /// 用于保存轴配置信息
    /// </summary>
    public class Axis : IDisposable
    {
        #region 轴配置参数
        /// <summary>
        /// 轴编号
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 轴名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 轴描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 轴类型
        /// </summary>
        public AxisType AxisType { get; set; }
        /// <summary>
        /// 脉冲当量（脉冲位置与实际位置的换算系数）
        /// </summary>
        public float Units { get; set; }
        /// <summary>
        /// 运行速度（实际位置空间/秒）
        /// </summary>
        public float Speed { get; set; }
        /// <summary>
        /// 加速度
        /// </summary>
        public float Accel { get; set; }
        /// <summary>
        /// 减速度
        /// </summary>
        public float Decel { get; set; }
        /// <summary>
        /// S曲线系数
        /// </summary>
        public float SRamp { get; set; }
        /// <summary>
        /// 命令位置
        /// </summary>
        public float DPos { get; set; }
        /// <summary>
        /// 反馈位置
        /// </summary>
        public float MPos { get; set; }
        /// <summary>
        /// 轴驱动使能状态
        /// </summary>
        public bool Enabled { get; set; }
        /// <summary>
        /// 原点回零模式
        /// </summary>
        public DatumMode DatumMode { get; set; }
        /// <summary>
        /// 原点回零低速速度
        /// </summary>
        public float CreepSpeed { get; set; }
        /// <summary>
        /// 回零等待时间(单位:秒)
        /// </summary>
        public int HomeWait { get; set; }
        /// <summary>
        /// 轴快速停止减速度
        /// </summary>
        public float FastDeccel { get; set; }
        /// <summary>
        /// 原点信号
        /// </summary>
        public int DatumIn { get; set; }
        /// <summary>
        /// 轴正限位输入口。
        /// </summary>
        public int ForewardIn { get; set; }
        /// <summary>
        /// 轴负限位输入口。
        /// </summary>
        public int BackwardIn { get; set; }
        /// <summary>
        /// IO输出反转
        /// </summary>
        public IoInvertedState IoInvertedState { get; set; }
        /// <summary>
        /// 伺服驱动使能端口
        /// </summary>
        public int EnableOutport { get; set; }
        /// <summary>
        /// 伺服驱动清除警报指令端口
        /// </summary>
        public int ClearAlarmOutport { get; set; }
        /// <summary>
        /// 硬件比较输出次数
        /// </summary>
        public int PosCompareOutTimes { get; set; }
        /// <summary>
        /// 硬件比较输出
        /// 比较起点距离
        /// </summary>
        public float PosCompareStartPos { get; set; }
        /// <summary>
        /// 硬件比较输出
        /// 比较终点距离
        /// </summary>
        public float PosCompareEndPos { get; set; }
        /// <summary>
        /// 硬件比较输出
        /// 脉冲宽度[单位：Microseconds]
        /// </summary>
        public int PulseWidth { get; set; }
        /// <summary>
        /// 硬件比较数据，起始索引
        /// </summary>
        public int TableStartIndex { get; set; }
        /// <summary>
        /// 硬件比较数据，结束索引
        /// </summary>
        public int TableEndIndex => TableStartIndex + PosCompareOutTimes*2 - 1;

        /// <summary>
        /// 原点回零快速速度
        /// </summary>
        public float FastHomeSpeed { get; set; }
       
        /// <summary>
        /// 校准运动时的速度 (实际位置空间/秒)
        /// </summary>
        public float CalibrationSpeed { get; set; }
        #endregion

        /// <summary>
        /// Non-null only while a monitoring loop has been started and not stopped; StartMonitoring
        /// and StopMonitoring use it to decide whether to act.
        /// </summary>
        private System.Threading.CancellationTokenSource _token;
        
        
        public int MaxSpeed { get; set; }
        public int UpperLimit{ get; set; }
        public int LowerLimit{ get; set; }
        public override string ToString()
        {
            // Only a null Name falls back, so index 3 gives "轴3", while an empty Name returns the
            // empty string.
            return Name ?? $"轴{Index}";
        }

        /// <summary>
        /// Both events are raised on the monitoring task's thread, so handlers that touch UI or
        /// shared state must marshal or lock themselves.
        /// </summary>
        public event EventHandler<AxisDataChangedEvent> AxisDataChangedHandler;
        public event EventHandler<AxisStatusChangedEvent> AxisStatusChangedHandler;

        /// <summary>
        /// Holds -1 before the first successful status read and after any failed read.
        /// </summary>
        public int Status { get; private set; } = -1;

        public Axis(int index, string name = null, string description = null)
        {
            Index = index;
            Name = name;
            Description = description;

            AxisType = AxisType.虚拟轴;
            Units = 1;
            Speed = 10;
            Accel = 100;
            Decel = 0;
            SRamp = 0;
            DPos = 0;
            // A new axis therefore reports zero for both commanded and feedback position until a
            // value is assigned.
            MPos = DPos;
            Enabled = true;
            DatumMode = DatumMode.ClearAxisError;
            CreepSpeed = 1;
            HomeWait = 2;
            FastDeccel = 10000;
            DatumIn = -1;
            ForewardIn = -1;
            BackwardIn = -1;
            IoInvertedState = IoInvertedState.Off;
            EnableOutport = -1;
            ClearAlarmOutport = -1;
        }

        /// <summary>
        /// 启动轴监控任务
        /// </summary>
        public void StartMonitoring()
        {
            // A second call while monitoring is running does nothing, so only one polling loop
            // exists per axis.
            if (_token != null) return;
            
            _token = new System.Threading.CancellationTokenSource();
            var token = _token.Token;
            // LongRunning asks the scheduler for a dedicated thread, since the loop blocks with
            // Sleep for the life of the monitor.
            Task.Factory.StartNew(
                () =>
                {
                    // The loop keeps its own copy of the token, so StopMonitoring may clear the
                    // field at any time; the loop ends once the token is cancelled.
                    while (!token.IsCancellationRequested)
                    {
                        GetAxisPostion();
                        GetAxisSpeed();
                        GetAxisStatus();
                        
                        // The cycle is 50 ms plus the time of the three reads, so events arrive
                        // somewhat less than 20 times a second.
                        System.Threading.Thread.Sleep(50);
                    }
                }, token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        void GetAxisPostion()
        {
            // On a failed read the event is still raised, with zero values and Valid false, so
            // listeners must check Valid before using the numbers.
            bool valid = false;
            float dValue = 0;
            float mValue = 0;

            if (ZMotionInterface.Instance.GetAxisPos(Index, out var dv, out var mv))
            {
                dValue = dv;
                mValue = mv;
                valid = true;
            }

            AxisDataChangedHandler?.Invoke(this,
                new AxisDataChangedEvent(this, AxisDataType.Position, dValue, mValue, valid));
        }

        void GetAxisSpeed()
        {
            bool valid = false;
            float dValue = 0;
            float mValue = 0;

            // Like the position read, this raises an event every cycle, whether or not the values
            // changed.
            if (ZMotionInterface.Instance.GetAxisSpeed(Index, out var dv, out var mv))
            {
                dValue = dv;
                mValue = mv;
                valid = true;
            }

            AxisDataChangedHandler?.Invoke(this,
                new AxisDataChangedEvent(this, AxisDataType.Speed, dValue, mValue, valid));
        }

        void GetAxisStatus()
        {
            if (ZMotionInterface.Instance.GetAxisStatus(Index, out var status))
            {
                // The event fires only on a change and carries the previous value. After a failed
                // read sets Status to -1, the next successful read reports OldStatus -1. The
                // failure itself raises no event.
                if (Status != status) AxisStatusChangedHandler?.Invoke(this, new AxisStatusChangedEvent(this, Status, status));
                Status = status;
            }
            else
            {
                Status = -1;
            }
            
        }

        public void StopMonitoring()
        {
            // Calling this when no loop is running does nothing.
            if (_token == null) return;
            
            // The loop checks cancellation only at the start of each cycle, so one cycle already
            // in progress may still raise events after this returns.
            _token.Cancel();
            _token = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Stopping the monitoring loop is the only cleanup performed here.
            StopMonitoring();
        }

        /// <summary>
        /// Each AxisErrorStatus value is treated as a bit position in statusCode. For example, 6
        /// (binary 110) yields the values whose numbers are 1 and 2. Zero or a negative code yields
        /// an empty array.
        /// </summary>
        public static AxisErrorStatus[] GetAxisErrorStatuses(int statusCode)
        {
            var list = new System.Collections.Generic.List<AxisErrorStatus>();

            if (statusCode > 0)
            {
                foreach (AxisErrorStatus value in Enum.GetValues(typeof(AxisErrorStatus)))
                {
                    // Math.Pow returns a double, so the cast gives the mask 2^value; with value 4
                    // the mask is 16.
                    var n = (int) Math.Pow(2, (int) value);
                    if ((n & statusCode) == n) list.Add(value);
                }
            }

            return list.ToArray();
        }
    }

    /// <summary>
    /// DValue and MValue hold the command-side and feedback-side readings for the quantity named by
    /// Type, either position or speed.
    /// </summary>
    public class AxisDataChangedEvent
    {
        public Axis Axis { get; set; }
        public AxisDataType Type { get; set; }
        public float DValue { get; set; }
        public float MValue { get; set; }
        public bool Valid { get; set; }

        /// <summary>
        /// Valid defaults to true; the monitor passes false when the controller read failed and the
        /// values are zeros.
        /// </summary>
        public AxisDataChangedEvent(Axis axis, AxisDataType t, float d, float m, bool valid = true)
        {
            Axis = axis;
            Type = t;
            DValue = d;
            MValue = m;
            Valid = valid;
        }
    }

    public class AxisStatusChangedEvent
    {
        public Axis Axis { get; set; }
        public int OldStatus { get; set; }

        public int NewStatus { get; set; }

        /// <summary>
        /// OldStatus is -1 when no earlier status had been read or the previous read failed.
        /// </summary>
        public AxisStatusChangedEvent(Axis axis, int oldStats, int newStatus)
        {
            Axis = axis;
            OldStatus = oldStats;
            NewStatus = newStatus;
        }
    }
}
