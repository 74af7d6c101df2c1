using SysaLix.EVSCore.Common;
using System;
using System.Drawing;

namespace SysaLix.EVSCore.Camera
{
    /// <summary>
    /// 包含图像的接口
    /// </summary>
    public interface IImage : ICloneable,IDisposable
    {
        /// <summary>
        /// 相机Id
        /// </summary>
        string CameraId { get; set; }

        /// <summary>
        /// 相机索引
        /// </summary>
        int CCDIndex { get; set; }

        /// <summary>
        /// 创建该拍摄图像时所用的相机配置编号
        /// </summary>
        int CameraConfigIndex { get; set; }

        /// <summary>
        /// 创建图像的顺序
        /// </summary>
        long Sequence { get; set; }

        /// <summary>
        /// 图像数据
        /// </summary>
        Bitmap BitmapImage { get; set; }

        /// <summary>
        /// 3D图像数据
        /// </summary>
        Image3D Image3D { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        DateTime CapturedTime { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        string ErrorMessage { get; set; }

        /// <summary>
        /// 是否是3D图像
        /// </summary>
        bool Is3DImage { get; }

        /// <summary>
        /// 展示图像
        /// </summary>
        Bitmap DisplayImage { get; }
    }
}
