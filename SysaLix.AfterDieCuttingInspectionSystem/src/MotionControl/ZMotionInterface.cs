/*
 * Wraps one network connection to a motion controller card behind a single shared instance and
 * turns each ZMCAux call into a bool result. Connect or ForceConnect opens the handle that each
 * card call passes along, and Close sets it back to zero; only those two steps take the lock. Most
 * methods store the card's return code in LastErrorCode, with zero meaning success. Getters hand
 * back their value through an out parameter preset to a marker such as NaN or int.MinValue.
 * SetAxisInfo, the stage helpers and SendCommand are built on these wrappers and on text commands
 * sent through ZAux_Execute.
 */
using System;
using System.Text;

using SysaLix.EVSCore.Common;
using SysaLix.ZMotion;

namespace SysaLix.MotionControl
{
    public class ZMotionInterface
    {
        /// <summary>
        /// Created once when the type is first used; the private constructor stops other code from
        /// making a second one, so all callers share one handle and one LastErrorCode.
        /// </summary>
        public static ZMotionInterface Instance { get; } = new ZMotionInterface();

        /// <summary>
        /// Guards opening and closing the handle, so two threads cannot open or close it at the
        /// same time; the other card calls do not take this lock.
        /// </summary>
        private readonly object _locker4MotionCard = new object();
        private ZMotionInterface()
        {
        }

        /// <summary>
        /// Zero means no open connection. Connect sets it and Close clears it, and it is passed
        /// unchanged to every card call, so a call made before Connect reaches the library with a
        /// zero handle.
        /// </summary>
        public IntPtr ZMotionHandle { get; private set; }

        /// <summary>
        /// Derived only from the handle, with no live check of the card, so it stays true after the
        /// link drops until Close runs.
        /// </summary>
        public bool IsConnected => ZMotionHandle != IntPtr.Zero;

        /// <summary>
        /// Return code of the most recent card call, zero for success; each wrapper overwrites it,
        /// so read it right after the call whose failure matters.
        /// </summary>
        public int LastErrorCode { get; private set; }

        /// <summary>
        /// Set only by this class's own checks (count mismatch, Unknown output state, failed
        /// conversion); card failures leave it unchanged, so it can still hold a message from an
        /// earlier failure.
        /// </summary>
        public string LastErrorMessage { get; private set; }


        /// <summary>
        /// Returns true at once when a handle is already open, without looking at ip, so reaching a
        /// different address needs ForceConnect. An unreachable ip skips the open and leaves
        /// LastErrorCode untouched, and the result is false.
        /// </summary>
        public bool Connect(string ip)
        {
            if (IsConnected) return true;
            if (IpUtility.IsReachableIp(ip))
            {
                lock (_locker4MotionCard)
                {
                    // The outcome depends only on whether the handle written back is nonzero, not
                    // on the code returned here.
                    LastErrorCode = ZMCAux.ZAux_OpenEth(ip, out IntPtr handle);
                    ZMotionHandle = handle;
                }
            }
            return IsConnected;
        }

        /// <summary>
        /// 强制重连
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public bool ForceConnect(string ip)
        {
            // Close clears the handle first, so the Connect below does not take its early return
            // and opens a fresh connection.
            Close();
            return Connect(ip);
        }

        public void Close()
        {
            // With no handle there is nothing to close, and LastErrorCode keeps its previous
            // value.
            if (!IsConnected) return;
            lock (_locker4MotionCard)
            {
                LastErrorCode = ZMCAux.ZAux_Close(ZMotionHandle);
                // The handle is cleared even when closing fails, so IsConnected turns false either
                // way.
                ZMotionHandle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Pattern shared by the plain setters: the card's code goes into LastErrorCode and success
        /// means zero; neither the connection nor the arguments are checked here.
        /// </summary>
        public bool SetAxisType(int axisIndex, AxisType axisType)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetAtype(ZMotionHandle, axisIndex, (int)axisType);
            return LastErrorCode == 0;
        }

        public bool SetAxisUnits(int axisIndex, float units)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetUnits(ZMotionHandle, axisIndex, units);
            return LastErrorCode == 0;
        }

        public bool SetAxisSpeed(int axisIndex, float speed)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetSpeed(ZMotionHandle, axisIndex, speed); ;
            return LastErrorCode == 0;
        }

        public bool SetAxisAccel(int axisIndex, float accel)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetAccel(ZMotionHandle, axisIndex, accel);
            return LastErrorCode == 0;
        }

        public bool SetAxisDecel(int axisIndex, float decel)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetDecel(ZMotionHandle, axisIndex, decel);
            return LastErrorCode == 0;
        }

        public bool SetAxisSRamp(int axisIndex, float sramp)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetSramp(ZMotionHandle, axisIndex, sramp);
            return LastErrorCode == 0;
        }
        /// <summary>
        /// The out value starts as AxisType.虚拟轴, so callers get that type whenever the read fails;
        /// on success the raw integer from the card is cast to AxisType.
        /// </summary>
        public bool GetAxisType(int axisIndex, out AxisType axisType)
        {
            int val = -1;
            axisType = AxisType.虚拟轴;
            LastErrorCode = ZMCAux.ZAux_Direct_GetAtype(ZMotionHandle, axisIndex, ref val);
            // On a card error LastErrorMessage is left as it was; only LastErrorCode tells what
            // happened.
            if (LastErrorCode != 0) return false;

            try
            {
                axisType = (AxisType)val;
                return true;
            }
            catch (Exception ex)
            {
                LastErrorMessage = "获取轴类型时出现意外值" + ex.Message;
                return false;
            }
        }

        public bool GetAxisUnits(int axisIndex, out float units)
        {
            // NaN is only the preset; the card writes into the same variable through ref, so
            // callers should check the bool result rather than test the value.
            units = float.NaN;
            LastErrorCode = ZMCAux.ZAux_Direct_GetUnits(ZMotionHandle, axisIndex, ref units);
            return LastErrorCode == 0;
        }

        public bool GetAxisSpeed(int axisIndex, out float speed)
        {
            speed = float.NaN;
            LastErrorCode = ZMCAux.ZAux_Direct_GetSpeed(ZMotionHandle, axisIndex, ref speed);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// Reads the set speed, then the measured speed. &amp;&amp; skips the second read when the
        /// first fails, leaving mSpeed NaN and LastErrorCode holding the first call's code.
        /// </summary>
        public bool GetAxisSpeed(int axisIndex, out float speed, out float mSpeed)
        {
            mSpeed = float.NaN;
            return GetAxisSpeed(axisIndex, out speed) && GetAxisMSpeed(axisIndex, out mSpeed);
        }

        public bool GetAxisAccel(int axisIndex, out float accel)
        {
            accel = float.NaN;
            LastErrorCode = ZMCAux.ZAux_Direct_GetAccel(ZMotionHandle, axisIndex, ref accel);
            return LastErrorCode == 0;
        }

        public bool GetAxisDecel(int axisIndex, out float decel)
        {
            decel = float.NaN;
            LastErrorCode = ZMCAux.ZAux_Direct_GetDecel(ZMotionHandle, axisIndex, ref decel);
            return LastErrorCode == 0;
        }

        public bool GetAxisSramp(int axisIndex, out float sramp)
        {
            sramp = float.NaN;
            LastErrorCode = ZMCAux.ZAux_Direct_GetSramp(ZMotionHandle, axisIndex, ref sramp);
            return LastErrorCode == 0;
        }
        /// <summary>
        /// SetAxisInfo later gives the same port number to SetInPortInvertState, so both refer to
        /// one input.
        /// </summary>
        public bool SetAxisDatumIn(int axisIndex, int ioPort)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetDatumIn(ZMotionHandle, axisIndex, ioPort);
            return LastErrorCode == 0;
        }

        public bool SetAxisForewardIn(int axisIndex, int ioPort)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetFwdIn(ZMotionHandle, axisIndex, ioPort);
            return LastErrorCode == 0;
        }

        public bool SetAxisBackwardIn(int axisIndex, int ioPort)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetRevIn(ZMotionHandle, axisIndex, ioPort);
            return LastErrorCode == 0;
        }

        public bool SetAxisAlarmIn(int axisIndex, int ioPort)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetAlmIn(ZMotionHandle, axisIndex, ioPort);
            return LastErrorCode == 0;
        }

        public bool GetAxisDatumIn(int axisIndex, out int ioPort)
        {
            // int.MinValue is the preset, distinct from -1 and from the port numbers 0 and up that
            // SetAxisInfo treats as real ports.
            ioPort = int.MinValue;
            LastErrorCode = ZMCAux.ZAux_Direct_GetDatumIn(ZMotionHandle, axisIndex, ref ioPort);
            return LastErrorCode == 0;
        }

        public bool GetAxisForewardIn(int axisIndex, out int ioPort)
        {
            ioPort = int.MinValue;
            LastErrorCode = ZMCAux.ZAux_Direct_GetFwdIn(ZMotionHandle, axisIndex, ref ioPort);
            return LastErrorCode == 0;
        }

        public bool GetAxisBackwardIn(int axisIndex, out int ioPort)
        {
            ioPort = int.MinValue;
            LastErrorCode = ZMCAux.ZAux_Direct_GetRevIn(ZMotionHandle, axisIndex, ref ioPort);
            return LastErrorCode == 0;
        }

        public bool GetAxisAlarmIn(int axisIndex, out int ioPort)
        {
            ioPort = int.MinValue;
            LastErrorCode = ZMCAux.ZAux_Direct_GetAlmIn(ZMotionHandle, axisIndex, ref ioPort);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// Only a reported -1 counts as idle; any other value, including the untouched int.MinValue
        /// preset, gives false. val is tested whatever the return code, so check the bool result
        /// before trusting isIdle.
        /// </summary>
        public bool GetAxisIsIdle(int axisIndex, out bool isIdle)
        {
            isIdle = false;
            int val = int.MinValue;
            LastErrorCode = ZMCAux.ZAux_Direct_GetIfIdle(ZMotionHandle, axisIndex, ref val);
            if (val == -1) isIdle = true;
            return LastErrorCode == 0;
        }

        /// <summary>
        /// The status word is passed through raw; none of its bits are interpreted here.
        /// </summary>
        public bool GetAxisStatus(int axisIndex, out int statusCode)
        {
            statusCode = int.MinValue;
            LastErrorCode = ZMCAux.ZAux_Direct_GetAxisStatus(ZMotionHandle, axisIndex, ref statusCode);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// Same -1 convention as GetAxisIsIdle, read through ZAux_Direct_GetLoaded.
        /// </summary>
        public bool GetAxisLoadedStatus(int axisIndex, out bool isFinished)
        {
            isFinished = false;
            int val = int.MinValue;
            LastErrorCode = ZMCAux.ZAux_Direct_GetLoaded(ZMotionHandle, axisIndex, ref val);
            if (val == -1) isFinished = true;
            return LastErrorCode == 0;
        }

        public bool GetAxisDPos(int axisIndex, out float val)
        {
            val = float.NaN;
            LastErrorCode = ZMCAux.ZAux_Direct_GetDpos(ZMotionHandle, axisIndex, ref val);
            return LastErrorCode == 0;
        }

        public bool SetAxisDPos(int axisIndex, float val)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetDpos(ZMotionHandle, axisIndex, val);
            return LastErrorCode == 0;
        }

        public bool GetAxisMPos(int axisIndex, out float val)
        {
            val = float.NaN;
            LastErrorCode = ZMCAux.ZAux_Direct_GetMpos(ZMotionHandle, axisIndex, ref val);
            return LastErrorCode == 0;
        }

        public bool SetAxisMPos(int axisIndex, float val)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetMpos(ZMotionHandle, axisIndex, val);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// Two separate card reads, so the pair is not sampled at one instant; when the first read
        /// fails the second is skipped and mpos stays NaN.
        /// </summary>
        public bool GetAxisPos(int axisIndex, out float dpos, out float mpos)
        {
            mpos = float.NaN;
            return GetAxisDPos(axisIndex, out dpos) && GetAxisMPos(axisIndex, out mpos);
        }

        /// <summary>
        /// key is sent to the card as a parameter name; an unknown name shows up as a nonzero
        /// LastErrorCode.
        /// </summary>
        public bool GetAxisParameter(int axisIndex, string key, out float val)
        {
            val = float.NaN;
            LastErrorCode = ZMCAux.ZAux_Direct_GetParam(ZMotionHandle, key, axisIndex, ref val);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// The first argument here is a count, not an axis index: it sizes the array and is passed
        /// as the count, e.g. 4 gives a four-element array. A negative count throws
        /// OverflowException when the array is made.
        /// </summary>
        public bool GetAxisParameter(int axisNumber, string key, out float[] vals)
        {
            vals = new float[axisNumber];
            LastErrorCode = ZMCAux.ZAux_Direct_GetAllAxisPara(ZMotionHandle, key, axisNumber, vals);
            return LastErrorCode == 0;
        }

        public bool SetAxisParameter(int axisIndex, string key, float val)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetParam(ZMotionHandle, key, axisIndex, val);
            return LastErrorCode == 0;
        }

        public bool GetAxisFastDecel(int axisIndex, out float val)
        {
            val = float.NaN;
            LastErrorCode = ZMCAux.ZAux_Direct_GetFastDec(ZMotionHandle, axisIndex, ref val);
            return LastErrorCode == 0;
        }

        public bool SetAxisFastDecel(int axisIndex, float val)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetFastDec(ZMotionHandle, axisIndex, val);
            return LastErrorCode == 0;
        }

        public bool GetAxisLSpeed(int axisIndex, out float val)
        {
            val = float.NaN;
            LastErrorCode = ZMCAux.ZAux_Direct_GetLspeed(ZMotionHandle, axisIndex, ref val);
            return LastErrorCode == 0;
        }

        public bool SetAxisLSpeed(int axisIndex, float val)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetLspeed(ZMotionHandle, axisIndex, val);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// Max speed is read and written as an int, unlike the float speed values above.
        /// </summary>
        public bool GetAxisMaxSpeed(int axisIndex, out int val)
        {
            val = int.MinValue;
            LastErrorCode = ZMCAux.ZAux_Direct_GetMaxSpeed(ZMotionHandle, axisIndex, ref val);
            return LastErrorCode == 0;
        }

        public bool SetAxisMaxSpeed(int axisIndex, int val)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetMaxSpeed(ZMotionHandle, axisIndex, val);
            return LastErrorCode == 0;
        }


        /// <summary>
        /// Takes no axis index and acts on the card as a whole, sending the Emergency cancel mode
        /// as its int value.
        /// </summary>
        public bool EmergencyStop()
        {
            LastErrorCode = ZMCAux.ZAux_Direct_Rapidstop(ZMotionHandle, (int)MotionCancelMode.Emergency);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// Counterpart of MoveAbs that takes a distance rather than a target position.
        /// </summary>
        public bool Move(int axisIndex, float distance)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_Single_Move(ZMotionHandle, axisIndex, distance);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// Null arrays throw before any card call; unequal lengths return false with a message and
        /// leave LastErrorCode as the previous call set it. Element i of distanceList pairs with
        /// axisList[i], e.g. axes {0,1} with {10,-5}.
        /// </summary>
        public bool Move(int[] axisList, float[] distanceList)
        {
            if (axisList == null)
            {
                throw new ArgumentNullException(nameof(axisList));
            }

            if (distanceList == null)
            {
                throw new ArgumentNullException(nameof(distanceList));
            }

            if (axisList.Length != distanceList.Length)
            {
                LastErrorMessage = "轴的数量和距离数量不一致";
                return false;
            }

            // The count comes from axisList.Length, which equals distanceList.Length after the
            // check above; two empty arrays still reach the card with a count of zero.
            LastErrorCode = ZMCAux.ZAux_Direct_Move(ZMotionHandle, axisList.Length, axisList, distanceList);
            return LastErrorCode == 0;
        }


        public bool MoveAbs(int axisIndex, float position)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_Single_MoveAbs(ZMotionHandle, axisIndex, position);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// Same null and length checks as the multi-axis Move, with absolute target positions in
        /// place of distances.
        /// </summary>
        public bool MoveAbs(int[] axisList, float[] positionList)
        {
            if (axisList == null)
            {
                throw new ArgumentNullException(nameof(axisList));
            }

            if (positionList == null)
            {
                throw new ArgumentNullException(nameof(positionList));
            }

            if (axisList.Length != positionList.Length)
            {
                LastErrorMessage = "轴的数量和坐标数量不一致";
                return false;
            }
            LastErrorCode = ZMCAux.ZAux_Direct_MoveAbs(ZMotionHandle, axisList.Length, axisList, positionList);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// Starts continuous motion in the given direction, sent as its int value; nothing in this
        /// method ends it, and the shown ways to stop motion are Cancel and EmergencyStop.
        /// </summary>
        public bool VMove(int axisIndex, MotionDirection dir)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_Single_Vmove(ZMotionHandle, axisIndex, (int)dir);
            return LastErrorCode == 0;
        }

        public bool Cancel(int axisIndex, MotionCancelMode mode)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_Single_Cancel(ZMotionHandle, axisIndex, (int)mode);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// mode goes to the card as its int value; the creep speed, home wait and datum input set
        /// by this class are the related settings.
        /// </summary>
        public bool Datum(int axisIndex, DatumMode mode)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_Single_Datum(ZMotionHandle, axisIndex, (int)mode);
            return LastErrorCode == 0;
        }

        public bool SetAxisCreepSpeed(int axisIndex, float val)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetCreep(ZMotionHandle, axisIndex, val);
            return LastErrorCode == 0;
        }

        public bool GetAxisCreepSpeed(int axisIndex, out float val)
        {
            val = float.NaN;
            LastErrorCode = ZMCAux.ZAux_Direct_GetCreep(ZMotionHandle, axisIndex, ref val);
            return LastErrorCode == 0;
        }

        public bool SetAxisHomeWait(int axisIndex, int val)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetHomeWait(ZMotionHandle, axisIndex, val);
            return LastErrorCode == 0;
        }

        public bool GetAxisHomeWait(int axisIndex, out int val)
        {
            val = int.MinValue;
            LastErrorCode = ZMCAux.ZAux_Direct_GetHomeWait(ZMotionHandle, axisIndex, ref val);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// The raw uint from the card is cast to int and then to IoState; when the read fails the
        /// Unknown preset stays.
        /// </summary>
        public bool GetIOIn(int ioPortIndex, out IoState iOState)
        {
            iOState = IoState.Unknown;
            uint val = 0;
            LastErrorCode = ZMCAux.ZAux_Direct_GetIn(ZMotionHandle, ioPortIndex, ref val);
            if (LastErrorCode != 0) return false;

            try
            {
                iOState = (IoState)(int)val;
                return true;
            }
            catch (Exception ex)
            {
                LastErrorMessage = "获取输入口状态时出现意外值" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Unknown is refused before any card call, returning false with a message and leaving
        /// LastErrorCode unchanged; other states are sent as their uint values.
        /// </summary>
        public bool SetIoOut(int ioPortIndex, IoState iOState)
        {
            if (iOState == IoState.Unknown)
            {
                LastErrorMessage = "输出口的状态不能设置为\"Unknown\"";
                return false;
            }
            LastErrorCode = ZMCAux.ZAux_Direct_SetOp(ZMotionHandle, ioPortIndex, (uint)iOState);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// Writes a range of outputs in one call; both indexes are cast to ushort, so a negative or
        /// too large index wraps in the default unchecked context, and states is handed to the card
        /// unchanged.
        /// </summary>
        public bool SetIoOut(int ioPortStartIndex, int ioPortEndIndex, uint[] states)
        {
            LastErrorCode = ZMCAux.ZAux_SetOutMulti(ZMotionHandle, (ushort)ioPortStartIndex, (ushort)ioPortEndIndex, states);
            return LastErrorCode == 0;
        }

        public bool GetIOOut(int ioPortIndex, out IoState iOState)
        {
            iOState = IoState.Unknown;
            uint val = 0;
            LastErrorCode = ZMCAux.ZAux_Direct_GetOp(ZMotionHandle, ioPortIndex, ref val);
            if (LastErrorCode != 0) return false;

            try
            {
                iOState = (IoState)(int)val;
                return true;
            }
            catch (Exception ex)
            {
                LastErrorMessage = "获取输出口状态时出现意外值" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// The inversion state goes to the card as its int value; SetAxisInfo uses this for the
        /// datum and limit inputs of an axis.
        /// </summary>
        public bool SetInPortInvertState(int ioPortIndex, IoInvertedState invertState)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetInvertIn(ZMotionHandle, ioPortIndex, (int)invertState);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// The cast happens only when the read succeeds; on failure the Unknown preset stays.
        /// </summary>
        public bool GetInPortInvertState(int ioPortIndex, out IoInvertedState invertState)
        {
            invertState = IoInvertedState.Unknown;
            int val = int.MinValue;
            LastErrorCode = ZMCAux.ZAux_Direct_GetInvertIn(ZMotionHandle, ioPortIndex, ref val);
            if (LastErrorCode == 0)
            {
                invertState = (IoInvertedState)val;
            }
            return LastErrorCode == 0;
        }


        /// <summary>
        /// The preset here is float.MaxValue rather than NaN, so a caller testing for NaN will not
        /// spot an unread analog value.
        /// </summary>
        public bool GetADIn(int ioIndex, out float val)
        {
            val = float.MaxValue;
            LastErrorCode = ZMCAux.ZAux_Direct_GetAD(ZMotionHandle, ioIndex, ref val);
            return LastErrorCode == 0;
        }

        public bool SetDAOut(int ioIndex, float val)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetDA(ZMotionHandle, ioIndex, val);
            return LastErrorCode == 0;
        }

        public bool GetDAOut(int ioIndex, out float val)
        {
            val = float.MaxValue;
            LastErrorCode = ZMCAux.ZAux_Direct_GetDA(ZMotionHandle, ioIndex, ref val);
            return LastErrorCode == 0;
        }


        public bool GetAxisEncoder(int axisIndex, out float val)
        {
            val = float.NaN;
            LastErrorCode = ZMCAux.ZAux_Direct_GetEncoder(ZMotionHandle, axisIndex, ref val);
            return LastErrorCode == 0;
        }

        public bool GetAxisMSpeed(int axisIndex, out float val)
        {
            val = float.NaN;
            LastErrorCode = ZMCAux.ZAux_Direct_GetMspeed(ZMotionHandle, axisIndex, ref val);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// addr goes to the card unchanged; GetAxisAddress reads it back with an int.MinValue
        /// preset.
        /// </summary>
        public bool SetAxisAddress(int axisIndex, int addr)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetAxisAddress(ZMotionHandle, axisIndex, addr);
            return LastErrorCode == 0;
        }

        public bool GetAxisAddress(int axisIndex, out int addr)
        {
            addr = int.MinValue;
            LastErrorCode = ZMCAux.ZAux_Direct_GetAxisAddress(ZMotionHandle, axisIndex, ref addr);
            return LastErrorCode == 0;
        }


        /// <summary>
        /// The element count is taken from val.Length, so a null array throws before any card call.
        /// HardwardPosCompare later refers to entries of this table by index range.
        /// </summary>
        public bool WriteTable(int startIndex, float[] val)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetTable(ZMotionHandle, startIndex, val.Length, val);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// length sizes both the buffer and the read; a negative length throws OverflowException
        /// when the array is made.
        /// </summary>
        public bool ReadTable(int startIndex, int length, out float[] val)
        {
            val = new float[length];
            LastErrorCode = ZMCAux.ZAux_Direct_GetTable(ZMotionHandle, startIndex, length, val);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// Only the code for starting initialisation comes back here; BusCmd_GetInitIsSucceed
        /// reports whether it worked.
        /// </summary>
        public bool BusCmd_Init()
        {
            LastErrorCode = ZMCAux.ZAux_BusCmd_InitBus(ZMotionHandle);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// Only a reported 1 counts as success; a failed read also leaves isSuccees false, so check
        /// the bool result to tell not initialised from not read.
        /// </summary>
        public bool BusCmd_GetInitIsSucceed(out bool isSuccees)
        {
            isSuccees = false;
            int val = int.MinValue;
            LastErrorCode = ZMCAux.ZAux_BusCmd_GetInitStatus(ZMotionHandle, ref val);
            if (LastErrorCode == 0)
            {
                if (val == 1) isSuccees = true;
            }
            return LastErrorCode == 0;
        }

        public bool BusCmd_GetErrorMark(int axisIndex, out int mark)
        {
            mark = int.MinValue;
            LastErrorCode = ZMCAux.ZAux_Direct_GetErrormask(ZMotionHandle, axisIndex, ref mark);

            return LastErrorCode == 0;
        }

        public bool BusCmd_SetErrorMark(int axisIndex, int mark)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetErrormask(ZMotionHandle, axisIndex, mark);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// The preset is 0 rather than a marker, so a failed read looks like status 0 unless the
        /// bool result is checked.
        /// </summary>
        public bool BusCmd_GetNodeStatus(uint slotIndex, uint nodeIndex, out uint nodeStatus)
        {
            nodeStatus = 0;
            LastErrorCode = ZMCAux.ZAux_BusCmd_GetNodeStatus(ZMotionHandle, slotIndex, nodeIndex, ref nodeStatus);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// true is sent as 1 and false as 0, the same convention BusCmd_GetAxisEnabled reads back.
        /// </summary>
        public bool BusCmd_SetAxisEnable(int axisIndex, bool enabled)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_SetAxisEnable(ZMotionHandle, axisIndex, enabled ? 1 : 0);
            return LastErrorCode == 0;

        }

        /// <summary>
        /// Only 1 reads as enabled; any other value from the card gives false.
        /// </summary>
        public bool BusCmd_GetAxisEnabled(int axisIndex, out bool enabled)
        {
            enabled = false;
            int val = int.MinValue;
            LastErrorCode = ZMCAux.ZAux_Direct_GetAxisEnable(ZMotionHandle, axisIndex, ref val);
            if (LastErrorCode == 0)
            {
                enabled = val == 1;
            }
            return LastErrorCode == 0;

        }

        /// <summary>
        /// axisIndex and mode are cast to uint, so a negative index wraps to a large value.
        /// </summary>
        public bool BusCmd_ClearDriveError(int axisIndex, ServoErrorClearMode mode)
        {
            LastErrorCode = ZMCAux.ZAux_BusCmd_DriveClear(ZMotionHandle, (uint)axisIndex, (uint)mode);
            return LastErrorCode == 0;

        }

        public bool BusCmd_GetNodeNum(int slotIndex, out int val)
        {
            val = int.MinValue;
            LastErrorCode = ZMCAux.ZAux_BusCmd_GetNodeNum(ZMotionHandle, slotIndex, ref val);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// Slot, node and info index are cast to uint for the card; infoIndex picks which node
        /// property is returned in info.
        /// </summary>
        public bool BusCmd_GetNodeInfo(int slotIndex, int nodeIndex, BusNodeInfoIndex infoIndex, out int info)
        {
            info = int.MinValue;
            LastErrorCode = ZMCAux.ZAux_BusCmd_GetNodeInfo(ZMotionHandle, (uint)slotIndex, (uint)nodeIndex, (uint)infoIndex, ref info);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// type is passed to the card as its uint value while val stays an int in every case.
        /// </summary>
        public bool BusCmd_SDOWrite(int slotIndex, int nodeIndex, uint dctIndex, uint subIndex, BusSdoDataType type, int val)
        {
            LastErrorCode = ZMCAux.ZAux_BusCmd_SDOWrite(ZMotionHandle, (uint)slotIndex, (uint)nodeIndex, dctIndex, subIndex, (uint)type, val);
            return LastErrorCode == 0;
        }

        public bool BusCmd_SDORead(int slotIndex, int nodeIndex, uint dctIndex, uint subIndex, BusSdoDataType type, out int val)
        {
            val = int.MinValue;
            LastErrorCode = ZMCAux.ZAux_BusCmd_SDORead(ZMotionHandle, (uint)slotIndex, (uint)nodeIndex, dctIndex, subIndex, (uint)type, ref val);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// The card call takes the comparator first and enable as 1 or 0; outState is sent as its
        /// int value. With the defaults, comparison is enabled and the output state is On.
        /// </summary>
        public bool SoftwarePosCompare(int axisIndex, int comparatorIndex, int outPortIndex, float setPos, float resetPos, bool enable = true, IoState outState = IoState.On)
        {
            LastErrorCode = ZMCAux.ZAux_Direct_Pswitch(ZMotionHandle, comparatorIndex, enable ? 1 : 0, axisIndex, outPortIndex, (int)outState, setPos, resetPos);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// tableStartIndex and tableEndIndex name entries in the table that WriteTable fills; the
        /// fourth card argument is always 0 here.
        /// </summary>
        public bool HardwardPosCompare(int axisIndex, int tableStartIndex, int tableEndIndex, ComparatorMode mode = ComparatorMode.Start, CompareDirection direction = CompareDirection.Forward)
        {

            LastErrorCode = ZMCAux.ZAux_Direct_HwPswitch(ZMotionHandle, axisIndex, (int)mode, (int)direction, 0, tableStartIndex, tableEndIndex);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// Takes no arguments; the result is only the card's return code.
        /// </summary>
        public bool Trigger()
        {
            LastErrorCode = ZMCAux.ZAux_Trigger(ZMotionHandle);
            return LastErrorCode == 0;
        }

        /// <summary>
        /// The reply buffer holds 1024 characters and the same size is given to the card. Any
        /// non-empty reply loses exactly its last character, whatever it is, e.g. a four-character
        /// reply ending in a carriage return comes back as three.
        /// </summary>
        public bool SendCommand(string Command, out string rtResult)
        {
            uint len = 1024;
            StringBuilder rt = new StringBuilder((int)len);
            LastErrorCode = ZMCAux.ZAux_Execute(ZMotionHandle, Command, rt, len);
            //去掉结果中末尾的"\r"
            string result = rt.ToString();
            rtResult = result.Length > 0
                ? result.Substring(0, result.Length - 1)
                : result;
            return LastErrorCode == 0;
        }

        /// <summary>
        /// Only the two return codes decide the result. rt receives the controller's reply and
        /// its capacity is the reply length given to the card; LastErrorCode is left as it was.
        /// </summary>
        public bool ExecuteSubProcess(string processName, ref StringBuilder rt)
        {
            // Task 5 is stopped first; if that fails, nothing new is run. Both calls share rt, so
            // afterwards it holds the reply to RUNTASK.
            int rtCode_Stop = ZMCAux.ZAux_Execute(ZMotionHandle, "STOPTASK 5", rt, (uint)rt.Capacity);
            if (rtCode_Stop != 0) return false;
            // processName follows the comma as the text to run, e.g. "VMOVE(1)" gives "RUNTASK
            // 5,VMOVE(1)".
            int rtCode_Run = ZMCAux.ZAux_Execute(ZMotionHandle, "RUNTASK 5," + processName, rt, (uint)rt.Capacity);
            return rtCode_Run == 0;
        }


        /// <summary>
        /// Reply text and result are both discarded; a failure shows only in LastErrorCode.
        /// </summary>
        public void Stop()
        {
            SendCommand("CANCEL(2)", out _);
        }


        /// <summary>
        /// The first call's result is ignored; the second call again stops task 5 before running
        /// VMOVE(1), and its result is what is returned.
        /// </summary>
        public bool SendStagePlus()
        {
            StringBuilder sb = new StringBuilder(100);
            ExecuteSubProcess("BASE(0)", ref sb);
            return ExecuteSubProcess("VMOVE(1)", ref sb);
        }


        /// <summary>
        /// Same two-step sequence as SendStagePlus, running VMOVE(-1) in the second step.
        /// </summary>
        public bool SendStageMinus()
        {
            StringBuilder sb = new StringBuilder(100);
            ExecuteSubProcess("BASE(0)", ref sb);
            return ExecuteSubProcess("VMOVE(-1)", ref sb);
        }


        /// <summary>
        /// Same two-step sequence, running CANCEL in the second step.
        /// </summary>
        public bool SendStageStop()
        {
            StringBuilder sb = new StringBuilder(100);
            ExecuteSubProcess("BASE(0)", ref sb);
            return ExecuteSubProcess("CANCEL", ref sb);
        }


        /// <summary>
        /// Each setter overwrites LastErrorCode and its result is ignored, so afterwards
        /// LastErrorCode only reflects the last call made. Axis type and units go first,
        /// before the values measured in units.
        /// </summary>
        public void SetAxisInfo(Axis axis)
        {
            Instance.SetAxisType(axis.Index, axis.AxisType);
            Instance.SetAxisUnits(axis.Index, axis.Units);
            Instance.SetAxisSpeed(axis.Index, axis.Speed);
            Instance.SetAxisAccel(axis.Index, axis.Accel);
            Instance.SetAxisDecel(axis.Index, axis.Decel);
            Instance.SetAxisFastDecel(axis.Index, axis.FastDeccel);
            Instance.SetAxisCreepSpeed(axis.Index, axis.CreepSpeed);
            Instance.SetAxisHomeWait(axis.Index, axis.HomeWait);
            Instance.SetAxisSRamp(axis.Index, axis.SRamp);
            Instance.SetAxisMaxSpeed(axis.Index, axis.MaxSpeed);
            // Port numbers come straight from the Axis object with no range check before being
            // handed to the card.
            Instance.SetAxisDatumIn(axis.Index, axis.DatumIn);
            Instance.SetAxisForewardIn(axis.Index, axis.ForewardIn);
            Instance.SetAxisBackwardIn(axis.Index, axis.BackwardIn);
            // The same inversion state is applied to the datum, forward and reverse input ports
            // alike. These are I/O port numbers, not axis indices; -1 (no port) is skipped here,
            // while the card itself takes -1 above as "no input".
            if (axis.DatumIn >= 0) Instance.SetInPortInvertState(axis.DatumIn, axis.IoInvertedState);
            if (axis.ForewardIn >= 0) Instance.SetInPortInvertState(axis.ForewardIn, axis.IoInvertedState);
            if (axis.BackwardIn >= 0) Instance.SetInPortInvertState(axis.BackwardIn, axis.IoInvertedState);
            // The enable output is written last, after all other settings: On when axis.Enabled is
            // true, otherwise Off; a negative port skips it, as for the inputs.
            if (axis.EnableOutport >= 0) Instance.SetIoOut(axis.EnableOutport, axis.Enabled ? IoState.On : IoState.Off);
        }

    }
}
