// Stand-in for ZMCAux, the ZMotion motion card vendor's C# wrapper of zauxdll.dll (the ZAux_*
// functions). Instead of a controller on the network each function works on a simulated card
// (SimulatedCard.cs): ZAux_OpenEth opens the card at an address and hands out a handle, and every other
// call reads or changes that card's state. Only the functions the project calls are here, with the
// signatures its calls imply; SetSimulatedInput stands in for the machine's sensors and buttons.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace SysaLix.ZMotion
{
    /// <summary>
    /// Every ZAux call looks up its handle in a locked table that maps handles to simulated cards,
    /// then hands its arguments to that card and returns the card's result code, where 0 means
    /// success. An unknown or closed handle gives SimulatedCard.ErrHandle before any card method
    /// runs. The typed axis getters and setters are thin wrappers over the named-parameter calls:
    /// for example, ZAux_Direct_GetAtype reads the "ATYPE" parameter as a float and truncates it to
    /// int. ZAux_OpenEth must come first, since it is the only call that adds a handle to the
    /// table.
    /// </summary>
    public static class ZMCAux
    {
        private static readonly Dictionary<string, SimulatedCard> _cards = new Dictionary<string, SimulatedCard>();
        private static readonly Dictionary<IntPtr, SimulatedCard> _handles = new Dictionary<IntPtr, SimulatedCard>();
        private static readonly object _locker = new object();
        private static int _nextHandle = 0x1000;

        /// <summary>
        /// Switches an input of the simulated machine on or off, as a sensor or button wired to it would.
        /// The file ZMotionInputs.txt beside the program does the same from outside (see SimulatedInputs.cs).
        /// </summary>
        public static void SetSimulatedInput(int port, bool on)
        {
            SimulatedInputs.Set(port, on);
        }

        private static SimulatedCard Card(IntPtr handle)
        {
            lock (_locker)
            {
                _handles.TryGetValue(handle, out SimulatedCard card);
                return card;
            }
        }

        public static int ZAux_OpenEth(string ipaddr, out IntPtr phandle)
        {
            phandle = IntPtr.Zero;
            // Any string that parses as an IPv4 or IPv6 address succeeds here without contacting
            // anything, whereas the vendor library returns an error when no controller answers at
            // that address.
            if (!IPAddress.TryParse(ipaddr ?? "", out _)) return SimulatedCard.ErrParam;
            lock (_locker)
            {
                // One card per address; opening it again gives a new handle to the same card.
                if (!_cards.TryGetValue(ipaddr, out SimulatedCard card))
                {
                    card = new SimulatedCard();
                    _cards[ipaddr] = card;
                }
                phandle = new IntPtr(_nextHandle++);
                _handles[phandle] = card;
            }
            return 0;
        }

        public static int ZAux_Close(IntPtr handle)
        {
            lock (_locker)
            {
                return _handles.Remove(handle) ? 0 : SimulatedCard.ErrHandle;
            }
        }

        #region axis parameters

        public static int ZAux_Direct_GetParam(IntPtr handle, string sParam, int iaxis, ref float pfValue)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.GetParam(sParam, iaxis, ref pfValue);
        }

        public static int ZAux_Direct_SetParam(IntPtr handle, string sParam, int iaxis, float fset)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.SetParam(sParam, iaxis, fset);
        }

        public static int ZAux_Direct_GetAllAxisPara(IntPtr handle, string sParam, int imaxaxis, float[] pfValue)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.GetAllParam(sParam, imaxaxis, pfValue);
        }

        private static int GetInt(IntPtr handle, string name, int iaxis, ref int piValue)
        {
            float value = 0;
            int ret = ZAux_Direct_GetParam(handle, name, iaxis, ref value);
            if (ret == 0) piValue = (int)value;
            return ret;
        }

        public static int ZAux_Direct_SetAtype(IntPtr handle, int iaxis, int iValue) => ZAux_Direct_SetParam(handle, "ATYPE", iaxis, iValue);
        public static int ZAux_Direct_SetDatumIn(IntPtr handle, int iaxis, int iValue) => ZAux_Direct_SetParam(handle, "DATUM_IN", iaxis, iValue);
        public static int ZAux_Direct_SetFwdIn(IntPtr handle, int iaxis, int iValue) => ZAux_Direct_SetParam(handle, "FWD_IN", iaxis, iValue);
        public static int ZAux_Direct_SetRevIn(IntPtr handle, int iaxis, int iValue) => ZAux_Direct_SetParam(handle, "REV_IN", iaxis, iValue);
        public static int ZAux_Direct_SetAlmIn(IntPtr handle, int iaxis, int iValue) => ZAux_Direct_SetParam(handle, "ALM_IN", iaxis, iValue);
        public static int ZAux_Direct_SetMaxSpeed(IntPtr handle, int iaxis, int iValue) => ZAux_Direct_SetParam(handle, "MAX_SPEED", iaxis, iValue);
        public static int ZAux_Direct_SetHomeWait(IntPtr handle, int iaxis, int iValue) => ZAux_Direct_SetParam(handle, "HOMEWAIT", iaxis, iValue);
        public static int ZAux_Direct_SetAxisAddress(IntPtr handle, int iaxis, int iValue) => ZAux_Direct_SetParam(handle, "AXIS_ADDRESS", iaxis, iValue);
        public static int ZAux_Direct_SetErrormask(IntPtr handle, int iaxis, int iValue) => ZAux_Direct_SetParam(handle, "ERRORMASK", iaxis, iValue);
        public static int ZAux_Direct_SetAxisEnable(IntPtr handle, int iaxis, int iValue) => ZAux_Direct_SetParam(handle, "AXIS_ENABLE", iaxis, iValue);
        public static int ZAux_Direct_SetUnits(IntPtr handle, int iaxis, float fValue) => ZAux_Direct_SetParam(handle, "UNITS", iaxis, fValue);
        public static int ZAux_Direct_SetSpeed(IntPtr handle, int iaxis, float fValue) => ZAux_Direct_SetParam(handle, "SPEED", iaxis, fValue);
        public static int ZAux_Direct_SetAccel(IntPtr handle, int iaxis, float fValue) => ZAux_Direct_SetParam(handle, "ACCEL", iaxis, fValue);
        public static int ZAux_Direct_SetDecel(IntPtr handle, int iaxis, float fValue) => ZAux_Direct_SetParam(handle, "DECEL", iaxis, fValue);
        public static int ZAux_Direct_SetSramp(IntPtr handle, int iaxis, float fValue) => ZAux_Direct_SetParam(handle, "SRAMP", iaxis, fValue);
        public static int ZAux_Direct_SetDpos(IntPtr handle, int iaxis, float fValue) => ZAux_Direct_SetParam(handle, "DPOS", iaxis, fValue);
        public static int ZAux_Direct_SetMpos(IntPtr handle, int iaxis, float fValue) => ZAux_Direct_SetParam(handle, "MPOS", iaxis, fValue);
        public static int ZAux_Direct_SetFastDec(IntPtr handle, int iaxis, float fValue) => ZAux_Direct_SetParam(handle, "FASTDEC", iaxis, fValue);
        public static int ZAux_Direct_SetLspeed(IntPtr handle, int iaxis, float fValue) => ZAux_Direct_SetParam(handle, "LSPEED", iaxis, fValue);
        public static int ZAux_Direct_SetCreep(IntPtr handle, int iaxis, float fValue) => ZAux_Direct_SetParam(handle, "CREEP", iaxis, fValue);

        public static int ZAux_Direct_GetAtype(IntPtr handle, int iaxis, ref int piValue) => GetInt(handle, "ATYPE", iaxis, ref piValue);
        public static int ZAux_Direct_GetDatumIn(IntPtr handle, int iaxis, ref int piValue) => GetInt(handle, "DATUM_IN", iaxis, ref piValue);
        public static int ZAux_Direct_GetFwdIn(IntPtr handle, int iaxis, ref int piValue) => GetInt(handle, "FWD_IN", iaxis, ref piValue);
        public static int ZAux_Direct_GetRevIn(IntPtr handle, int iaxis, ref int piValue) => GetInt(handle, "REV_IN", iaxis, ref piValue);
        public static int ZAux_Direct_GetAlmIn(IntPtr handle, int iaxis, ref int piValue) => GetInt(handle, "ALM_IN", iaxis, ref piValue);
        public static int ZAux_Direct_GetIfIdle(IntPtr handle, int iaxis, ref int piValue) => GetInt(handle, "IDLE", iaxis, ref piValue);
        public static int ZAux_Direct_GetAxisStatus(IntPtr handle, int iaxis, ref int piValue) => GetInt(handle, "AXISSTATUS", iaxis, ref piValue);
        public static int ZAux_Direct_GetLoaded(IntPtr handle, int iaxis, ref int piValue) => GetInt(handle, "LOADED", iaxis, ref piValue);
        public static int ZAux_Direct_GetMaxSpeed(IntPtr handle, int iaxis, ref int piValue) => GetInt(handle, "MAX_SPEED", iaxis, ref piValue);
        public static int ZAux_Direct_GetHomeWait(IntPtr handle, int iaxis, ref int piValue) => GetInt(handle, "HOMEWAIT", iaxis, ref piValue);
        public static int ZAux_Direct_GetAxisAddress(IntPtr handle, int iaxis, ref int piValue) => GetInt(handle, "AXIS_ADDRESS", iaxis, ref piValue);
        public static int ZAux_Direct_GetErrormask(IntPtr handle, int iaxis, ref int piValue) => GetInt(handle, "ERRORMASK", iaxis, ref piValue);
        public static int ZAux_Direct_GetAxisEnable(IntPtr handle, int iaxis, ref int piValue) => GetInt(handle, "AXIS_ENABLE", iaxis, ref piValue);
        public static int ZAux_Direct_GetUnits(IntPtr handle, int iaxis, ref float pfValue) => ZAux_Direct_GetParam(handle, "UNITS", iaxis, ref pfValue);
        public static int ZAux_Direct_GetSpeed(IntPtr handle, int iaxis, ref float pfValue) => ZAux_Direct_GetParam(handle, "SPEED", iaxis, ref pfValue);
        public static int ZAux_Direct_GetAccel(IntPtr handle, int iaxis, ref float pfValue) => ZAux_Direct_GetParam(handle, "ACCEL", iaxis, ref pfValue);
        public static int ZAux_Direct_GetDecel(IntPtr handle, int iaxis, ref float pfValue) => ZAux_Direct_GetParam(handle, "DECEL", iaxis, ref pfValue);
        public static int ZAux_Direct_GetSramp(IntPtr handle, int iaxis, ref float pfValue) => ZAux_Direct_GetParam(handle, "SRAMP", iaxis, ref pfValue);
        public static int ZAux_Direct_GetDpos(IntPtr handle, int iaxis, ref float pfValue) => ZAux_Direct_GetParam(handle, "DPOS", iaxis, ref pfValue);
        public static int ZAux_Direct_GetMpos(IntPtr handle, int iaxis, ref float pfValue) => ZAux_Direct_GetParam(handle, "MPOS", iaxis, ref pfValue);
        public static int ZAux_Direct_GetFastDec(IntPtr handle, int iaxis, ref float pfValue) => ZAux_Direct_GetParam(handle, "FASTDEC", iaxis, ref pfValue);
        public static int ZAux_Direct_GetLspeed(IntPtr handle, int iaxis, ref float pfValue) => ZAux_Direct_GetParam(handle, "LSPEED", iaxis, ref pfValue);
        public static int ZAux_Direct_GetCreep(IntPtr handle, int iaxis, ref float pfValue) => ZAux_Direct_GetParam(handle, "CREEP", iaxis, ref pfValue);
        public static int ZAux_Direct_GetEncoder(IntPtr handle, int iaxis, ref float pfValue) => ZAux_Direct_GetParam(handle, "ENCODER", iaxis, ref pfValue);
        public static int ZAux_Direct_GetMspeed(IntPtr handle, int iaxis, ref float pfValue) => ZAux_Direct_GetParam(handle, "MSPEED", iaxis, ref pfValue);
        public static int ZAux_Direct_GetEndMoveBuffer(IntPtr handle, int iaxis, ref float pfValue) => ZAux_Direct_GetParam(handle, "ENDMOVE_BUFFER", iaxis, ref pfValue);

        #endregion

        #region motion

        public static int ZAux_Direct_Single_Move(IntPtr handle, int iaxis, float fdistance)
        {
            return ZAux_Direct_Move(handle, 1, new[] { iaxis }, new[] { fdistance });
        }

        public static int ZAux_Direct_Single_MoveAbs(IntPtr handle, int iaxis, float fdistance)
        {
            return ZAux_Direct_MoveAbs(handle, 1, new[] { iaxis }, new[] { fdistance });
        }

        public static int ZAux_Direct_Move(IntPtr handle, int imaxaxises, int[] piAxislist, float[] pfDisancelist)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.Move(imaxaxises, piAxislist, pfDisancelist, false);
        }

        public static int ZAux_Direct_MoveAbs(IntPtr handle, int imaxaxises, int[] piAxislist, float[] pfDisancelist)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.Move(imaxaxises, piAxislist, pfDisancelist, true);
        }

        public static int ZAux_Direct_Single_Vmove(IntPtr handle, int iaxis, int idir)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.VMove(iaxis, idir);
        }

        public static int ZAux_Direct_Single_Cancel(IntPtr handle, int iaxis, int imode)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.Cancel(iaxis, imode);
        }

        public static int ZAux_Direct_Rapidstop(IntPtr handle, int imode)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.RapidStop(imode);
        }

        public static int ZAux_Direct_Single_Datum(IntPtr handle, int iaxis, int imode)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.Datum(iaxis, imode);
        }

        #endregion

        #region IO, analog, table, modbus, compare

        public static int ZAux_Direct_GetIn(IntPtr handle, int ionum, ref uint piValue)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.GetIn(ionum, ref piValue);
        }

        public static int ZAux_Direct_GetOp(IntPtr handle, int ionum, ref uint piValue)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.GetOp(ionum, ref piValue);
        }

        public static int ZAux_Direct_SetOp(IntPtr handle, int ionum, uint iValue)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.SetOp(ionum, iValue);
        }

        public static int ZAux_SetOutMulti(IntPtr handle, ushort iofirst, ushort ioend, uint[] istate)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.SetOutMulti(iofirst, ioend, istate);
        }

        public static int ZAux_Direct_SetInvertIn(IntPtr handle, int ionum, int bifInvert)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.SetInvertIn(ionum, bifInvert);
        }

        public static int ZAux_Direct_GetInvertIn(IntPtr handle, int ionum, ref int piValue)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.GetInvertIn(ionum, ref piValue);
        }

        public static int ZAux_Direct_GetAD(IntPtr handle, int ionum, ref float pfValue)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.GetAnalog(false, ionum, ref pfValue);
        }

        public static int ZAux_Direct_GetDA(IntPtr handle, int ionum, ref float pfValue)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.GetAnalog(true, ionum, ref pfValue);
        }

        public static int ZAux_Direct_SetDA(IntPtr handle, int ionum, float fValue)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.SetDA(ionum, fValue);
        }

        public static int ZAux_Direct_SetTable(IntPtr handle, int tabstart, int numes, float[] pfValue)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.Table(true, tabstart, numes, pfValue);
        }

        public static int ZAux_Direct_GetTable(IntPtr handle, int tabstart, int numes, float[] pfValue)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.Table(false, tabstart, numes, pfValue);
        }

        public static int ZAux_Modbus_Get4x(IntPtr handle, ushort start, ushort inum, ushort[] pdata)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.ModbusGet4x(start, inum, pdata);
        }

        public static int ZAux_Direct_Pswitch(IntPtr handle, int num, int enable, int axisnum, int outnum, int outstate, float setpos, float resetpos)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.Pswitch(num, enable, axisnum, outnum, outstate, setpos, resetpos);
        }

        public static int ZAux_Direct_HwPswitch(IntPtr handle, int iaxis, int mode, int direction, int reserve, int tablestart, int tableend)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.HwPswitch(iaxis, mode, direction, tablestart, tableend);
        }

        /// <summary>
        /// Starts the card's oscilloscope capture; the simulated card has no oscilloscope, so only the
        /// handle is checked.
        /// </summary>
        public static int ZAux_Trigger(IntPtr handle)
        {
            return Card(handle) == null ? SimulatedCard.ErrHandle : 0;
        }

        #endregion

        #region EtherCAT bus

        public static int ZAux_BusCmd_InitBus(IntPtr handle)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.InitBus();
        }

        public static int ZAux_BusCmd_GetInitStatus(IntPtr handle, ref int piValue)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.GetInitStatus(ref piValue);
        }

        public static int ZAux_BusCmd_GetNodeNum(IntPtr handle, int slot, ref int piValue)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.GetNodeNum(slot, ref piValue);
        }

        public static int ZAux_BusCmd_GetNodeStatus(IntPtr handle, uint slot, uint node, ref uint nodestatus)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.GetNodeStatus(slot, node, ref nodestatus);
        }

        public static int ZAux_BusCmd_GetNodeInfo(IntPtr handle, uint slot, uint node, uint sel, ref int piValue)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.GetNodeInfo(slot, node, sel, ref piValue);
        }

        public static int ZAux_BusCmd_SDOWrite(IntPtr handle, uint slot, uint node, uint index, uint subindex, uint type, int value)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.Sdo(true, slot, node, index, subindex, type, ref value);
        }

        public static int ZAux_BusCmd_SDORead(IntPtr handle, uint slot, uint node, uint index, uint subindex, uint type, ref int value)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.Sdo(false, slot, node, index, subindex, type, ref value);
        }

        public static int ZAux_BusCmd_DriveClear(IntPtr handle, uint iaxis, uint mode)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.DriveClear(iaxis, mode);
        }

        #endregion

        #region commands

        public static int ZAux_Execute(IntPtr handle, string pszCommand, StringBuilder psResponse, uint uiResponseLength)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.Execute(pszCommand, psResponse, uiResponseLength);
        }

        public static int ZAux_DirectCommand(IntPtr handle, string pszCommand, StringBuilder psResponse, uint uiResponseLength)
        {
            SimulatedCard card = Card(handle);
            return card == null ? SimulatedCard.ErrHandle : card.Execute(pszCommand, psResponse, uiResponseLength);
        }

        #endregion
    }
}
