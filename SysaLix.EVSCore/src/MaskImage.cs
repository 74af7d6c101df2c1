#region 文件说明
/*
 * 命名空间: SysaLix.EVSCore
 * 文 件 名: MaskImage
 * 创建时间: 2023/8/7 10:24:10
 *
*/
#endregion

using SysaLix.EVSCore.Common;
using SysaLix.PluginCore.Json;
using System.Drawing;

namespace SysaLix.EVSCore
{
    /// <summary>
    /// 遮罩图像
    /// </summary>
    [JsonSerializeFlag("3c1b9adc-77a2-4412-8ade-70772aa9556b")]
    public class MaskImage : ReferenceImage, IReusable<MaskImage>
    {
        /// <summary>
        /// 克隆对象的标记
        /// </summary>
        public const string MaskImageCloneTag = "MaskImageClone";

        /// <summary>
        /// 图源名称
        /// </summary>
        public string Name
        {
            // The name is a plain stored value; nothing in this class derives it from the camera
            // indices or the bitmap.
            get;
            set;
        }

        /// <summary>
        /// 构造一个遮罩图像
        /// </summary>
        public MaskImage() : this(0, 0, 0, null)
        {

        }

        /// <summary>
        /// Passes every value to the matching ReferenceImage constructor, so Is3DImage stays false
        /// and the bitmap is held by this object: replacing BitmapImage later disposes it.
        /// </summary>
        public MaskImage(int cameraIndex, int cameraConfigIndex, int imageIndex,
            Bitmap image) : base(cameraIndex, cameraConfigIndex, imageIndex, image)
        {

        }

        /// <summary>
        /// Same as the constructor above but also sets Is3DImage, which switches Code to the "-3D"
        /// form.
        /// </summary>
        public MaskImage(int cameraIndex, int cameraConfigIndex, int imageIndex, bool is3DImage,
            Bitmap image) : base(cameraIndex, cameraConfigIndex, imageIndex, is3DImage, image)
        {

        }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool Valid
        {
            // Defaults to false; no constructor sets it.
            get;
            set;
        }
    }
}
