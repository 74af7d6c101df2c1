/*
 * Command-line example in which the first argument picks a demo. For image commands, every
 * remaining path is loaded and converted to 8-bit grayscale before dispatch. "motion" on its own
 * runs the motion-card sequence against the MotionCardIp app setting. Exit code 0 means success, 1
 * means usage and 2 is any failure reported through Fail.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BarCodeCaller;
using StitchCaller;
using SysaLix.CameraAdjustAssistant;
using SysaLix.EVSCore.Camera;
using SysaLix.EVSCore.Common;
using SysaLix.PluginCore;
using SysaLix.PluginCore.Plugin;
using SysaLix.ZMotion;
using ValvaLio;

namespace LibraryExample
{
    /// <summary>
    /// 库调用示例：二维码、条码、DPM、区域分析、标定、曝光助手，以及运动控制卡
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            // With any extra argument, "motion" goes down the image path, loads those files and
            // ends as an unknown command.
            if (args.Length == 1 && args[0] == "motion")
            {
                return Motion(ConfigurationManager.AppSettings["MotionCardIp"]);
            }
            if (args.Length < 2)
            {
                Console.WriteLine("LibraryExample qr|barcode|dpm|area|calibrate|exposure <image> [<image>...] | LibraryExample motion");
                return 1;
            }
            // All images are converted up front, so an unreadable path throws before the command
            // name is checked.
            var images = args.Skip(1).Select(x => ImageUtility.ConvertToGray8(new Bitmap(x))).ToArray();
            switch (args[0])
            {
                case "qr":
                    Caller.buildEnv();
                    if (!Caller.scan(images[0], out var codes)) return Fail("未识别到二维码");
                    foreach (var code in codes)
                    {
                        Console.WriteLine($"{code.Content} @ {string.Join(" ", code.Verts.Select(p => $"{p.X},{p.Y}"))}");
                    }
                    return 0;
                case "barcode":
                case "dpm":
                    var found = args[0] == "barcode"
                        ? BarCodeArithm.scan(images[0], true, true, null, out var text)
                        : BarCodeArithm.scanDPM(images[0], true, false, out text);
                    // BarCodeArithm.LastError may be null, and then the generic message is shown.
                    if (!found) return Fail(BarCodeArithm.LastError ?? "未识别到条码");
                    Console.WriteLine(text);
                    return 0;
                case "area":
                    if (!AnalyseArea.Environment.Instance.analyseAreaWithWhiteBack(images[0], 40, 100, out var max, out var min, 0.5f, 100, 0, 0, 0, out var areas, null))
                    {
                        return Fail(AnalyseArea.Environment.LastError);
                    }
                    Console.WriteLine($"{areas.Length} 个区域，最大面积 {max}，最小面积 {min}");
                    foreach (var area in areas)
                    {
                        Console.WriteLine($"中心 ({area.center.X:F1}, {area.center.Y:F1}) 尺寸 {area.width:F1} x {area.height:F1} 角度 {area.angle:F1}");
                    }
                    return 0;
                case "calibrate":
                    // 第一张为标定板（点阵）图像，其余图像的中心点换算为物理坐标
                    if (!StitchArithm.Instance.getCalibrationString(images[0], out var calibration, 1)) return Fail(StitchArithm.Instance.LastError);
                    StitchArithm.Instance.getResolution(calibration, out var mmPerPixel);
                    Console.WriteLine($"分辨率 {mmPerPixel:F4} mm/像素");
                    foreach (var image in images.Skip(1))
                    {
                        // Each later image's pixel centre is converted in place using the first
                        // image's calibration; for example, a 640x480 image sends (320, 240) to
                        // Pix2Physical.
                        double x = image.Width / 2.0, y = image.Height / 2.0;
                        StitchArithm.Instance.Pix2Physical(calibration, ref x, ref y);
                        Console.WriteLine($"图像中心 -> ({x:F3}, {y:F3}) mm");
                    }
                    return 0;
                case "exposure":
                    // 以给出的图像为参考，实时图像来自程序目录 LocalFileCameraDir 下第一个本地文件相机
                    Startup.Init(new[] { typeof(ICameraControllerFactory), typeof(ICameraController) });
                    // First throws if the controller reports no connected cameras.
                    var camera = PluginManager.Instance.GetFactory<ICameraControllerFactory>().GetController("LocalFile - Generic").GetConnectedCameras().First();
                    if (!camera.Init().Success) return Fail("相机初始化失败");
                    // Application.Run blocks until the form closes. Each frame is a soft trigger
                    // followed by a fetch with 2000 as the timeout, and the delegate yields null
                    // when the trigger fails.
                    Application.Run(new frmExposureAssistant(images[0], () => camera.SoftTrigger() ? camera.FetchImage(2000).Data : null));
                    camera.Uninit();
                    return 0;
            }
            return Fail("未知命令: " + args[0]);
        }

        /// <summary>
        /// 运动控制卡(SysaLix.ZMotion)：轴参数、TABLE读写、两轴回零、到位检查与多轴位置；卡的地址为配置MotionCardIp
        /// </summary>
        private static int Motion(string ip)
        {
            // A nonzero return means the card was not opened; the finally block is entered only
            // after a successful open.
            if (ZMCAux.ZAux_OpenEth(ip, out var handle) != 0) return Fail("运动控制卡连接失败: " + ip);
            try
            {
                var axes = new List<int> { 0, 1 };
                foreach (var axis in axes)
                {
                    // 轴0、轴1的原点开关接输入2、3
                    ZMCAux.ZAux_Direct_SetAtype(handle, axis, 1);
                    ZMCAux.ZAux_Direct_SetDatumIn(handle, axis, 2 + axis);
                    ZMCAux.ZAux_Direct_SetSpeed(handle, axis, 200);
                }
                var types = new int[4];
                // Reads ATYPE of axes 0 to 3 in one call; a nonzero return is treated as failure.
                if (ZMCHelperClass.GetMultiParam(handle, "ATYPE", 4, types) != 0) return Fail("读取轴参数失败");
                Console.WriteLine("轴类型 ATYPE(0..3): " + string.Join(" ", types));

                // Writes 0, 0.5 … 19.5 to TABLE 1000 to 1039, then reads back 25 values from 1015.
                // read[0] should therefore be 15 * 0.5 = 7.5.
                var table = Enumerable.Range(0, 40).Select(i => i * 0.5).ToArray();
                var read = new double[25];
                if (ZMCHelperClass.TableWriteDouble2(handle, 1000, 40, table, 0) != 0 || ZMCHelperClass.TableReadDouble(handle, 1015, 25, read, 0) != 0)
                {
                    return Fail("TABLE读写失败");
                }
                Console.WriteLine("TABLE(1015..1039): " + string.Join(" ", read));

                // Success needs -1 from HomeWoAlarm and both axes idle within WaitIdle's limit;
                // any other value is printed as the axis number.
                var failed = ZMCHelperClass.HomeWoAlarm(handle, axes, new List<int> { 4, 4 }, new uint[2]);
                if (failed != -1 || !WaitIdle(handle, axes)) return Fail($"轴{failed}回零失败");
                Console.WriteLine("轴0、轴1回零完成");

                ZMCAux.ZAux_Direct_Single_MoveAbs(handle, 0, 100);
                ZMCAux.ZAux_Direct_Single_MoveAbs(handle, 1, 50);
                WaitIdle(handle, axes);
                foreach (var axis in axes)
                {
                    // 卡上的BASIC程序把轴位置(IEEE浮点，占两个寄存器)写到MODBUS寄存器11000起；模拟卡上没有程序，由这里写入
                    float mpos = 0;
                    ZMCAux.ZAux_Direct_GetMpos(handle, axis, ref mpos);
                    // The float's four bytes are split into two 16-bit halves in BitConverter's
                    // byte order. Axis 0 uses registers 11000 and 11001, and axis 1 uses 11002 and
                    // 11003.
                    var bytes = BitConverter.GetBytes(mpos);
                    ZMCAux.ZAux_Execute(handle, $"MODBUS_REG({11000 + axis * 2})={BitConverter.ToUInt16(bytes, 0)}", new System.Text.StringBuilder(64), 64);
                    ZMCAux.ZAux_Execute(handle, $"MODBUS_REG({11001 + axis * 2})={BitConverter.ToUInt16(bytes, 2)}", new System.Text.StringBuilder(64), 64);
                    // A return of -1 from CheckINPos is shown as in position, using a tolerance of
                    // 0.01.
                    Console.WriteLine($"轴{axis}到位: {(ZMCHelperClass.CheckINPos(handle, axis, 0.01) == -1 ? "是" : "否")}");
                }
                var positions = new float[2];
                // Reads the measured positions of axes 0 and 1 into positions, starting at index
                // 0.
                if (ZMCHelperClass.GetMultiMpos(handle, 0, 2, positions, 0) != 0) return Fail("读取多轴位置失败");
                Console.WriteLine("多轴位置 MPOS(0..1): " + string.Join(" ", positions));
                return 0;
            }
            finally
            {
                // Runs on every exit after a successful open, including each Fail return inside
                // the try.
                ZMCAux.ZAux_Close(handle);
            }
        }

        /// <summary>
        /// Polls every 20 ms for up to 10 seconds and returns false on timeout. An axis counts as
        /// idle only when the query returns 0 and reports -1, so read errors keep the loop waiting.
        /// </summary>
        private static bool WaitIdle(IntPtr handle, List<int> axes)
        {
            var end = DateTime.Now.AddSeconds(10);
            int idle = 0;
            while (axes.Any(axis => ZMCAux.ZAux_Direct_GetIfIdle(handle, axis, ref idle) != 0 || idle != -1))
            {
                if (DateTime.Now > end) return false;
                System.Threading.Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// Prints the message and returns 2, which keeps failures separate from the usage exit code
        /// 1.
        /// </summary>
        private static int Fail(string message)
        {
            Console.WriteLine(message);
            return 2;
        }
    }
}
