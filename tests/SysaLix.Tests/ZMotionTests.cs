using System;
using System.Collections.Generic;
using SysaLix.ZMotion;
using Xunit;

namespace SysaLix.Tests
{
    public class ZMotionTests
    {
        [Fact]
        public void GetMultiParamFillsOneValuePerAxisFromTheCardsReply()
        {
            Assert.Equal(0, ZMCAux.ZAux_OpenEth("127.0.0.2", out IntPtr handle));
            try
            {
                ZMCAux.ZAux_Direct_SetAtype(handle, 1, 65);
                ZMCAux.ZAux_Direct_SetAtype(handle, 3, 1);
                var types = new int[4];
                Assert.Equal(0, ZMCHelperClass.GetMultiParam(handle, "ATYPE", 4, types));
                // Axes 0 and 2 were not set here, so they are expected to read 0.
                Assert.Equal(new[] { 0, 65, 0, 1 }, types);
            }
            finally
            {
                ZMCAux.ZAux_Close(handle);
            }
        }

        [Fact]
        public void HomingReportsSuccessOrTheAxisThatFailed()
        {
            Assert.Equal(0, ZMCAux.ZAux_OpenEth("127.0.0.2", out IntPtr handle));
            try
            {
                var status = new uint[2];
                // A return of -1 means no axis failed, and status is sized to one slot per listed
                // axis.
                Assert.Equal(-1, ZMCHelperClass.HomeWoAlarm(handle, new List<int> { 0, 1 }, new List<int> { 4, 4 }, status));
                // The simulated card has no homing mode 9, so axis 0 fails first.
                Assert.Equal(0, ZMCHelperClass.HomeWoAlarm(handle, new List<int> { 0, 1 }, new List<int> { 9, 4 }, status));
            }
            finally
            {
                ZMCAux.ZAux_Close(handle);
            }
        }
    }
}
