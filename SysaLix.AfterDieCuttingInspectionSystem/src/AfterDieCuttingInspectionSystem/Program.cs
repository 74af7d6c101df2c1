/*
 * Starts the application. A second instance exits at once. Otherwise Startup.Init receives the
 * plugin interface types, the main window runs until it closes, and Startup.Uninit then receives
 * the same list.
 */
using System;
using System.Windows.Forms;
using SysaLix.AppUtils;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Camera;
using SysaLix.EVSCore.IOController;
using SysaLix.EVSCore.Light;
using SysaLix.EVSCore.ZoomLens;
using SysaLix.PluginCore;

namespace SysaLix.AfterDieCuttingInspectionSystem
{
    internal static class Program
    {
        /// <summary>
        /// 插件容器中注册的控制器与工厂接口
        /// </summary>
        private static readonly Type[] PluginTypes =
        {
            typeof(ICameraControllerFactory), typeof(ICameraController),
            typeof(ILightControllerFactory), typeof(ILightController),
            typeof(IIOControllerFactory), typeof(IIOController),
            typeof(IZoomLensControllerFactory), typeof(IZoomLensController),
            typeof(IAlgorithmControllerFactory), typeof(IAlgorithmController),
        };

        /// <summary>
        /// Windows Forms requires the UI thread to run in a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // 程序已在运行时不再启动第二个
            if (WinFormUtil.ApplicationAlreadyRunning())
            {
                return;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Startup.Init(PluginTypes);
            Application.Run(new FrmMain());
            // Runs only after Application.Run returns, which happens when the main window closes.
            Startup.Uninit(PluginTypes);
        }
    }
}
