using System.Collections.Generic;
using System.Drawing;
using SysaLix.EVSCore.AlgorithmTools;

namespace SysaLix.EVSLib.Settings
{
    /// <summary>
    /// 项目的显示、图像保存与检测设置。AppSetting中的一份为新建项目的默认设置。
    /// </summary>
    public class ProjectSetting
    {
        /// <summary>
        /// 图像线宽
        /// </summary>
        public int PenWidth { get; set; } = 2;

        /// <summary>
        /// 图像字体大小
        /// </summary>
        public int FontSize { get; set; } = 12;

        /// <summary>
        /// 是否以物理单位显示
        /// </summary>
        public bool DisplayWithPhysicalUnit { get; set; }

        public bool SaveRawImage { get; set; }

        public string SaveRawImageFormat { get; set; } = "bmp";

        /// <summary>
        /// 保存原图的缩小倍数(2的幂次)
        /// </summary>
        public int SaveRawImageResolution { get; set; }

        public bool SaveNGImage { get; set; } = true;

        public string SaveNGImageFormat { get; set; } = "jpg";

        /// <summary>
        /// 保存NG图的缩小倍数(2的幂次)
        /// </summary>
        public int SaveNGImageResolution { get; set; }

        /// <summary>
        /// 是否只保存NG区域
        /// </summary>
        public bool SaveNGImageRoi { get; set; }

        /// <summary>
        /// 是否在图像上显示NG的算法工具编号
        /// </summary>
        public bool DisplayNgAlgorithmIds { get; set; }

        /// <summary>
        /// NG算法工具编号在图像上的显示位置
        /// </summary>
        public Point NgAlgorithmToolIdsStringLocation { get; set; } = new Point(10, 10);

        /// <summary>
        /// 检测模式：0手动、1自动、2转盘
        /// </summary>
        public int DetectionMode { get; set; } = 1;

        /// <summary>
        /// 检测结果刷新方式：0实时、1定时
        /// </summary>
        public int DetectRefreshMode { get; set; }

        /// <summary>
        /// 定时刷新间隔(毫秒)
        /// </summary>
        public int DetectRefreshInterval { get; set; } = 500;

        public bool IsOnlyRenderNgRoi { get; set; }

        /// <summary>
        /// 相机画面刷新间隔(毫秒)
        /// </summary>
        public int CameraRefreshInterval { get; set; } = 500;

        public bool IsEnableCameraRefresh { get; set; }

        /// <summary>
        /// 检测对象创建方式：0实时创建、1对象池创建
        /// </summary>
        public int DetectionFeedMode { get; set; }

        public int DetectionObjectPoolSize { get; set; } = 10;

        /// <summary>
        /// 是否自动重置检测序号
        /// </summary>
        public bool DetectAutoResetSequence { get; set; }

        /// <summary>
        /// 是否使用条码作为保存图片的文件名
        /// </summary>
        public bool UsingBarCodeAsImageFileName { get; set; }

        /// <summary>
        /// 最大待检数量，0为不限
        /// </summary>
        public int MaxQueueSize4DetectionInProcess { get; set; }

        /// <summary>
        /// 检测参数(全局变量)
        /// </summary>
        public List<AlgorithmVariable> Variables { get; set; } = new List<AlgorithmVariable>();
    }
}
