/*
 * Checks that GetMultiParam reads one named parameter for several consecutive axes from a
 * controller opened over Ethernet, writing one integer per axis into the caller's array.
 */
using System;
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
                // Axes 1 and 3 were set to 65 and 1; untouched axes 0 and 2 are expected to read
                // 0.
                Assert.Equal(0, ZMCHelperClass.GetMultiParam(handle, "ATYPE", 4, types));
                Assert.Equal(new[] { 0, 65, 0, 1 }, types);
            }
            finally
            {
                // Closing in finally releases the handle even when an assertion fails.
                ZMCAux.ZAux_Close(handle);
            }
        }
    }
}
