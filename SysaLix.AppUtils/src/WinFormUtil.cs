/*
 * Provides WinForms helpers for detecting a second running instance, restoring a window, checking
 * the administrator role and the system-drive location, and dragging a window by its client area.
 * The static constructor registers the WM_SHOWME message and creates a named mutex requesting
 * initial ownership. The mutex is keyed by the executing assembly name and the entry assembly's
 * Guid attribute. ApplicationAlreadyRunning waits on that mutex; when another process holds it, it
 * broadcasts WM_SHOWME. Dispose releases the mutex handle.
 */
using SysaLix.Log;
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

namespace SysaLix.AppUtils
{
    /// <summary>
    /// WinForm 通用帮助
    /// </summary>
    public class WinFormUtil
    {
        private const int WM_NCLBUTTONDOWN = 0xA1;

        private const int HTCAPTION = 2;

        private static readonly Mutex mutex;

        public static readonly int WM_SHOWME;

        static WinFormUtil()
        {
            // RegisterWindowMessage returns the same id for the same string in every process, so
            // all instances agree on the WM_SHOWME value.
            WM_SHOWME = NativeMethod.RegisterWindowMessage("WM_SHOWME");
            var guid = Assembly.GetEntryAssembly().GetCustomAttribute<GuidAttribute>();
            // The executing assembly is this library, so the name part is the same for every
            // application using it; the entry assembly's Guid is what tells applications apart.
            // Without a Guid attribute the key ends with a bare "-".
            var mutexKey = Assembly.GetExecutingAssembly()?.GetName()?.Name + "-" + guid?.Value;
            LoggerHelper.Info("WinFormUtil Init mutexKey:" + mutexKey);
            // Only the process that creates the mutex gets initial ownership. If the name already
            // exists, this process opens it without owning it.
            mutex = new Mutex(true, mutexKey);
        }

        /// <summary>
        /// 本程序是否重复运行，非第一次运行
        /// </summary>
        /// <returns></returns>
        public static bool ApplicationAlreadyRunning()
        {
            var alreadyRunning = false;
            try
            {
                // True when the wait times out, meaning another copy holds the mutex.
                alreadyRunning = !mutex.WaitOne(TimeSpan.FromSeconds(1d), true);
                // In the first instance the thread already owns the mutex, so WaitOne succeeds at
                // once and the result is false.
                return alreadyRunning;
            }
            catch (AbandonedMutexException e)
            {
                // An abandoned mutex means the previous owner exited without releasing it. This
                // thread acquires it through the exception, and the app is treated as not already
                // running.
                alreadyRunning = false;
                e.Mutex?.ReleaseMutex();
                return alreadyRunning;
            }
            finally
            {
                if (alreadyRunning)
                {
                    // 0xffff is HWND_BROADCAST, so the message is posted to every top-level
                    // window, including the running instance's.
                    NativeMethod.PostMessage(new IntPtr(0xffff), WM_SHOWME, IntPtr.Zero, IntPtr.Zero);
                }
            }
        }

        public static void ShowForm(Form form, FormWindowState formSate = FormWindowState.Normal)
        {
            // A minimized form is restored to the requested state first, because showing or
            // raising it alone leaves it minimized.
            if (form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = formSate;
            }
            if (!form.Visible)
            {
                form.Show();
            }
            // Setting TopMost on and then back brings the form to the front without leaving it
            // permanently topmost.
            var wasTopMost = form.TopMost;
            form.TopMost = true;
            form.TopMost = wasTopMost;
        }

        /// <summary>
        /// 是否是管理员权限运行
        /// </summary>
        /// <returns></returns>
        public static bool RunAsAdministratorRole()
        {
            var wp = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            return wp.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// 判断程序是否在SystemDriver中运行
        /// </summary>
        /// <returns></returns>
        public static bool RunOnSystemDriver()
        {
            var machineSign = System.Environment.GetEnvironmentVariable("SystemDrive");
            // Compares the drive prefix, such as "C:", of the base directory with SystemDrive. A
            // UNC base path starts with "\\" and so never matches.
            var runSign = AppDomain.CurrentDomain.BaseDirectory.Substring(0, 2);
            return runSign == machineSign;
        }

        /// <summary>
        /// 拖拽事件处理程序
        /// </summary>
        public static Action<IntPtr, MouseEventArgs> DragMoveEventHandler
        {
            // The returned delegate takes the window handle plus the mouse arguments, so a caller
            // can forward its MouseDown events to it.
            get { return DragWindowEvent; }
        }

        /// <summary>
        /// 拖拽窗口事件
        /// </summary>
        /// <param name="handle">窗口句柄</param>
        private static void DragWindowEvent(IntPtr handle, MouseEventArgs e)
        {
            //左键单击原生标题拖拽
            if (e.Button == MouseButtons.Left)
            {
                // Capture is released first, then WM_NCLBUTTONDOWN with HTCAPTION is sent, which
                // makes Windows treat the press as on the title bar and start a native window
                // move.
                NativeMethod.ReleaseCapture();
                NativeMethod.SendMessage(handle, WM_NCLBUTTONDOWN, (IntPtr)HTCAPTION, IntPtr.Zero);
            }
        }

        public static void Dispose()
        {
            mutex?.Dispose();
        }
    }
}
