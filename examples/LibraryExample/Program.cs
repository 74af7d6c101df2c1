using System;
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
using ValvaLio;

namespace LibraryExample
{
    /// <summary>
    /// 库调用示例：二维码、条码、DPM、区域分析、标定，以及曝光助手
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("LibraryExample qr|barcode|dpm|area|calibrate|exposure <image> [<image>...]");
                return 1;
            }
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
                        double x = image.Width / 2.0, y = image.Height / 2.0;
                        StitchArithm.Instance.Pix2Physical(calibration, ref x, ref y);
                        Console.WriteLine($"图像中心 -> ({x:F3}, {y:F3}) mm");
                    }
                    return 0;
                case "exposure":
                    // 以给出的图像为参考，实时图像来自程序目录 LocalFileCameraDir 下第一个本地文件相机
                    Startup.Init(new[] { typeof(ICameraControllerFactory), typeof(ICameraController) });
                    var camera = PluginManager.Instance.GetFactory<ICameraControllerFactory>().GetController("LocalFile - Generic").GetConnectedCameras().First();
                    if (!camera.Init().Success) return Fail("相机初始化失败");
                    Application.Run(new frmExposureAssistant(images[0], () => camera.SoftTrigger() ? camera.FetchImage(2000).Data : null));
                    camera.Uninit();
                    return 0;
            }
            return Fail("未知命令: " + args[0]);
        }

        private static int Fail(string message)
        {
            Console.WriteLine(message);
            return 2;
        }
    }
}
