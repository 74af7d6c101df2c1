/*
 * Declares P/Invoke bindings to Windows user32, kernel32, ntdll and winmm functions, plus the
 * execution-state flag set, and two helpers built on them. SetThreadKeepAlive combines
 * ES_CONTINUOUS with the system and display flags, so the request stays in force until another
 * call changes it. AddDllDirectory walks a directory tree depth-first. For each folder it calls
 * SetDllDirectory and appends the folder to PATH, skipping subfolders whose names end in the
 * opposite architecture.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace SysaLix.AppUtils
{
    /// <summary>
    /// Values are combined with bitwise OR. Without ES_CONTINUOUS, SetThreadExecutionState only
    /// resets the idle timers once; with it, the requested state persists until the next call that
    /// passes ES_CONTINUOUS.
    /// </summary>
    [Flags]
    public enum ExecutionState : uint
    {
        ES_SYSTEM_REQUIRED = 1u,
        ES_DISPLAY_REQUIRED = 2u,
        ES_AWAYMODE_REQUIRED = 0x40,
        ES_CONTINUOUS = 0x80000000u
    }

    /// <summary>
    /// NativeMethod常量、枚举、方法定义
    /// 该类大部分方法和常量仅限于 Windows 支持
    /// 使用导入时 GetLastError 标志注意区分 System.Runtime.InteropServices.DllImportAttribute.SetLastError。
    /// </summary>
    public static class NativeMethod
    {
        public const int WM_MOUSEWHEEL = 0x20A;

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("kernel32.dll")]
        public static extern IntPtr GetCurrentThread();

        [HostProtection(SecurityAction.LinkDemand, SelfAffectingThreading = true)]
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern UIntPtr SetThreadAffinityMask(IntPtr handle, UIntPtr mask);

        [DllImport("ntdll.dll", CharSet = CharSet.Auto)]
        public static extern uint NtGetCurrentProcessorNumber();

        /// <summary>
        /// timeBeginPeriod sets the minimum system timer resolution in milliseconds. Each call
        /// should be matched by a TimeEndPeriod call with the same value.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "timeBeginPeriod")]
        public static extern void TimeBeginPeriod(int t);

        [DllImport("winmm.dll", EntryPoint = "timeEndPeriod")]
        public static extern void TimeEndPeriod(int t);

        /// <summary>
        /// 内存复制方法
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="src"></param>
        /// <param name="count"></param>
        [DllImport("kernel32.dll", EntryPoint = "CopyMemory", SetLastError = true)]
        public static extern void CopyMemory(IntPtr dest, IntPtr src, uint count);

        /// <summary>
        /// 内存设置方法
        /// </summary>
        [DllImport("ntdll.dll", EntryPoint = "memset", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr SetMemory(IntPtr dest, int c, int count);

        /// <summary>
        /// Returns the thread's previous execution state, or zero on failure.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern uint SetThreadExecutionState(ExecutionState esFlags);

        /// <summary>
        /// 发送自定义消息
        /// </summary>
        /// <param name="hwnd">目标窗口句柄</param>
        /// <param name="msg">消息</param>
        /// <param name="wparam">参数1</param>
        /// <param name="lparam">参数2</param>
        /// <returns>是否发送成功</returns>
        [DllImport("User32.dll")]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        /// <summary>
        /// 发送自定义消息
        /// </summary>
        /// <param name="hWnd">目标窗口句柄</param>
        /// <param name="msg">消息</param>
        /// <param name="wParam">参数1</param>
        /// <param name="lParam">参数2</param>
        /// <returns>是否发送成功</returns>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern int RegisterWindowMessage(string message);

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Only the most recent SetDllDirectory call is in effect. Each call replaces the previous
        /// directory, which is why AddDllDirectory also extends PATH.
        /// </summary>
        [DllImport("Kernel32", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool SetDllDirectory(string path);

        /// <summary>
        /// 设置当前线程保持系统运行状态。
        /// </summary>
        /// <returns></returns>
        public static uint SetThreadKeepAlive()
        {
            // The flags combine as 1 | 2 | 0x80000000 = 0x80000003, keeping both system and
            // display awake. The returned value is the previous state, or zero on failure.
            return SetThreadExecutionState(ExecutionState.ES_SYSTEM_REQUIRED | ExecutionState.ES_DISPLAY_REQUIRED | ExecutionState.ES_CONTINUOUS);
        }

        /// <summary>
        /// 增加dll的查找目录
        /// </summary>
        /// <param name="path">dll目录，若包含子目录需单独添加</param>
        public static void AddDllDirectory(string path = ".", bool includeSubDir = true)
        {
            // A path that does not exist is ignored without any error or log.
            if (Directory.Exists(path))
            {
                // 调用后将不再搜索当前目录
                SetDllDirectory(path);
                // Because each SetDllDirectory call replaces the last, every directory visited is
                // also appended to PATH so it stays in the search path after recursion.
                Environment.SetEnvironmentVariable("PATH",
                    Environment.GetEnvironmentVariable("PATH") + Path.PathSeparator + Path.GetFullPath(path));
                if (includeSubDir)
                {
                    //遍历子目录
                    DirectoryInfo folder = new DirectoryInfo(path);
                    // Recursion is depth-first, so after the walk SetDllDirectory holds the last
                    // folder visited. Earlier folders stay reachable only through PATH.
                    foreach (var sub in folder.GetDirectories())
                    {
                        // This is a plain suffix test on the directory text. In a 64-bit process,
                        // folders such as lib\x86 are skipped, while lib\x64 and all other names
                        // are visited; a 32-bit process does the reverse.
                        if ((sub.ToString().EndsWith("x86") && System.Environment.Is64BitProcess)
                            || (sub.ToString().EndsWith("x64") && !System.Environment.Is64BitProcess))
                        {
                            //排除相反的dll目录
                            continue;
                        }
                        //递归至最内层，目录path不能以'\'或者'/'结尾
                        AddDllDirectory(Path.Combine(path, sub.ToString()), true);
                    }
                }
            }
        }
    }
}
