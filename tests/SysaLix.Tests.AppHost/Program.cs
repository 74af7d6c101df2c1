/*
 * Exit code 1 when another copy is already running, otherwise 0.
 */
using SysaLix.AppUtils;

namespace SysaLix.Tests.AppHost
{
    public static class Program
    {
        public static int Main()
        {
            return WinFormUtil.ApplicationAlreadyRunning() ? 1 : 0;
        }
    }
}
