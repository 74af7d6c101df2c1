// Stand-in for a ZMotion Ethernet motion controller: the simulated card that the ZMCAux stand-in
// talks to. It holds axes (parameters by their BASIC names, a motion buffer, positions that move over
// time with speed and acceleration, homing on a home switch), digital inputs and outputs with input
// inversion, analog channels, the TABLE, Modbus 4x registers, position comparators and an EtherCAT bus
// of drives. Time runs on a stopwatch; each call first moves the axes on to the present moment.
//
// Physical model: each axis counts motor pulses. Its home switch is on while the axis is within
// DogWidth pulses below pulse 0 and is seen on the input that DATUM_IN names. Inputs named by FWD_IN,
// REV_IN and ALM_IN stop the axis when on. Hardware compare (HW_PSWITCH) of axis n toggles output n.
// Error codes of this stand-in: 20000 no card behind the handle, 20001 command refused, 20002 argument
// out of range, 20003 parameter or mode not supported.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SysaLix.ZMotion
{
    /// <summary>
    /// Simulated card state is kept in memory instead of on a controller. Each locked call first
    /// moves busy axes forward to the stopwatch's present time in slices of at most one
    /// millisecond, and only then acts. Axes move only when a call is made, whereas a real card's
    /// axes keep moving between calls. Results come back as 0 or one of the four error codes
    /// defined below.
    /// </summary>
    internal sealed class SimulatedCard
    {
        public const int ErrHandle = 20000;
        public const int ErrRefused = 20001;
        public const int ErrParam = 20002;
        public const int ErrNotSupported = 20003;

        public const int AxisCount = 8;
        public const int OutputCount = 64;
        public const int AnalogCount = 8;
        public const int TableSize = 100000;
        public const int TaskCount = 22;
        public const int ComparatorCount = 16;
        public const int BusNodeCount = 4;
        private const double DogWidth = 10000;
        private const double StepSeconds = 0.001;

        private readonly object _locker = new object();
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();
        private double _now;
        private readonly SimAxis[] _axes = new SimAxis[AxisCount];
        private readonly bool[] _outputs = new bool[OutputCount];
        private readonly bool[] _invertIn = new bool[SimulatedInputs.InputCount];
        private readonly float[] _ad = new float[AnalogCount];
        private readonly float[] _da = new float[AnalogCount];
        private readonly float[] _table = new float[TableSize];
        private readonly ushort[] _modbus4x = new ushort[65536];
        private readonly Comparator[] _comparators = new Comparator[ComparatorCount];
        private bool _busInitialized;
        private readonly Dictionary<uint, int>[] _sdo = new Dictionary<uint, int>[BusNodeCount];

        public SimulatedCard()
        {
            for (int i = 0; i < AxisCount; i++) _axes[i] = new SimAxis();
            for (int i = 0; i < BusNodeCount; i++)
            {
                // Identity object 0x1018 of each simulated drive: vendor, product code, revision.
                _sdo[i] = new Dictionary<uint, int> { [SdoKey(0x1018, 1)] = 0x5A4D, [SdoKey(0x1018, 2)] = 1, [SdoKey(0x1018, 3)] = 1 };
            }
        }

        private class SimAxis
        {
            public readonly Dictionary<string, float> Params = new Dictionary<string, float>
            {
                ["ATYPE"] = 0, ["UNITS"] = 1, ["SPEED"] = 100, ["ACCEL"] = 1000, ["DECEL"] = 0, ["SRAMP"] = 0,
                ["FASTDEC"] = 0, ["LSPEED"] = 0, ["CREEP"] = 10, ["HOMEWAIT"] = 2, ["MAX_SPEED"] = 1000000,
                ["DATUM_IN"] = -1, ["FWD_IN"] = -1, ["REV_IN"] = -1, ["ALM_IN"] = -1, ["AXIS_ADDRESS"] = -1,
                ["ERRORMASK"] = 0, ["AXIS_ENABLE"] = 1, ["AXIS_STOPREASON"] = 0,
            };
            public double Pulses;
            public double DOrigin;
            public double MOrigin;
            public double Vel;
            public Segment Current;
            public readonly Queue<Segment> Buffer = new Queue<Segment>();
            public bool Homing;
            public bool AlarmLatched;
            public bool SpeedLimited;
            public double[] HwPoints;
            public int HwNext;
            public int HwDirection;

            public float Units => Params["UNITS"];
            public double Dpos => (Pulses - DOrigin) / Units;
            public bool Busy => Current != null || Buffer.Count > 0 || Vel != 0;
        }

        private enum SegmentKind { Move, VMove, Stop, HomeSearch, HomeWait, HomeCreep }

        private class Segment
        {
            public SegmentKind Kind;
            public double Target;
            public int Direction;
            // Share of the axis's own SPEED and ACCEL (below 1 for the slower axes of an interpolated move).
            public double Scale = 1;
            public double Deceleration;
            public double Until;
        }

        private class Comparator
        {
            public int Axis;
            public int Output;
            public bool State;
            public float SetPos;
            public float ResetPos;
        }

        #region time and motion

        private void Advance()
        {
            double now = _stopwatch.Elapsed.TotalSeconds;
            double dt = now - _now;
            if (_axes.Any(a => a.Busy) && dt > 0)
            {
                int steps = (int)Math.Ceiling(dt / StepSeconds);
                for (int s = 0; s < steps; s++)
                {
                    _now += dt / steps;
                    for (int i = 0; i < AxisCount; i++)
                    {
                        if (_axes[i].Busy) Step(i, dt / steps);
                    }
                }
            }
            _now = now;
            for (int i = 0; i < AxisCount; i++)
            {
                if (InputOn(_axes[i].Params["ALM_IN"])) _axes[i].AlarmLatched = true;
                CheckStops(i);
            }
        }

        private void Step(int index, double dt)
        {
            SimAxis axis = _axes[index];
            if (axis.Current == null)
            {
                if (axis.Buffer.Count == 0)
                {
                    axis.Vel = 0;
                    return;
                }
                axis.Current = axis.Buffer.Dequeue();
            }

            double before = axis.Dpos;
            Segment seg = axis.Current;
            double units = axis.Units;
            double speed = Rate(axis, axis.Params["SPEED"] * units * seg.Scale);
            double accel = axis.Params["ACCEL"] * units * seg.Scale;
            double decel = (axis.Params["DECEL"] > 0 ? axis.Params["DECEL"] : axis.Params["ACCEL"]) * units * seg.Scale;
            switch (seg.Kind)
            {
                case SegmentKind.Move:
                {
                    double rest = seg.Target - axis.Pulses;
                    int dir = Math.Sign(rest);
                    double v = Math.Sign(axis.Vel) == dir ? Math.Abs(axis.Vel) : 0;
                    double wanted = decel > 0 ? Math.Min(speed, Math.Sqrt(2 * decel * Math.Abs(rest))) : speed;
                    v = v < wanted ? Accelerate(v, wanted, accel, dt) : wanted;
                    if (v * dt >= Math.Abs(rest))
                    {
                        axis.Pulses = seg.Target;
                        axis.Vel = 0;
                        axis.Current = null;
                    }
                    else
                    {
                        axis.Vel = dir * v;
                        axis.Pulses += axis.Vel * dt;
                    }
                    break;
                }
                case SegmentKind.VMove:
                    Run(axis, seg.Direction, speed, accel, dt);
                    break;
                case SegmentKind.Stop:
                {
                    double v = Math.Max(0, Math.Abs(axis.Vel) - seg.Deceleration * dt);
                    axis.Vel = Math.Sign(axis.Vel) * v;
                    axis.Pulses += axis.Vel * dt;
                    if (v == 0) axis.Current = null;
                    break;
                }
                case SegmentKind.HomeSearch:
                    if (DatumOn(axis))
                    {
                        axis.Vel = 0;
                        axis.Current = new Segment { Kind = SegmentKind.HomeWait, Direction = seg.Direction, Until = _now + axis.Params["HOMEWAIT"] / 1000.0 };
                    }
                    else
                    {
                        Run(axis, seg.Direction, speed, accel, dt);
                    }
                    break;
                case SegmentKind.HomeWait:
                    if (_now >= seg.Until) axis.Current = new Segment { Kind = SegmentKind.HomeCreep, Direction = -seg.Direction };
                    break;
                case SegmentKind.HomeCreep:
                    if (!DatumOn(axis))
                    {
                        // The edge where the switch went off becomes position 0.
                        axis.Vel = 0;
                        axis.DOrigin = axis.Pulses;
                        axis.MOrigin = axis.Pulses;
                        axis.Homing = false;
                        axis.Current = null;
                    }
                    else
                    {
                        Run(axis, seg.Direction, Rate(axis, axis.Params["CREEP"] * units), accel, dt);
                    }
                    break;
            }

            Compare(index, before, axis.Dpos);
            CheckStops(index);
        }

        private static double Accelerate(double v, double wanted, double accel, double dt)
        {
            return accel > 0 ? Math.Min(wanted, v + accel * dt) : wanted;
        }

        private static void Run(SimAxis axis, int dir, double speed, double accel, double dt)
        {
            double v = Math.Sign(axis.Vel) == dir ? Math.Abs(axis.Vel) : 0;
            axis.Vel = dir * (v < speed ? Accelerate(v, speed, accel, dt) : speed);
            axis.Pulses += axis.Vel * dt;
        }

        // Pulse rate limited by MAX_SPEED; AXISSTATUS bit 12 shows the limit in force.
        private static double Rate(SimAxis axis, double pulsesPerSecond)
        {
            double max = axis.Params["MAX_SPEED"];
            axis.SpeedLimited = pulsesPerSecond > max;
            return Math.Min(pulsesPerSecond, max);
        }

        private void Compare(int index, double before, double after)
        {
            if (before == after) return;
            foreach (Comparator c in _comparators)
            {
                if (c == null || c.Axis != index) continue;
                if (Crossed(before, after, c.SetPos)) SetOutput(c.Output, c.State);
                if (Crossed(before, after, c.ResetPos)) SetOutput(c.Output, !c.State);
            }

            SimAxis axis = _axes[index];
            while (axis.HwPoints != null && axis.HwNext < axis.HwPoints.Length)
            {
                double point = axis.HwPoints[axis.HwNext];
                bool reached = axis.HwDirection == 1 ? before < point && after >= point : before > point && after <= point;
                if (!reached) break;
                if (index < OutputCount) _outputs[index] = !_outputs[index];
                axis.HwNext++;
            }
        }

        private static bool Crossed(double before, double after, double pos)
        {
            return (before < pos && after >= pos) || (before > pos && after <= pos);
        }

        // Limits and the alarm input stop the axis at once; ERRORMASK bits in the status stop every axis.
        private void CheckStops(int index)
        {
            SimAxis axis = _axes[index];
            int status = AxisStatus(index);
            int reason = 0;
            if (axis.Vel > 0 && (status & (1 << 4)) != 0) reason |= 1 << 4;
            if (axis.Vel < 0 && (status & (1 << 5)) != 0) reason |= 1 << 5;
            if (axis.Busy && axis.AlarmLatched) reason |= 1 << 22;
            if (reason != 0) Halt(index, reason);

            int mask = (int)axis.Params["ERRORMASK"];
            if ((status & mask) != 0 && _axes.Any(a => a.Busy))
            {
                for (int i = 0; i < AxisCount; i++) Halt(i, status & mask);
            }
        }

        private void Halt(int index, int reason)
        {
            SimAxis axis = _axes[index];
            axis.Buffer.Clear();
            axis.Current = null;
            axis.Vel = 0;
            axis.Homing = false;
            axis.Params["AXIS_STOPREASON"] = (int)axis.Params["AXIS_STOPREASON"] | reason;
        }

        private int AxisStatus(int index)
        {
            SimAxis axis = _axes[index];
            int status = 0;
            // A bus axis (ATYPE 65 and up) without its drive on the bus reports a communication fault.
            if (axis.Params["ATYPE"] >= 65 && (!_busInitialized || index >= BusNodeCount)) status |= 1 << 2;
            if (InputOn(axis.Params["FWD_IN"])) status |= 1 << 4;
            if (InputOn(axis.Params["REV_IN"])) status |= 1 << 5;
            if (axis.Homing) status |= 1 << 6;
            if (axis.Current != null && axis.Current.Kind == SegmentKind.Stop) status |= 1 << 11;
            if (axis.Busy && axis.SpeedLimited) status |= 1 << 12;
            if (axis.AlarmLatched) status |= 1 << 22;
            return status;
        }

        private bool DatumOn(SimAxis axis)
        {
            return InputOn(axis.Params["DATUM_IN"]);
        }

        // What the card reads on an input: the outside signal or a home switch wired to it, after INVERT_IN.
        private bool InputOn(float port)
        {
            int p = (int)port;
            if (p < 0 || p >= SimulatedInputs.InputCount) return false;
            bool raw = SimulatedInputs.Get(p);
            foreach (SimAxis axis in _axes)
            {
                if ((int)axis.Params["DATUM_IN"] == p && axis.Pulses <= 0 && axis.Pulses >= -DogWidth) raw = true;
            }
            return raw ^ _invertIn[p];
        }

        private void SetOutput(int port, bool on)
        {
            if (port >= 0 && port < OutputCount) _outputs[port] = on;
        }

        private double EndTarget(SimAxis axis)
        {
            Segment last = axis.Buffer.Count > 0 ? axis.Buffer.Last() : axis.Current;
            return last != null && last.Kind == SegmentKind.Move ? last.Target : axis.Pulses;
        }

        #endregion

        #region calls

        private int Locked(Func<int> action)
        {
            lock (_locker)
            {
                Advance();
                return action();
            }
        }

        private static bool ValidAxis(int axis) => axis >= 0 && axis < AxisCount;

        public int GetParam(string name, int index, ref float value)
        {
            float result = 0;
            int ret = Locked(() => ReadParam(name, index, out result));
            if (ret == 0) value = result;
            return ret;
        }

        private int ReadParam(string name, int index, out float value)
        {
            value = 0;
            if (!ValidAxis(index)) return ErrParam;
            SimAxis axis = _axes[index];
            switch (name.ToUpperInvariant())
            {
                case "DPOS": value = (float)axis.Dpos; break;
                case "MPOS": value = (float)((axis.Pulses - axis.MOrigin) / axis.Units); break;
                case "ENCODER": value = (float)(axis.Pulses - axis.MOrigin); break;
                case "MSPEED": value = (float)(axis.Vel / axis.Units); break;
                case "IDLE": value = axis.Busy ? 0 : -1; break;
                case "LOADED": value = axis.Buffer.Count == 0 ? -1 : 0; break;
                case "AXISSTATUS": value = AxisStatus(index); break;
                case "ENDMOVE_BUFFER": value = (float)((EndTarget(axis) - axis.DOrigin) / axis.Units); break;
                case "DRIVE_STATUS":
                    // DS402 status word: operation enabled or switch-on disabled, bit 10 target reached.
                    value = (axis.Params["AXIS_ENABLE"] != 0 ? 0x0237 : 0x0250) | (axis.Busy ? 0 : 0x0400);
                    break;
                default:
                    if (!axis.Params.TryGetValue(name.ToUpperInvariant(), out value)) return ErrNotSupported;
                    break;
            }
            return 0;
        }

        public int SetParam(string name, int index, float value)
        {
            return Locked(() => WriteParam(name, index, value));
        }

        private int WriteParam(string name, int index, float value)
        {
            if (!ValidAxis(index)) return ErrParam;
            SimAxis axis = _axes[index];
            string key = name.ToUpperInvariant();
            switch (key)
            {
                case "DPOS": axis.DOrigin = axis.Pulses - value * axis.Units; return 0;
                case "MPOS": axis.MOrigin = axis.Pulses - value * axis.Units; return 0;
                case "UNITS":
                case "MAX_SPEED":
                    if (value <= 0) return ErrParam;
                    break;
                case "DATUM_IN":
                case "FWD_IN":
                case "REV_IN":
                case "ALM_IN":
                    // -1 means no input.
                    if (value < -1 || value >= SimulatedInputs.InputCount) return ErrParam;
                    break;
            }
            if (!axis.Params.ContainsKey(key)) return ErrNotSupported;
            axis.Params[key] = value;
            return 0;
        }

        public int GetAllParam(string name, int count, float[] values)
        {
            return Locked(() =>
            {
                if (count < 0 || count > AxisCount || values == null || values.Length < count) return ErrParam;
                for (int i = 0; i < count; i++)
                {
                    int ret = ReadParam(name, i, out values[i]);
                    if (ret != 0) return ret;
                }
                return 0;
            });
        }

        public int Move(int count, int[] axes, float[] values, bool absolute)
        {
            return Locked(() =>
            {
                if (count <= 0 || axes == null || values == null || axes.Length < count || values.Length < count) return ErrParam;
                if (axes.Take(count).Any(a => !ValidAxis(a)) || axes.Take(count).Distinct().Count() != count) return ErrParam;
                var targets = new double[count];
                var distances = new double[count];
                for (int i = 0; i < count; i++)
                {
                    SimAxis axis = _axes[axes[i]];
                    targets[i] = absolute ? axis.DOrigin + values[i] * axis.Units : EndTarget(axis) + values[i] * axis.Units;
                    distances[i] = Math.Abs(targets[i] - EndTarget(axis)) / axis.Units;
                }
                // Interpolation: the path runs at the first axis's SPEED, so each axis gets the share of
                // its own speed that makes all of them arrive together.
                double length = Math.Sqrt(distances.Sum(d => d * d));
                SimAxis baseAxis = _axes[axes[0]];
                for (int i = 0; i < count; i++)
                {
                    SimAxis axis = _axes[axes[i]];
                    double scale = 1;
                    if (count > 1 && length > 0)
                    {
                        scale = baseAxis.Params["SPEED"] * distances[i] / length / Math.Max(axis.Params["SPEED"], float.Epsilon);
                    }
                    axis.Buffer.Enqueue(new Segment { Kind = SegmentKind.Move, Target = targets[i], Scale = scale });
                }
                return 0;
            });
        }

        public int VMove(int index, int direction)
        {
            return Locked(() =>
            {
                if (!ValidAxis(index) || (direction != 1 && direction != -1)) return ErrParam;
                SimAxis axis = _axes[index];
                axis.Buffer.Clear();
                axis.Current = new Segment { Kind = SegmentKind.VMove, Direction = direction };
                return 0;
            });
        }

        public int Cancel(int index, int mode)
        {
            return Locked(() => CancelAxis(index, mode, false));
        }

        public int RapidStop(int mode)
        {
            return Locked(() =>
            {
                for (int i = 0; i < AxisCount; i++)
                {
                    int ret = CancelAxis(i, mode, true);
                    if (ret != 0) return ret;
                }
                return 0;
            });
        }

        // Modes: 0 the current move, 1 the buffered moves, 2 both, 3 both at once without deceleration.
        private int CancelAxis(int index, int mode, bool rapid)
        {
            if (!ValidAxis(index) || mode < 0 || mode > 3) return ErrParam;
            SimAxis axis = _axes[index];
            if (mode != 0) axis.Buffer.Clear();
            if (mode == 3)
            {
                axis.Current = null;
                axis.Vel = 0;
            }
            else if (mode != 1 && axis.Current != null)
            {
                double units = axis.Units;
                double decel = (axis.Params["DECEL"] > 0 ? axis.Params["DECEL"] : axis.Params["ACCEL"]) * units;
                if (rapid) decel = Math.Max(decel, axis.Params["FASTDEC"] * units);
                axis.Current = new Segment { Kind = SegmentKind.Stop, Deceleration = decel > 0 ? decel : double.MaxValue };
            }
            if (mode != 1) axis.Homing = false;
            return 0;
        }

        // Modes: 0 clears the axis's error state, 3 homes forward, 4 homes backward (SPEED to the home
        // switch, HOMEWAIT ms, then CREEP back off it).
        public int Datum(int index, int mode)
        {
            return Locked(() =>
            {
                if (!ValidAxis(index)) return ErrParam;
                SimAxis axis = _axes[index];
                switch (mode)
                {
                    case 0:
                        if (!InputOn(axis.Params["ALM_IN"])) axis.AlarmLatched = false;
                        axis.Params["AXIS_STOPREASON"] = 0;
                        return 0;
                    case 3:
                    case 4:
                        axis.Buffer.Clear();
                        axis.Homing = true;
                        axis.Current = new Segment { Kind = SegmentKind.HomeSearch, Direction = mode == 3 ? 1 : -1 };
                        return 0;
                    default:
                        return ErrNotSupported;
                }
            });
        }

        public int GetIn(int port, ref uint value)
        {
            if (port < 0 || port >= SimulatedInputs.InputCount) return ErrParam;
            value = (uint)Locked(() => InputOn(port) ? 1 : 0);
            return 0;
        }

        public int GetOp(int port, ref uint value)
        {
            if (port < 0 || port >= OutputCount) return ErrParam;
            value = (uint)Locked(() => _outputs[port] ? 1 : 0);
            return 0;
        }

        public int SetOp(int port, uint value)
        {
            if (port < 0 || port >= OutputCount) return ErrParam;
            return Locked(() =>
            {
                _outputs[port] = value != 0;
                return 0;
            });
        }

        // The states are packed one bit per output, 32 to a word, from the first port on.
        public int SetOutMulti(int first, int last, uint[] states)
        {
            if (first > last || last >= OutputCount || states == null || states.Length * 32 < last - first + 1) return ErrParam;
            return Locked(() =>
            {
                for (int i = first; i <= last; i++)
                {
                    _outputs[i] = (states[(i - first) / 32] & (1u << ((i - first) % 32))) != 0;
                }
                return 0;
            });
        }

        public int SetInvertIn(int port, int invert)
        {
            if (port < 0 || port >= SimulatedInputs.InputCount) return ErrParam;
            return Locked(() =>
            {
                _invertIn[port] = invert != 0;
                return 0;
            });
        }

        public int GetInvertIn(int port, ref int value)
        {
            if (port < 0 || port >= SimulatedInputs.InputCount) return ErrParam;
            value = Locked(() => _invertIn[port] ? 1 : 0);
            return 0;
        }

        /// <summary>
        /// Nothing in this class ever writes _ad, so reading an analog input always gives 0 here,
        /// whereas a real controller returns the level measured on its input terminal.
        /// </summary>
        public int GetAnalog(bool output, int port, ref float value)
        {
            if (port < 0 || port >= AnalogCount) return ErrParam;
            lock (_locker)
            {
                value = output ? _da[port] : _ad[port];
            }
            return 0;
        }

        public int SetDA(int port, float value)
        {
            if (port < 0 || port >= AnalogCount) return ErrParam;
            lock (_locker)
            {
                _da[port] = value;
            }
            return 0;
        }

        public int Table(bool write, int start, int count, float[] values)
        {
            if (start < 0 || count < 0 || start + count > TableSize || values == null || values.Length < count) return ErrParam;
            lock (_locker)
            {
                if (write) Array.Copy(values, 0, _table, start, count);
                else Array.Copy(_table, start, values, 0, count);
            }
            return 0;
        }

        public int ModbusGet4x(ushort start, ushort count, ushort[] values)
        {
            if (start + count > _modbus4x.Length || values == null || values.Length < count) return ErrParam;
            lock (_locker)
            {
                Array.Copy(_modbus4x, start, values, 0, count);
            }
            return 0;
        }

        public int Pswitch(int num, int enable, int axis, int output, int state, float setPos, float resetPos)
        {
            if (num < 0 || num >= ComparatorCount) return ErrParam;
            if (enable != 0 && (!ValidAxis(axis) || output < 0 || output >= OutputCount)) return ErrParam;
            return Locked(() =>
            {
                _comparators[num] = enable == 0 ? null : new Comparator { Axis = axis, Output = output, State = state != 0, SetPos = setPos, ResetPos = resetPos };
                return 0;
            });
        }

        // Mode 1 starts comparing the TABLE points from start to end in the given direction (1 forward,
        // 0 backward); mode 2 stops and drops the points not reached.
        public int HwPswitch(int index, int mode, int direction, int start, int end)
        {
            if (!ValidAxis(index)) return ErrParam;
            return Locked(() =>
            {
                SimAxis axis = _axes[index];
                if (mode == 2)
                {
                    axis.HwPoints = null;
                    return 0;
                }
                if (mode != 1 || (direction != 0 && direction != 1) || start < 0 || end < start || end >= TableSize) return ErrParam;
                axis.HwPoints = _table.Skip(start).Take(end - start + 1).Select(p => (double)p).ToArray();
                axis.HwNext = 0;
                axis.HwDirection = direction;
                return 0;
            });
        }

        #endregion

        #region EtherCAT bus (slot 0)

        private static uint SdoKey(uint index, uint subIndex) => (index << 8) | (subIndex & 0xFF);

        private bool ValidNode(uint slot, uint node) => slot == 0 && _busInitialized && node < BusNodeCount;

        public int InitBus()
        {
            lock (_locker)
            {
                _busInitialized = true;
            }
            return 0;
        }

        public int GetInitStatus(ref int value)
        {
            lock (_locker)
            {
                value = _busInitialized ? 1 : 0;
            }
            return 0;
        }

        public int GetNodeNum(int slot, ref int value)
        {
            if (slot != 0) return ErrParam;
            lock (_locker)
            {
                value = _busInitialized ? BusNodeCount : 0;
            }
            return 0;
        }

        // Bit 0 node present, bit 1 communicating, bit 2 in operation.
        public int GetNodeStatus(uint slot, uint node, ref uint value)
        {
            lock (_locker)
            {
                if (!ValidNode(slot, node)) return ErrParam;
                // Every node that passes ValidNode reports the fixed value 7 here, whatever was
                // done to it, whereas a real bus reports each node's actual state.
                value = 7;
            }
            return 0;
        }

        // Info 0 vendor id, 1 product code, 2 revision (the drive's object 0x1018), 3 station alias.
        public int GetNodeInfo(uint slot, uint node, uint info, ref int value)
        {
            lock (_locker)
            {
                if (!ValidNode(slot, node) || info > 3) return ErrParam;
                // No station alias is ever set on the simulated drives.
                value = 0;
                if (info < 3) _sdo[node].TryGetValue(SdoKey(0x1018, info + 1), out value);
            }
            return 0;
        }

        // Types: 1 bool, 2 int8, 3 int16, 4 int32, 5 uint8, 6 uint16, 7 uint32.
        public int Sdo(bool write, uint slot, uint node, uint index, uint subIndex, uint type, ref int value)
        {
            lock (_locker)
            {
                if (!ValidNode(slot, node) || type < 1 || type > 7) return ErrParam;
                uint key = SdoKey(index, subIndex);
                if (write)
                {
                    _sdo[node][key] = value;
                    return 0;
                }
                _sdo[node].TryGetValue(key, out int raw);
                switch (type)
                {
                    case 1: value = raw != 0 ? 1 : 0; break;
                    case 2: value = (sbyte)raw; break;
                    case 3: value = (short)raw; break;
                    case 5: value = (byte)raw; break;
                    case 6: value = (ushort)raw; break;
                    default: value = raw; break;
                }
            }
            return 0;
        }

        // Modes: 0 current drive alarm, 1 alarm history (the simulated drives raise none), 2 the alarm
        // from the external alarm input.
        public int DriveClear(uint axis, uint mode)
        {
            if (axis >= AxisCount || mode > 2) return ErrParam;
            return Locked(() =>
            {
                if (mode == 2 && !InputOn(_axes[axis].Params["ALM_IN"])) _axes[axis].AlarmLatched = false;
                return 0;
            });
        }

        #endregion

        #region commands

        public int Execute(string command, StringBuilder response, uint responseLength)
        {
            string reply = "";
            int ret = Locked(() => RunCommand(command.Trim().ToUpperInvariant(), out reply));
            // The reply is cut to the buffer length the caller gives, keeping room for the terminating zero.
            if (reply.Length >= responseLength) reply = reply.Substring(0, (int)Math.Max(0, (long)responseLength - 1));
            response.Clear();
            response.Append(reply);
            return ret;
        }

        /// <summary>
        /// Only a few command forms are understood: queries, assignments, STOPTASK, RUNTASK, CANCEL
        /// and RAPIDSTOP. Any other command, such as a MOVE typed on the command line, is refused
        /// with ErrRefused, whereas a real controller's command line executes it.
        /// </summary>
        private int RunCommand(string command, out string reply)
        {
            reply = "";
            if (command.StartsWith("?*"))
            {
                var values = new string[AxisCount];
                for (int i = 0; i < AxisCount; i++)
                {
                    int ret = ReadParam(command.Substring(2).Trim(), i, out float v);
                    if (ret != 0) return ret;
                    values[i] = Format(v);
                }
                reply = string.Join(" ", values) + "\n";
                return 0;
            }
            if (command.StartsWith("?"))
            {
                if (!ParseName(command.Substring(1), out string name, out int index)) return ErrRefused;
                int ret = Query(name, index, out float value);
                if (ret == 0) reply = Format(value) + "\n";
                return ret;
            }
            if (command.StartsWith("STOPTASK"))
            {
                // No BASIC program runs on the simulated card, so every task is already stopped.
                return int.TryParse(command.Substring(8).Trim(), out int task) && task >= 0 && task < TaskCount ? 0 : ErrParam;
            }
            if (command.StartsWith("RUNTASK"))
            {
                // The simulated card holds no BASIC program, so no label can be found to run.
                return ErrRefused;
            }
            int equals = command.IndexOf('=');
            if (equals > 0)
            {
                if (!ParseName(command.Substring(0, equals), out string name, out int index)) return ErrRefused;
                if (!float.TryParse(command.Substring(equals + 1).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out float value)) return ErrRefused;
                return Assign(name, index, value);
            }
            if (ParseName(command, out string verb, out int argument))
            {
                // Without AXIS() a command acts on the command line's base axis 0.
                if (verb == "CANCEL") return CancelAxis(0, Math.Max(argument, 0), false);
                if (verb == "RAPIDSTOP")
                {
                    for (int i = 0; i < AxisCount; i++) CancelAxis(i, Math.Max(argument, 0), true);
                    return 0;
                }
            }
            return ErrRefused;
        }

        // NAME or NAME(index); a missing index is -1.
        private static bool ParseName(string text, out string name, out int index)
        {
            text = text.Trim();
            index = -1;
            int open = text.IndexOf('(');
            if (open < 0)
            {
                name = text;
                return name.Length > 0 && name.All(c => char.IsLetterOrDigit(c) || c == '_');
            }
            name = text.Substring(0, open).Trim();
            return text.EndsWith(")") && int.TryParse(text.Substring(open + 1, text.Length - open - 2), out index) && name.Length > 0;
        }

        private int Query(string name, int index, out float value)
        {
            value = 0;
            switch (name)
            {
                case "IN":
                    if (index < 0 || index >= SimulatedInputs.InputCount) return ErrParam;
                    value = InputOn(index) ? 1 : 0;
                    return 0;
                case "OP":
                    if (index < 0 || index >= OutputCount) return ErrParam;
                    value = _outputs[index] ? 1 : 0;
                    return 0;
                case "TABLE":
                    if (index < 0 || index >= TableSize) return ErrParam;
                    value = _table[index];
                    return 0;
                case "MODBUS_REG":
                    if (index < 0 || index >= _modbus4x.Length) return ErrParam;
                    value = _modbus4x[index];
                    return 0;
                default:
                    return ReadParam(name, Math.Max(index, 0), out value);
            }
        }

        private int Assign(string name, int index, float value)
        {
            switch (name)
            {
                case "OP":
                    if (index < 0 || index >= OutputCount) return ErrParam;
                    _outputs[index] = value != 0;
                    return 0;
                case "TABLE":
                    if (index < 0 || index >= TableSize) return ErrParam;
                    _table[index] = value;
                    return 0;
                case "MODBUS_REG":
                    if (index < 0 || index >= _modbus4x.Length) return ErrParam;
                    _modbus4x[index] = (ushort)value;
                    return 0;
                default:
                    return WriteParam(name, Math.Max(index, 0), value);
            }
        }

        private static string Format(float value)
        {
            return value.ToString("0.######", CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
