#region 文件说明
/*
 * 命名空间:SysaLix.EVSCore
 * 文 件 名:ReferenceImage
 * 创建时间:2022/10/13 9:44:06
 *
 * 功能: 存储采集图像以及信息
*/
#endregion

using System;
using System.Drawing;
using System.Drawing.Imaging;
using SysaLix.EVSCore.Camera;
using SysaLix.EVSCore.Common;
using SysaLix.PluginCore.Json;
using Newtonsoft.Json;

namespace SysaLix.EVSCore
{
    /// <summary>
    /// 参考图像
    /// </summary>
    [JsonSerializeFlag("caf7f4ef-1717-4776-ab6b-e2d2188b64dc")]
    public class ReferenceImage : IReferenceImage, IDisposable, ICloneable
    {
        /// <summary>
        /// Backing field for BitmapImage; the bitmap it holds is disposed when the property is
        /// reassigned or when Dispose runs.
        /// </summary>
        private Bitmap _bitmapImage;

        /// <summary>
        /// Chains to the four-argument constructor with zero indices and no bitmap, leaving
        /// Is3DImage false.
        /// </summary>
        public ReferenceImage() : this(0, 0, 0, null)
        {

        }

        /// <summary>
        /// Defaults to "png", the lower-cased name of the PNG format.
        /// </summary>
        public string Ext
        {
            get;
            set;
        } = ImageFormat.Png.ToString().ToLower();

        /// <summary>
        /// 克隆对象的标记
        /// </summary>
        public const string ReferenceImageCloneTag = "ReferenceImageClone";

        /// <summary>
        /// Is3DImage keeps its default of false here; the bitmap is stored through the disposing
        /// setter, which has nothing to dispose while the field is still null.
        /// </summary>
        public ReferenceImage(int cameraIndex, int cameraConfigIndex, int imageIndex, Bitmap image)
        {
            CameraIndex = cameraIndex;
            CameraConfigIndex = cameraConfigIndex;
            ImageIndex = imageIndex;
            BitmapImage = image;
        }

        public ReferenceImage(int cameraIndex, int cameraConfigIndex, int imageIndex, bool is3DImage, Bitmap image)
        {
            CameraIndex = cameraIndex;
            CameraConfigIndex = cameraConfigIndex;
            ImageIndex = imageIndex;
            Is3DImage = is3DImage;
            BitmapImage = image;
        }

        /// <summary>
        /// 相机序号
        /// </summary>
        public int CameraIndex
        {
            get;
            set;
        }

        /// <summary>
        /// 相机配置序号
        /// </summary>
        public int CameraConfigIndex
        {
            get;
            set;
        }

        /// <summary>
        /// 图像序号
        /// </summary>
        public int ImageIndex
        {
            get;
            set;
        }

        /// <summary>
        /// 是否3D图像
        /// </summary>
        public bool Is3DImage
        {
            get;
            set;
        }

        /// <summary>
        /// 采集到的图像，PC端传输到工控机
        /// </summary>
        [JsonIgnore]
        public Bitmap BitmapImage
        {
            get
            {
                return _bitmapImage;
            }
            set
            {
                // The previous bitmap is disposed before the new one is stored, so a caller must
                // not keep using a bitmap it has replaced.
                _bitmapImage?.Dispose();
                _bitmapImage = value;
            }
        }

        /// <summary>
        /// 2D图像
        /// </summary>
        [JsonIgnore]
        public Bitmap DisplayImage
        {
            get
            {
                // For a 2D image this returns the stored bitmap itself, the same reference, so
                // disposing the result also disposes BitmapImage; 3D images are converted through
                // Image3DHelper.
                if (!Is3DImage)
                {
                    return BitmapImage;
                }

                return Image3DHelper.GetZ2DImage(BitmapImage);
            }
        }

        /// <summary>
        /// 图像代号
        /// </summary>
        [JsonIgnore]
        public string Code
        {
            get
            {
                // Camera and configuration indices are shown one-based and the image index is
                // padded to three digits, e.g. CameraIndex 0, CameraConfigIndex 1, ImageIndex 7 on
                // a 3D image gives "1-2-007-3D".
                string str = $"{(CameraIndex + 1)}-{(CameraConfigIndex + 1)}-{ImageIndex:D3}";
                str = Is3DImage ? string.Concat(str, "-3D") : str;
                return str;
            }
        }

        /// <summary>
        /// 相关联的图像代号，非3D图像返回联合3D的代号，即最后不含"-3D"，3D图像返回不含"-3D"的代号
        /// </summary>
        [JsonIgnore]
        public string RelevantCode
        {
            get
            {
                string str = $"{(CameraIndex + 1)}-{(CameraConfigIndex + 1)}-{ImageIndex:D3}";
                // The suffix is the reverse of Code's: with the indices above, a 2D image gives
                // "1-2-007-3D" and a 3D image gives "1-2-007", which is the Code of the other
                // image with the same indices.
                return Is3DImage ? str : str + "-3D";
            }
        }

        /// <summary>
        /// 图片分辨率
        /// </summary>
        [JsonIgnore]
        public string Resolution
        {
            get
            {
                // Returns null while no bitmap is held; otherwise it joins width and height with
                // an asterisk, e.g. "1280*1024".
                if (BitmapImage == null)
                {
                    return null;
                }

                return $"{BitmapImage.Size.Width}*{BitmapImage.Size.Height}";
            }
        }

        /// <summary>
        /// Releases only the held bitmap; the index properties remain usable afterwards.
        /// </summary>
        public void Dispose()
        {
            BitmapImage?.Dispose();
        }

        public object Clone()
        {
            // BitmapImage is marked JsonIgnore, so it is attached to the result separately below
            // through CloneBitmap.
            var refer = this.SerializingClone<ReferenceImage>();

            if (BitmapImage != null)
            {
                refer.BitmapImage = BitmapImage.CloneBitmap();
                // The tag marks the clone's bitmap with ReferenceImageCloneTag so it can be told
                // apart from bitmaps that were not produced here.
                refer.BitmapImage.Tag = ReferenceImageCloneTag;
            }

            return refer;
        }
    }
}
