using System;
using System.Drawing;
using System.IO;
using SysaLix.EVSCore.Light;
using SysaLix.EVSCore.Peripheral;
using SysaLix.EVSCore.Storage;
using SysaLix.EVSLib.Output;
using SysaLix.EVSLib.PLC;

namespace SysaLix.EVSLib.Settings
{
    /// <summary>
    /// 程序设置，保存在程序目录下的 Settings\AppSetting.json
    /// </summary>
    public class AppSetting
    {
        private const string StorageKey = "AppSetting";

        private static readonly JsonStorage Storage =
            new JsonStorage(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings"));

        /// <summary>
        /// 文件不存在或读取失败时使用默认设置
        /// </summary>
        public static AppSetting Instance { get; } = Storage.Load<AppSetting>(StorageKey) ?? new AppSetting();

        /// <summary>
        /// 保存设置
        /// </summary>
        public static void Save()
        {
            Storage.Save(StorageKey, Instance);
        }

        /// <summary>
        /// OK的显示颜色
        /// </summary>
        public Color Color4OK { get; set; } = Color.Green;

        /// <summary>
        /// NG的显示颜色
        /// </summary>
        public Color Color4NG { get; set; } = Color.Red;

        /// <summary>
        /// 工作线程数，0表示按CPU核数计算
        /// </summary>
        public int WorkerThreadCount { get; set; }

        /// <summary>
        /// 最后打开的项目名称
        /// </summary>
        public string LastProjectName { get; set; } = ProjectManager.DefaultProjectName;

        /// <summary>
        /// 快捷键设置
        /// </summary>
        public ShortCutSetting[] ShortCutSettings { get; set; } = new ShortCutSetting[0];

        /// <summary>
        /// 字体大小
        /// </summary>
        public int FontSize { get; set; } = 9;

        /// <summary>
        /// 检测区域的显示颜色
        /// </summary>
        public Color Color4DetectionRegion { get; set; } = Color.Blue;

        /// <summary>
        /// 屏蔽区域的显示颜色
        /// </summary>
        public Color Color4MaskRegion { get; set; } = Color.Yellow;

        /// <summary>
        /// 算法工具块的前景色
        /// </summary>
        public Color ColorTileItemForce { get; set; } = Color.White;

        /// <summary>
        /// 选中的算法工具块的边框颜色
        /// </summary>
        public Color ColorTileItemFocuesdBorder { get; set; } = Color.Orange;

        /// <summary>
        /// 已完成项目的检测结果缓存时间(秒)
        /// </summary>
        public int FinishedProjectDetectionCacheTime { get; set; } = 60;

        /// <summary>
        /// 相机取图失败的重试次数
        /// </summary>
        public int RetryTimes4CameraCapturingImage { get; set; } = 3;

        /// <summary>
        /// 启动后全屏
        /// </summary>
        public bool ApplicationStarupFullScreen { get; set; }

        /// <summary>
        /// 启动后清空统计信息
        /// </summary>
        public bool ResetStatisticInfoAfterStartingApplication { get; set; }

        /// <summary>
        /// 启动后开始监听(检测)
        /// </summary>
        public bool ApplicationStarupListening { get; set; }

        /// <summary>
        /// 保存原图所需的最小磁盘剩余空间(GB)
        /// </summary>
        public int MinDiskFreeSpace4RawImageInGB { get; set; } = 10;

        /// <summary>
        /// 保存NG图所需的最小磁盘剩余空间(GB)
        /// </summary>
        public int MinDiskFreeSpace4NgImageInGB { get; set; } = 10;

        /// <summary>
        /// 画布绘制图像的缩放比例
        /// </summary>
        public double CanvasRenderImageScale { get; set; } = 1;

        /// <summary>
        /// 是否启用密码
        /// </summary>
        public bool PasswordEnabled { get; set; }

        /// <summary>
        /// 再次输入密码的间隔(分钟)
        /// </summary>
        public int EnterPasswordIntervalInMinute { get; set; } = 1;

        /// <summary>
        /// 密码的SHA256(十六进制)，空表示未设置密码
        /// </summary>
        public string PasswordHash { get; set; } = string.Empty;

        /// <summary>
        /// 新建项目的默认设置
        /// </summary>
        public ProjectSetting ProjectSetting { get; set; } = new ProjectSetting();

        /// <summary>
        /// 光源控制器设置
        /// </summary>
        public LightControllerSetting LightControlSetting { get; set; } = new LightControllerSetting();

        /// <summary>
        /// FTP设置
        /// </summary>
        public FTPInfo FTPSetting { get; set; } = new FTPInfo();

        /// <summary>
        /// PLC设置
        /// </summary>
        public PLCSetting PLCSetting { get; set; } = new PLCSetting();

        /// <summary>
        /// 串口设置
        /// </summary>
        public PeripheralComSetting ComSetting { get; set; } = new PeripheralComSetting();

        /// <summary>
        /// 扫码枪设置
        /// </summary>
        public BarCodeSetting BarCodeSetting { get; set; } = new BarCodeSetting();
    }
}
