using System;
using System.Drawing;

namespace SysaLix.EVSCore
{
    /// <summary>
    /// 基准图
    /// </summary>
    public interface IReferenceImage : IDisposable, ICloneable
    {
        /// <summary>
        /// 获取名称生成的编码
        /// 这个编码将用于作为为检测图像的索引，作用是在检测中一个检测图像（如掩膜图像）对应一个基准像
        /// </summary>
        string Code { get; }

        /// <summary>
        /// 与某检测算法相关的编码
        /// </summary>
        string RelevantCode { get; }

        /// <summary>
        /// 相机Index
        /// </summary>
        int CameraIndex { get; set; }

        /// <summary>
        /// 相机配置Index
        /// </summary>
        int CameraConfigIndex { get; set; }

        /// <summary>
        /// 图像Index
        /// </summary>
        int ImageIndex { get; set; }

        /// <summary>
        /// 是否为3D图像
        /// </summary>
        bool Is3DImage { get; set; }

        /// <summary>
        /// 位图数据
        /// </summary>
        Bitmap BitmapImage { get; set; }

        /// <summary>
        /// 展示图像
        /// </summary>
        Bitmap DisplayImage { get; }

        /// <summary>
        /// 文件扩展名
        /// </summary>
        string Ext { get; set; }
    }
}
