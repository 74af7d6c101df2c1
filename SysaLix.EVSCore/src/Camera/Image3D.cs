/*
 * Wraps one scan as bitmaps: a 16-bit grayscale height map, an 8-bit view derived from it on
 * demand, and an optional 8-bit raw 2D image. The SetImageData methods fill these from arrays or
 * pointers, reusing a bitmap when the size is unchanged and replacing it otherwise. Loading new
 * height data drops the cached 8-bit view, so the next read of Z2DImage rebuilds it through
 * Image3DHelper.GetZ2DImage. The size and image accessors prefer the raw 2D image and fall back to
 * the height data. Rotation and flip settings are only stored and copied here, and Dispose
 * releases all three bitmaps once.
 */
using SysaLix.EVSCore.Common;
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace SysaLix.EVSCore.Camera
{
    public class Image3D : ICloneable,IDisposable
    {
        public const string Scan3dDataFileExtension = ".data";

        public const string Scan3dImageFileExtension = ".bmp";

        /// <summary>
        /// Cache behind Z2DImage; it is cleared by each SetImageData3D call, so the view is rebuilt
        /// from the new data on the next read.
        /// </summary>
        protected Bitmap _Z2DImage;

        public int DataWidth
        {
            get
            {
                // Reads 0 when no height data is loaded, which also makes the file names come out
                // as 0_0.
                if (Z3DImage == null)
                {
                    return 0;
                }
                return Z3DImage.Width;
            }
        }

        public int DataHeight
        {
            get
            {
                if (Z3DImage == null)
                {
                    return 0;
                }
                return Z3DImage.Height;
            }
        }

        public int ImageWidth
        {
            get
            {
                // Falls back to the height data's width, so a scan with only 3D data still reports
                // a size; it is 0 when neither bitmap exists.
                if (Raw2DImage == null)
                {
                    return DataWidth;
                }
                return Raw2DImage.Width;
            }
        }

        public int ImageHeight
        {
            get
            {
                if (Raw2DImage == null)
                {
                    return DataHeight;
                }
                return Raw2DImage.Height;
            }
        }

        public Bitmap Image
        {
            get
            {
                // The raw 2D image wins when present; otherwise the lazily built 8-bit height view
                // is returned, which is null without height data.
                if (Raw2DImage == null)
                {
                    return Z2DImage;
                }
                return Raw2DImage;
            }
        }

        /// <summary>
        /// 3D数据（灰度表示的）
        /// </summary>
        public Bitmap Z3DImage{ get; set; }

        /// <summary>
        /// 根据3D数据（16bit灰度）转成8bit的灰度图。也就是所谓的“灰度图“
        /// </summary>
        public Bitmap Z2DImage {
            get
            {
                if (_Z2DImage != null)
                {
                    return _Z2DImage;
                }
                else
                {
                    // Built on first read and kept until SetImageData3D clears it; if GetZ2DImage
                    // returns null for a non-16-bit bitmap, nothing is cached and each later read
                    // tries again.
                    if (Z3DImage != null)
                    {
                        _Z2DImage = Image3DHelper.GetZ2DImage(Z3DImage);
                        return _Z2DImage;
                    }
                }
                return null;
            }
            set
            {
                _Z2DImage = value;
            }
        }

        /// <summary>
        /// 根据灰度值生成的2D灰度图。
        /// </summary>
        public Bitmap Raw2DImage { get; set; }

        /// <summary>
        /// 绕图片中心旋转90度的倍数。（仅支持顺时针）
        /// </summary>
        public int Rotate90 { get; set; } 

        public bool H_Flip{ get; set; } 

        public bool V_Flip { get; set; }
        
        [JsonIgnore]
        public bool IsDataError {
            get
            {
                // True only when no height data is loaded; an instance holding just Raw2DImage
                // still counts as a data error.
                return Z3DImage == null ? true : false;
            }            
        }
        /// <summary>
        /// 图片的命名：宽_高.data(.bmp)
        /// </summary>
        [JsonIgnore]
        public string Scan3dImageFileName
        {
            get
            {
                // For example, 1280 by 1024 height data gives 1280_1024.bmp, and no data gives
                // 0_0.bmp.
                return DataWidth + "_" + DataHeight + Scan3dImageFileExtension;
            }
        }
        [JsonIgnore]
        public string Scan3dDataFileName
        {
            get
            {
                return DataWidth + "_" + DataHeight + Scan3dDataFileExtension;
            }
        }

        [JsonIgnore]
        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Image3D" /> class.
        /// </summary>
        public Image3D()
        {

        }

        public unsafe bool SetImageData3D(short[] sourceData, int width, int height)
        {
            // fixed pins the array so the garbage collector cannot move it while the pointer
            // overload copies from it; an empty array throws here because element 0 does not
            // exist.
            fixed (short* srcFirstPixel = &sourceData[0])
            {
                IntPtr sourceDataPtr = (IntPtr)srcFirstPixel;
                SetImageData3D(sourceDataPtr, width, height);
            }            
            return true;
        }

        public bool SetImageData3D(IntPtr sourceDataPtr, int width, int height)
        {
            // The cached 8-bit view is disposed and forgotten first, so the next Z2DImage read
            // reflects the data written below rather than the previous scan.
            _Z2DImage?.Dispose();
            _Z2DImage = null;
            if (Z3DImage == null)
            {
                Z3DImage = new Bitmap(width, height, PixelFormat.Format16bppGrayScale);
            }
            else
            {
                // Same size keeps the existing 16-bit bitmap and overwrites its pixels; a
                // different size disposes it and allocates a new one, e.g. 640x480 followed by
                // 1280x1024 reallocates.
                if (Z3DImage.Width != width || Z3DImage.Height != height)
                {
                    Z3DImage?.Dispose();
                    Z3DImage = null;
                    Z3DImage = new Bitmap(width, height, PixelFormat.Format16bppGrayScale);
                }
            }
            ImageUtility.SetImageData(Z3DImage, sourceDataPtr);
            return true;
        }

        public unsafe bool SetImageData2D(byte[] sourceData, int width, int height)
        {
            // Same pinning as the 3D overload; the pointer overload's result is returned from
            // inside the fixed block, while the pointer is still valid.
            fixed (byte* srcFirstPixel = &sourceData[0])
            {
                IntPtr sourceDataPtr = (IntPtr)srcFirstPixel;
                return SetImageData2D(sourceDataPtr, width, height);
            }
        }

        public bool SetImageData2D(IntPtr sourceDataPtr, int width, int height)
        {
            if (Raw2DImage == null)
            {
                Raw2DImage = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
            }
            else
            {
                // Reused or reallocated by size in the same way as Z3DImage in SetImageData3D.
                if (Raw2DImage.Width != width || Raw2DImage.Height != height)
                {
                    Raw2DImage?.Dispose();
                    Raw2DImage = null;
                    Raw2DImage = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
                }
            }
            ImageUtility.SetImageData(Raw2DImage, sourceDataPtr);
            // The palette is applied after every fill, on newly created and reused bitmaps alike.
            ImageUtility.SetGray8Palette(Raw2DImage);
            return true;
        }

        /// <summary>
        /// Virtual so derived types can release more; each reference is nulled after disposal, so
        /// afterwards the size accessors report 0 and Image returns null.
        /// </summary>
        protected virtual void DisposeObject()
        {
            Z3DImage?.Dispose();
            Z3DImage = null;
            _Z2DImage?.Dispose();
            _Z2DImage = null;
            Raw2DImage?.Dispose();
            Raw2DImage = null;
        }


        public void Dispose()
        {
            // Repeat calls return here without disposing again.
            if (IsDisposed == true)
            {
                return;
            }
            DisposeObject();
            IsDisposed = true;
        }

        public object Clone()
        {

            // Copies both source bitmaps and the transform settings; the cached 8-bit view is not
            // copied and is rebuilt on demand from the cloned height data, and the clone starts
            // undisposed.
            Image3D cloned = new Image3D();
            cloned.Raw2DImage = (Raw2DImage == null) ? null : (Bitmap)Raw2DImage.Clone();
            cloned.Z3DImage = (Z3DImage == null) ? null : (Bitmap)Z3DImage.Clone();
            cloned.Rotate90 = Rotate90;
            cloned.H_Flip = H_Flip;
            cloned.V_Flip = V_Flip;
            return cloned;
        }
    }
}
