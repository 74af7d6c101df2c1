/*
 * Wrappers over the zmotion.dll controller API: raw P/Invoke entries for register access, the
 * auto-update callback and file download, plus helpers built on them and on ZMCAux. The table
 * helpers move doubles to and from the "DT" area as raw 8-byte blocks, at most 25 per register
 * call; TableWriteDouble2 splits larger counts into chunks of that size. Other helpers parse a
 * direct-command reply into integers, home axes one at a time, test whether an axis is in
 * position, read several positions with one Modbus call, and format a sequence as text. The
 * in-position checks return -1 for true and 0 for false.
 */
using System;
namespace SysaLix.ZMotion
{
    public static class ZMCHelperClass
    {
        // 寄存器读写接口
        [System.Runtime.InteropServices.DllImport("zmotion.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern uint ZMC_RegisterRead(IntPtr handle, string pRegName, byte iRegbites, uint start, ushort inum, byte[] pdata);
        [System.Runtime.InteropServices.DllImport("zmotion.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern uint ZMC_RegisterWrite(IntPtr handle, string pRegName, byte iRegbites, uint start, ushort inum, byte[] pdata);

        // 设置自动刷新回调函数
        [System.Runtime.InteropServices.DllImport("zmotion.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern uint ZMC_SetAutoUpCallBack(IntPtr handle, ZMCCallBack pcallback);
        // 回调函数接口
        public delegate void ZMCCallBack(IntPtr handle, int itypecode, int idatalength, byte[] pdata);

        // 从指定控制器的指定zar文件下载
        [System.Runtime.InteropServices.DllImport("zmotion.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int ZMC_DownZar(IntPtr handle, string pfilename, string pfilenameinControl);
        // 从指定控制器的指定3x.zar文件下载
        [System.Runtime.InteropServices.DllImport("zmotion.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int ZMC_Down3File(IntPtr handle, string pfilename, string pfilenameinControl);

        // 获取多轴轴参数(以指定参数开头)
        public static int GetMultiParam(IntPtr handle, string axisParam, ushort iMaxAxis, int[] axisParaArray)
        {
            // The reply is read as integers separated by spaces, one per axis, filled into
            // axisParaArray in reply order.
            string command = "?*" + axisParam;

            uint pBufferMaxLength = 2048;
            System.Text.StringBuilder pBuffer = new System.Text.StringBuilder((int)pBufferMaxLength);

            int retRst = ZMCAux.ZAux_DirectCommand(handle, command, pBuffer, pBufferMaxLength);
            // When iMaxAxis is 0, the command is still sent but nothing is parsed, and the
            // command's result code is returned.
            if (retRst == 0 && iMaxAxis != 0)
            {
                string[] strArrayList = pBuffer.ToString().Split(' ');

                int nArrayIndex = 0;
                foreach(string a_str in strArrayList)
                {
                    // Empty tokens from repeated spaces are skipped, so a reply of "10 20  30"
                    // with iMaxAxis 2 fills 10 and 20 and stops there.
                    if(a_str.Trim() != "")
                    {
                        // axisParaArray must hold at least iMaxAxis elements; a token that is not
                        // an integer makes Convert.ToInt32 throw.
                        axisParaArray[nArrayIndex++] = System.Convert.ToInt32(a_str);
                        if(nArrayIndex >= iMaxAxis)
                        {
                            break;
                        }
                    }
                }
                return retRst;
            }
            else
            {
                return retRst;
            }
        }

        // 传输多个double数据到TABLE表
        public static uint TableWriteDouble(IntPtr handle, uint tableStart, ushort tableCount, Double[] pcDoubleArray, uint pcArrayStart)
        {
            uint retRst;
            // Above 25 doubles, 65535 is returned without calling the controller.
            if (tableCount > 25)
            {
                retRst = 65535; // 最多写25个
                return retRst;
            }

            byte[] pDoubleByte = new byte[tableCount * 8];
            // BlockCopy counts bytes, so the source offset is pcArrayStart * 8: with pcArrayStart
            // 3 and tableCount 2, bytes 24 to 39 are copied, which are array elements 3 and 4.
            System.Buffer.BlockCopy(pcDoubleArray, (int)pcArrayStart * 8, pDoubleByte, 0, tableCount * 8);

            // Width 64 tells the controller that each of the tableCount entries is 8 bytes,
            // matching the buffer size.
            retRst = ZMC_RegisterWrite(handle, "DT", 64, tableStart, tableCount, pDoubleByte);
            return retRst;
        }

        // 传输多个double数据到TABLE表: 没有数量限制
        public static uint TableWriteDouble2(IntPtr handle, uint tableStart, ushort tableCount, Double[] pcDoubleArray, uint pcArrayStart)
        {
            // With tableCount 0, neither loop nor remainder runs and 0 is returned without any
            // write.
            uint retRst = 0;

            int nRepeatCount;
            int NLeftCount;

            // Chunks of 25 match the per-call limit in TableWriteDouble. For tableCount 60, two
            // full chunks go to tableStart and tableStart + 25, then 10 remaining go to tableStart
            // + 50.
            int nRepeatLoop = 25;
            nRepeatCount = tableCount / nRepeatLoop;
            NLeftCount = tableCount % nRepeatLoop;

            int nDoubleByteLength = sizeof(double);
            byte[] pDoubleByteTemp = new byte[nRepeatLoop * nDoubleByteLength];

            int i = 0;
            for (; i < nRepeatCount; i++)
            {
                System.Buffer.BlockCopy(pcDoubleArray, (int)((pcArrayStart + i * nRepeatLoop) * nDoubleByteLength), pDoubleByteTemp, 0, nRepeatLoop * nDoubleByteLength);
                // retRst is overwritten on every call, so only the last write's result is
                // returned.
                retRst = ZMC_RegisterWrite(handle, "DT", 64, (uint)(tableStart + i * nRepeatLoop), (ushort)nRepeatLoop, pDoubleByteTemp);
            }
            if (NLeftCount != 0)
            {
                // The scratch buffer is reused; only its first NLeftCount * 8 bytes are refreshed,
                // and the write is told to send NLeftCount entries, so stale bytes past that are
                // not sent.
                System.Buffer.BlockCopy(pcDoubleArray, (int)((pcArrayStart + i * nRepeatLoop) * nDoubleByteLength), pDoubleByteTemp, 0, NLeftCount * nDoubleByteLength);
                retRst = ZMC_RegisterWrite(handle, "DT", 64, (uint)(tableStart + i * nRepeatLoop), (ushort)NLeftCount, pDoubleByteTemp);
            }

            return retRst;
        }

        // 读取多个double数据到DT表
        public static uint TableReadDouble(IntPtr handle, uint tableStart, ushort tableCount, Double[] pcDoubleArray, uint pcArrayStart)
        {
            uint retRst;
            if (tableCount > 25)
            {
                retRst = 65535; // 最多读25个
                return retRst;
            }

            byte[] bDoubleBuff = new byte[tableCount * 8];
            // The buffer holds tableCount entries of 8 bytes, read with width 64.
            retRst = ZMC_RegisterRead(handle, "DT", 64, tableStart, tableCount, bDoubleBuff);
            if (retRst == 0)
            {
                // Data is copied only on success, so on failure pcDoubleArray is left unchanged.
                System.Buffer.BlockCopy(bDoubleBuff, 0, pcDoubleArray, (int)pcArrayStart * 8, tableCount * 8);
            }
            return retRst;
        }

        // 多轴依次回零,返回出错的轴号
        public static int HomeWoAlarm(IntPtr handle, System.Collections.Generic.List<int> homeAxisList, System.Collections.Generic.List<int> homeMethodList, uint[] homeStatus)
        {
            int retErrorCode = -1;
            if (homeAxisList.Count != homeMethodList.Count)
            {
                retErrorCode = 65535; // ErrorCode = 65535上位机定义的错误; Count不相等,不应该执行,参数错误,返回错误的编号
                return retErrorCode;
            }

            // homeStatus is indexed by axis number, not by list position, so it must be longer
            // than the largest axis in the list.
            int Count = homeAxisList.Count;
            for(int i = 0; i < Count; i++)
            {
                int Axis = homeAxisList[i];
                int HomeMethod = homeMethodList[i];
                // Clearing AXIS_STOPREASON before each homing means a later read shows only stops
                // from this run.
                ZMCAux.ZAux_Direct_SetParam(handle, "AXIS_STOPREASON", Axis, 0.0f);
                // Methods 11, 13, 15, 18 and their 100-offset forms record the
                // home-and-positive-limit mask; 12, 14, 16, 19 and their 100-offset forms record
                // the home-and-negative-limit mask; 17, 117 and any other value leave
                // homeStatus[Axis] as it was.
                switch (HomeMethod)
                {
                    case 11:
                    case 13:
                    case 15:
                    case 18:
                    case 111:
                    case 113:
                    case 115:
                    case 118:
                        homeStatus[Axis] = (uint)ZMCAxisMask.HomeAndPosLimit; // Home and PositiveLimitStoped
                        break;
                    case 12:
                    case 14:
                    case 16:
                    case 19:
                    case 112:
                    case 114:
                    case 116:
                    case 119:
                        homeStatus[Axis] = (uint)ZMCAxisMask.HomeAndNegLimit; // Home and NegativeLimitStoped
                        break;
                    case 17:
                        break;
                    case 117:
                        break;
                    default:
                        break;
                }

                // Axes home one after another; the first failure stops the loop and its axis
                // number is returned, so -1 and not 0 stands for success.
                int retRst = ZMCAux.ZAux_Direct_Single_Datum(handle, Axis, HomeMethod);
                if (retRst != 0) {
                    retErrorCode = Axis;
                    break;
                }
            }
            
            return retErrorCode; // 返回-1,表示无异常
        }

        // 检查执行完MOVEABS后,是否达到位置
        public static int CheckINPos(IntPtr handle, int axisNum, Double posErrorLimit)
        {
            int retInPos = 0;// 不在位置上;


            // 调试时发现,单轴与插补混合使用时,在插补的前一条还没有走完时,在插补后新加一条单轴运动指令,IN_POS 还是会发出到位信号
            // 为处理这种情况,增加轴空闲判断
            int AxisIdle = 0;
            // The call's result code is ignored; if it fails, AxisIdle stays 0 and the method
            // reports not in position.
            ZMCAux.ZAux_Direct_GetIfIdle(handle, axisNum, ref AxisIdle);
            if (AxisIdle == -1)
            {
                float MoveBuffMpos = 0;
                // The end position of the buffered moves is compared with the measured position,
                // not with IN_POS.
                ZMCAux.ZAux_Direct_GetEndMoveBuffer(handle, axisNum, ref MoveBuffMpos);

                float Mpos = 0;
                ZMCAux.ZAux_Direct_GetMpos(handle, axisNum, ref Mpos);

                // Example: end 100.0, measured 99.98, limit 0.05 gives a difference of 0.02, so -1
                // is returned; while the axis is not idle, 0 is returned whatever the positions.
                if (Math.Abs(MoveBuffMpos - Mpos) <= posErrorLimit)
                {
                    retInPos = -1;
                }
            }


            return retInPos;
        }

        // 检查执行完MOVEABS后,是否达到位置
        public static int CheckINPosEC(IntPtr handle, int axisNum, int bitPosition)
        {
            // 测试时发现,IN_POS 位,伺服刚上电,没有移动时,就提示了到位,而伺服还没有到位
            // 为处理这种情况,监控DS402中的状态机,获取它的到位标志位,来确认是否在位置上
            int retRst = 0;

            // 获取EC402 6041 状态信息
            float Status_DRIVE_STATUS = 0;
            // DRIVE_STATUS comes back as a float and is rounded by Convert.ToUInt32 before
            // masking; with bitPosition 10 and status 1536, 1536 & 1024 is nonzero, so -1 is
            // returned. A negative value makes the conversion throw.
            ZMCAux.ZAux_Direct_GetParam(handle, "DRIVE_STATUS", axisNum, ref Status_DRIVE_STATUS);

            // 判断对应到位标志  bit10  到位判断,不用轴的IN_POS,而是从EC总线伺服的状态机中拿到在位
            if ((Convert.ToUInt32(Status_DRIVE_STATUS) & (1 << bitPosition)) == 0)
            {
                retRst = 0;
            }
            else
            {
                retRst = -1;
            }
            return retRst;
        }

        /// <remarks>格式化数组对象，打印到StringBuilder</remarks>
        /// <param name="usrList">数组对象</param>
        /// <param name="printCount">显示数组元素的最大个数</param>
        /// <param name="printWidth">显示字符的宽度,一行显示个数
        /// </param>
        public static string PrintValues(System.Collections.IEnumerable usrList, ushort printCount, int printWidth)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            int index = 0;
            foreach (object value in usrList)
            {
                // With printCount 0, only the closing "\n" is returned.
                if (index >= printCount) { break; }
                // A line break starts each group of printWidth items: printCount 5 and printWidth
                // 2 give "\n(0):a\t(1):b\t\n(2):c\t(3):d\t\n(4):e\t\n". A printWidth of 0 throws
                // on the modulo.
                if (index % printWidth == 0)
                {
                    builder.Append("\n");

                    // A null element makes value.ToString() throw.
                    builder.Append("(" + index.ToString() + "):" + value.ToString() + "\t");
                }
                else
                {
                    builder.Append("(" + index.ToString() + "):" + value.ToString() + "\t");
                }
                ++index;
            }
            builder.Append("\n");
            return builder.ToString();
        }


        /// <remarks>获取多轴的位置</remarks>
        /// <param name="axisStartNum">轴的起始编号</param>
        /// <param name="axisCount">轴数量，不能超过32个</param>
        /// <param name="mposArrayList">保存位置的float数组</param>
        /// <param name="mposArrayIndex">mposArrayList保存的起始位置
        /// </param>
        /// <returns>0表示执行正确，非0为错误码</returns>
        public static int GetMultiMpos(IntPtr handle, int axisStartNum, int axisCount, float[] mposArrayList, int mposArrayIndex)
        {
            // 50000 marks a start axis outside 0 to 127 or a count outside 1 to 32, and no read is
            // made.
            if (axisStartNum < 0 || axisStartNum >= 128 || 
                axisCount <= 0 || axisCount > 32)
            {
                return 50000;
            }


            // 从MODBUS寄存器一次读取多轴位置
            uint u32Start = (uint)(11000 + axisStartNum * 2);
            // Each axis takes two 16-bit registers from 11000 on: axisStartNum 3 and axisCount 4
            // read 8 registers from 11006. The largest start, 11254, fits the ushort cast.
            ushort u16Num = (ushort)(axisCount * 2);
            ushort[] u16Val = new ushort[axisCount * 2];
            int iRetVal = ZMCAux.ZAux_Modbus_Get4x(handle, (ushort)u32Start, u16Num, u16Val);
            if (iRetVal != 0)
            {
                return iRetVal;
            }

            // 获取间接得到的实际位置
            if (mposArrayList.Length < axisCount + mposArrayIndex)
            {
                return 50001;
            }
            // The raw register bytes are reinterpreted as floats, one per pair of registers;
            // mposArrayIndex * 4 is the byte offset of the first float written.
            Buffer.BlockCopy(u16Val, 0, mposArrayList, mposArrayIndex * 4, axisCount * 4);

            return 0;
        }
    }
}
