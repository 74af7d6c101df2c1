/*
 * Loads, copies, crops, converts and rescales GDI+ bitmaps. Work on 8-bit and 24-bit images goes
 * to the PictureProcessArithm and EVSArithm calls, and other formats fall back to Graphics
 * drawing. Most methods return a new bitmap that the caller owns, but several failure paths return
 * the input bitmap itself or null, so callers should compare the result with the source before
 * disposing either. Most 8-bit indexed results pass through SetGray8Palette, so index n displays
 * as gray level n. The 16-bit helpers write and read a text header of width and height followed by
 * the raw locked rows.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Text;
using SysaLix.AppUtils;
using SysaLix.Log;
using PictureProcessCaller;
using EVSArithmCaller;

namespace SysaLix.EVSCore.Common
{
    public static class ImageUtility
    {
        /// <summary>
        /// 对图像进行缩放
        /// </summary>
        /// <remarks>
        /// 只缩放8位和24位位图，32位位图缩放后会失去透明度信息
        /// </remarks>
        /// <param name="sourceBitmap">源图像</param>
        /// <param name="scaleSize">缩放后的目标尺寸</param>
        /// <returns>缩放后的位图</returns>
        public static Bitmap ScaleBitmap(Bitmap sourceBitmap, Size scaleSize)
        {
            try
            {
                // Formats other than 8-bit and 24-bit, such as 32-bit ARGB, skip the native scaler
                // and go through GDI drawing instead, which only shrinks and always yields 24-bit
                // output.
                if (!sourceBitmap.Is8Or24Bitmap())
                    return ScaleGdiBitmap(sourceBitmap, scaleSize);

                var sourceImageSize = sourceBitmap.Size;

                // The target size becomes separate horizontal and vertical factors, so aspect
                // ratio is not kept: 1000x800 to 500x400 gives 0.5 and 0.5, while 1000x800 to
                // 500x800 gives 0.5 and 1.0.
                var scaleWidth = (float)scaleSize.Width / sourceImageSize.Width;
                var scaleHeight = (float)scaleSize.Height / sourceImageSize.Height;
                return ScaleBitmap(sourceBitmap, scaleWidth, scaleHeight);
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("图像缩放出错:" + ex.Message, ex);
                // On any exception the caller gets the input bitmap back unchanged, not a copy.
                return sourceBitmap;
            }
        }

        /// <summary>
        /// 对图像进行缩放
        /// </summary>
        /// <remarks>
        /// 只缩放8位和24位位图，32位位图缩放后会失去透明度信息
        /// </remarks>
        /// <remarks>
        /// 图像缩放支持八位灰度图像和24位彩色图像
        /// </remarks>
        /// <param name="sourceBitmap">源图像</param>
        /// <param name="scale">水平方向和垂直方向统一缩放比例（等于1实际不进行缩放）</param>
        /// <returns>返回缩放后的位图</returns>
        public static Bitmap ScaleBitmap(Bitmap sourceBitmap, float scale)
        {
            // One factor applies to both axes, and a scale of exactly 1 returns the same bitmap
            // instance.
            return ScaleBitmap(sourceBitmap, scale, scale);
        }
        /// <summary>
        /// 对图像进行缩放
        /// </summary>
        /// <remarks>
        /// 只缩放8位和24位位图，32位位图缩放后会失去透明度信息
        /// </remarks>
        /// <remarks>
        /// 图像缩放支持八位灰度图像和24位彩色图像
        /// </remarks>
        /// <param name="sourceBitmap">源图像</param>
        /// <param name="scaleW">水平方向缩放比例,等于1实际不进行缩放</param>
        /// <param name="scaleH">垂直方向缩放比例，等于1实际不进行缩放</param>
        /// <returns>缩放后的位图</returns>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public static Bitmap ScaleBitmap(Bitmap sourceBitmap, float scaleW, float scaleH)
        {
            // HandleProcessCorruptedStateExceptions lets these catch blocks see corrupted-state
            // exceptions, such as access violations raised inside the native scale call, which
            // .NET Framework would otherwise let end the process.
            try
            {
                if (sourceBitmap == null)
                {
                    return null;
                }
                // This is an exact equality test, so only factors of precisely 1.0 skip scaling
                // and hand back the input as is.
                if (scaleW == 1.0f && scaleH == 1.0f)
                {
                    return sourceBitmap;
                }
                Bitmap bitmap = null;

                try
                {
                    bitmap = PictureProcessArithm.scale(sourceBitmap, scaleW, scaleH);

                    // A result that fails IsValidImage is logged with the native LastError text
                    // and the source pixel format, and the input bitmap is returned in its place.
                    if (!bitmap.IsValidImage())
                    {
                        LoggerHelper.Error(
                            string.Format("图像缩放失败:{0}  {1}", PictureProcessArithm.LastError, sourceBitmap.PixelFormat),
                            null);
                        return sourceBitmap;
                    }

                    // An 8-bit result is given a fresh gray ramp so its pixel values read as gray
                    // levels.
                    if (bitmap.Is8Bitmap())
                        SetGray8Palette(bitmap);
                }
                catch (Exception ex)
                {
                    // After an exception the factors and stack trace are logged and whatever
                    // bitmap holds is returned: null if scale itself threw, or the scaled bitmap
                    // if the palette step threw.
                    LoggerHelper.Error(
                        string.Format("ScaleBitmap出错，width: {0}, height: {1}, StackTrace: {2}", scaleW, scaleH,
                            ex.StackTrace), ex);
                }
                return bitmap;
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("图像缩放出错:" + ex.Message, ex);
                return sourceBitmap;
            }
        }


        /// <summary>
        /// Shrinks with GDI+ bicubic drawing into a new 24-bit bitmap that keeps the source dpi, so
        /// any alpha channel is dropped.
        /// </summary>
        public static Bitmap ScaleGdiBitmap(Bitmap sourceBitmap, Size scaleSize)
        {
            try
            {
                if (sourceBitmap == null)
                {
                    return null;
                }

                var originalSize = sourceBitmap.Size;
                // This path only downscales. If either target side is larger, for example 800x600
                // to 1000x500, the input bitmap is returned unscaled.
                if (scaleSize.Width > originalSize.Width ||
                    scaleSize.Height > originalSize.Height)
                {
                    return sourceBitmap;
                }

                var scaledBitmap = new Bitmap(scaleSize.Width, scaleSize.Height, PixelFormat.Format24bppRgb);
                scaledBitmap.SetResolution(sourceBitmap.HorizontalResolution, sourceBitmap.VerticalResolution);
                using (var g = Graphics.FromImage(scaledBitmap))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    // The whole source rectangle is mapped onto the whole target, so the two axes
                    // stretch independently.
                    g.DrawImage(sourceBitmap, new Rectangle(Point.Empty, scaleSize),
                        new Rectangle(Point.Empty, originalSize), GraphicsUnit.Pixel);
                }
                return scaledBitmap;
            }
            catch (Exception)
            {
                // Exceptions are swallowed without logging, and the input bitmap is returned.
                return sourceBitmap;
            }
        }
        /// <summary>
        /// 复制GDI位图，支持各种位深的图像，Bitmap.Clone会丢失调色板信息
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static Bitmap CloneBitmap(this Bitmap bitmap)
        {
            // The copy has the same size and pixel format, hence the same stride, which lets one
            // block of Stride*Height bytes carry every row including its padding.
            var destBitmap = new Bitmap(bitmap.Width, bitmap.Height, bitmap.PixelFormat);

            var sourceData = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size),
                ImageLockMode.ReadOnly, bitmap.PixelFormat);
            var destData = destBitmap.LockBits(new Rectangle(Point.Empty, destBitmap.Size),
                ImageLockMode.ReadWrite, destBitmap.PixelFormat);


            //复制数据
            NativeMethod.CopyMemory(destData.Scan0, sourceData.Scan0, (uint)(sourceData.Stride * sourceData.Height));

            bitmap.UnlockBits(sourceData);
            destBitmap.UnlockBits(destData);

            // Indexed 8-bit copies get the gray ramp whatever palette the source had, so a
            // colour-indexed source comes back as grayscale.
            if (destBitmap.PixelFormat == PixelFormat.Format8bppIndexed)
                SetGray8Palette(destBitmap);

            return destBitmap;
        }
        /// <summary>
        /// 加载GDI位图，支持各种位深的图像
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static Bitmap LoadBitmap(string filename)
        {
            // The file is opened for reading only, and a missing path throws without creating
            // a file.
            using (var fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
            using (var bmpTemp = new Bitmap(fs))
            {
                // Copying the pixels into a separately created bitmap detaches the result from fs
                // and bmpTemp, both of which are disposed when the using blocks end.
                var destBitmap = new Bitmap(bmpTemp.Width, bmpTemp.Height, bmpTemp.PixelFormat);
                var sourceData = bmpTemp.LockBits(new Rectangle(Point.Empty, bmpTemp.Size),
                    ImageLockMode.ReadOnly, bmpTemp.PixelFormat);
                var destData = destBitmap.LockBits(new Rectangle(Point.Empty, destBitmap.Size),
                    ImageLockMode.ReadWrite, destBitmap.PixelFormat);

                //复制数据
                NativeMethod.CopyMemory(destData.Scan0, sourceData.Scan0, (uint)(sourceData.Stride * sourceData.Height));

                bmpTemp.UnlockBits(sourceData);
                destBitmap.UnlockBits(destData);

                // As in CloneBitmap, 8-bit indexed files get the gray ramp in place of their
                // stored palette.
                if (destBitmap.PixelFormat == PixelFormat.Format8bppIndexed)
                    SetGray8Palette(destBitmap);

                return destBitmap;
            }
        }

        /// <summary>
        /// 彩色转灰
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static Bitmap ConvertToGray8(Bitmap bitmap)
        {
            // Working on a clone leaves the caller's bitmap untouched. DIB2Gray takes the clone by
            // reference, so the instance returned may be one it assigned.
            var newBitmap = (Bitmap)bitmap.Clone();
            // On failure the clone is disposed and null is returned, so callers must check for
            // null. No gray palette is set by this method.
            if (!EVSArithm.Instance.DIB2Gray(ref newBitmap))
            {
                newBitmap?.Dispose();
                newBitmap = null;
            }
            return newBitmap;
        }

        /// <summary>
        /// 从原始图像上截取指定区域的图像
        /// </summary>
        /// <param name="sourceBitmap">原始图像</param>
        /// <param name="rectSource">截取区域</param>
        /// <returns>子图像</returns>
        public static Bitmap GetSubBitmap(Bitmap sourceBitmap, Rectangle rectSource)
        {
            if (sourceBitmap == null)
            {
                return null;
            }
            Bitmap bitmap = null;
            // The result is whatever getSub assigns to the ref argument, and it stays null if
            // nothing is assigned.
            EVSArithm.Instance.getSub(sourceBitmap, rectSource.X, rectSource.Y, rectSource.Width, rectSource.Height, ref bitmap);
            return bitmap;
        }
        /// <summary>
        /// 使用一幅小的图像（subBitmap）替换掉一幅大图像（destBitmap）的指定位置
        /// 输入的两个图像必须都为8位灰度或者24真彩位图
        /// </summary>
        /// <param name="destBitmap">目标图像</param>
        /// <param name="subBitmap">源图像</param>
        /// <param name="x">替换的左上角x坐标</param>
        /// <param name="y">替换的左上角y坐标</param>
        /// <returns>替换是否成功</returns>
        public static bool SetSubBitmap(Bitmap destBitmap, Bitmap subBitmap, int x, int y)
        {
            // Null inputs return false before setSub is reached; otherwise setSub's own result is
            // returned.
            if (destBitmap == null || subBitmap == null)
            {
                return false;
            }
            return EVSArithm.Instance.setSub(ref destBitmap, subBitmap, x, y);
        }
        /// <summary>
        /// 将图像截取并转换为灰度图像
        /// </summary>
        /// <param name="sourceBitmap">原始图像</param>
        /// <param name="rectSource">截取区域</param>
        /// <returns>子图像</returns>
        public static Bitmap GetSubBitmapFromColor2Gray(Bitmap sourceBitmap, Rectangle rectSource)
        {
            if (sourceBitmap == null)
            {
                return null;
            }

            Bitmap newBitmap = null;
            try
            {
                // The region is first drawn into a 24-bit bitmap the size of the rectangle, so any
                // drawable source reaches the gray conversion as 24-bit. For a rectangle
                // (10,20,100,50), the temporary bitmap is 100x50 and its pixel (0,0) is source
                // pixel (10,20).
                using (var bitmap = new Bitmap(rectSource.Width, rectSource.Height, PixelFormat.Format24bppRgb))
                {
                    using (var g = Graphics.FromImage(bitmap))
                    {
                        Rectangle destRect = new Rectangle(0, 0, rectSource.Width, rectSource.Height);
                        g.DrawImage(sourceBitmap, destRect, rectSource, GraphicsUnit.Pixel);
                        // The returned bitmap comes from ConvertToGray8's clone, not from the
                        // temporary bitmap that the using block disposes.
                        newBitmap = ConvertToGray8(bitmap);
                    }
                }
            }
            catch (Exception ex)
            {
                // Drawing or conversion failures are logged and yield null.
                LoggerHelper.Error(ex.Message ?? "", ex);
            }


            return newBitmap;
        }

        /// <summary>
        /// 克隆一幅新的位图并确保是8位灰度位图
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static Bitmap CloneAsGray8Bitmap(this Bitmap bitmap)
        {
            // Drawing onto a 24-bit canvas first normalises any input format, including indexed
            // and 32-bit, before the gray conversion. This DrawImage overload fills the given
            // pixel rectangle, so a differing dpi does not change the size.
            using (var bmpSelector = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format24bppRgb))
            {
                using (var g = Graphics.FromImage(bmpSelector))
                {
                    g.DrawImage(bitmap, new Rectangle(Point.Empty, bitmap.Size));
                }
                // Returns null when the conversion fails, as ConvertToGray8 does.
                return ConvertToGray8(bmpSelector);
            }
        }
        /// <summary>
        /// 克隆一幅新的GDI位图并确保是24位真彩色位图
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static Bitmap CloneAs24Bitmap(this Bitmap bitmap)
        {
            var sourceRectangle = new Rectangle(0, 0, bitmap.Width, bitmap.Height);

            var destBitmap = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format24bppRgb);
            // A bitmap read without resolution reports 0 dpi, which SetResolution rejects.
            if (bitmap.HorizontalResolution > 0 && bitmap.VerticalResolution > 0)
                destBitmap.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
            using (var g = Graphics.FromImage(destBitmap))
            {
                // SourceCopy writes source colours directly instead of blending them with the
                // destination, and the 24-bit target then discards alpha.
                g.CompositingMode = CompositingMode.SourceCopy;
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;

                // The source and destination rectangles are equal, so this is a 1:1 pixel copy,
                // not a resize.
                g.DrawImage(bitmap, sourceRectangle, 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel);
            }

            return destBitmap;
        }

        /// <summary>
        /// 设置8位灰度位图的调色板
        /// </summary>
        /// <param name="bitmap">8位灰度位图</param>
        public static void SetGray8Palette(Bitmap bitmap)
        {
            // A null bitmap is ignored, but any bitmap that is not 8-bit indexed throws
            // ArgumentException.
            if (bitmap == null)
                return;

            if (bitmap.PixelFormat != PixelFormat.Format8bppIndexed)
                throw new ArgumentException("输入图像必须为8位灰度");

            // Palette returns a copy, so the edited entries take effect only when the copy is
            // assigned back below.
            var palette = bitmap.Palette;
            for (var i = 0; i < palette.Entries.Length; i++)
            {
                // Entry i becomes opaque gray (i,i,i), so index 0 is black and 255 is white.
                palette.Entries[i] = Color.FromArgb(i, i, i);
            }
            bitmap.Palette = palette;
        }

        /// <summary>
        /// 保存为16位图像
        /// </summary>
        /// <param name="bmp16"></param>
        /// <param name="filename"></param>
        public static void SaveGray16(this Bitmap bmp16, string filename)
        {
            // LoadGray16 expects exactly this layout: the header line, then the raw rows including
            // stride padding. For 640x480 at 2 bytes per pixel the stride is 1280, so 614400 data
            // bytes follow the header.
            var data = bmp16.LockBits(new Rectangle(Point.Empty, bmp16.Size), ImageLockMode.ReadOnly, bmp16.PixelFormat);

            try
            {
                using (var fs = new FileStream(filename, FileMode.OpenOrCreate))
                {
                    //保存文件为宽,高&换行
                    var size = data.Stride * data.Height;
                    var bytes = new byte[size];
                    System.Runtime.InteropServices.Marshal.Copy(data.Scan0, bytes, 0, size);

                    var header = Encoding.Default.GetBytes(string.Format("{0},{1}{2}", data.Width, data.Height, Environment.NewLine));
                    fs.Write(header, 0, header.Length);
                    fs.Write(bytes, 0, size);
                }
            }
            finally
            {
                // The lock is released even if opening or writing the file throws.
                bmp16.UnlockBits(data);
            }
        }

        /// <summary>
        /// 加载16位图像
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static Bitmap LoadGray16(string filename)
        {
            using (var fs = new FileStream(filename, FileMode.Open))
            {
                //读取到缓存
                var bytes = new byte[fs.Length];
                fs.Read(bytes, 0, bytes.Length);

                //文件头高度和宽度数据
                var header = Encoding.Default.GetString(bytes);
                // The whole file is decoded as text only to find the first newline. Width and
                // height come from the comma-separated text before it.
                var enterIndex = header.IndexOf(Environment.NewLine);
                var splits = header.Substring(0, enterIndex).Split(',');
                // A header with no newline or no comma throws, from Substring with index -1 or
                // from the missing array element.
                var width = int.Parse(splits[0]);
                var height = int.Parse(splits[1]);

                //创建图像并拷贝数据
                var bmp16 = new Bitmap(width, height, PixelFormat.Format16bppGrayScale);
                var data = bmp16.LockBits(new Rectangle(Point.Empty, bmp16.Size), ImageLockMode.ReadWrite, bmp16.PixelFormat);
                // Pixel bytes start right after the header's newline. With header 640,480 and a
                // two-character newline, copying begins at offset 9 and takes Stride*Height bytes.
                System.Runtime.InteropServices.Marshal.Copy(bytes, enterIndex + Environment.NewLine.Length,
                    data.Scan0, data.Stride * data.Height);
                bmp16.UnlockBits(data);

                return bmp16;
            }
        }

        /// <summary>
        /// 创建黑底白色"Error"字样的图像
        /// </summary>
        /// <param name="widht"></param>
        /// <param name="height"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public static Bitmap CreateErrorGrayBitmap(int widht, int height, string text = "Error")
        {
            // The text is drawn white on black in 24-bit, then converted to gray.
            var originalBitmap = new Bitmap(widht, height, PixelFormat.Format24bppRgb);
            using (var graphics = Graphics.FromImage(originalBitmap))
            {
                using (var font = new Font("Arial", 100, FontStyle.Bold, GraphicsUnit.Point))
                {
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    graphics.Clear(Color.Black);
                    // The text box is the middle half of the image, with the text centred both
                    // ways inside it. For 800x600 the box is (200,150,400,300).
                    var offsetX = originalBitmap.Width / 4;
                    var offsetY = originalBitmap.Height / 4;
                    var rect = new Rectangle(offsetX, offsetY, offsetX * 2, offsetY * 2);
                    var format = new StringFormat()
                    {
                        Alignment = StringAlignment.Center,
                        LineAlignment = StringAlignment.Center
                    };
                    graphics.DrawString(text, font, Brushes.White, rect, format);
                }
            }
            // The 24-bit canvas is disposed after conversion. A failed conversion returns null;
            // otherwise the result gets the gray ramp.
            var gray8 = ConvertToGray8(originalBitmap);
            originalBitmap.Dispose();

            if (gray8 != null)
                SetGray8Palette(gray8);

            return gray8;
        }



        /// <summary>
        /// 从文件加载图像
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static Image LoadImageFromFile(string filename)
        {
            // Missing files and paths without an image extension return null before any attempt to
            // open them.
            if (!File.Exists(filename) || !filename.IsImageFileByExt())
                return null;
            try
            {
                using (var fs = File.OpenRead(filename))
                {
                    // GDI+ can need the stream for the image's lifetime, so the data is copied to a
                    // memory stream that stays open with the image.
                    var ms = new MemoryStream();
                    fs.CopyTo(ms);
                    ms.Position = 0;
                    return Image.FromStream(ms);
                }
            }
            catch (Exception ex)
            {
                // Any read or decode failure is logged with the path and yields null.
                LoggerHelper.Error("不能正确加载图片文件：" + filename, ex);
                return null;
            }
        }

        /// <summary>
        /// 从文件读取GDI位图（Bmp），加载失败返回null
        /// </summary>
        /// <param name="filename">位图文件路径</param>
        /// <returns>返回GDI位图</returns>
        public static Bitmap LoadBitmapFromFile(string filename)
        {
            if (!File.Exists(filename) || !filename.IsImageFileByExt())
                return null;
            try
            {
                using (var fs = File.OpenRead(filename))
                {
                    using (var image = Image.FromStream(fs))
                    {
                        // Only Bitmap results are accepted; other Image kinds fall through to the
                        // NotSupportedException below.
                        if (image is Bitmap bitmap)
                        {
                            if (bitmap.PixelFormat == PixelFormat.Format8bppIndexed)
                            {
                                // The palette is rewritten on the decoded bitmap and then cloned,
                                // because image is disposed when the using block ends and the
                                // result must outlive it.
                                SetGray8Palette(bitmap);
                                return bitmap.Clone() as Bitmap;
                            }

                            if (bitmap.PixelFormat == PixelFormat.Format24bppRgb)
                            {
                                return CloneAs24Bitmap(bitmap);
                            }

                            // 32-bit inputs are flattened to 24-bit, which drops alpha.
                            if (bitmap.PixelFormat == PixelFormat.Format32bppRgb ||
                                bitmap.PixelFormat == PixelFormat.Format32bppArgb)
                            {
                                return CloneAs24Bitmap(bitmap);
                            }

                            // Both throws are caught below, so unsupported formats also end as a
                            // logged null.
                            throw new NotSupportedException(string.Format("暂不支持此图像格式：{0}", bitmap.PixelFormat));
                        }

                        throw new NotSupportedException("仅支持Bmp格式8位/24位图像");
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.Error("基准图像读取错误，文件名：" + filename, ex);
                return null;
            }
        }

        /// <summary>
        /// 将二进制数据拷贝到指定位图中
        /// </summary>
        /// <param name="image">目标图像</param>
        /// <param name="sourceDataPtr">原始数据</param>
        /// <returns></returns>
        public static bool SetImageData(Bitmap image, IntPtr sourceDataPtr)
        {
            if (image == null)
                return false;
            // Bytes per pixel come from the PixelFormat name prefix: Format8 gives 1, Format16
            // gives 2 and Format24 gives 3. Any other format, including 32-bit, keeps 1.
            int size = 1;
            var pixelFormat = image.PixelFormat.ToString();
            if (pixelFormat.StartsWith("Format8"))
            {
                size = 1;
            }
            if (pixelFormat.StartsWith("Format16"))
            {
                size = 2;
            }
            if (pixelFormat.StartsWith("Format24"))
            {
                size = 3;
            }


            var bitmapData = image.LockBits(new Rectangle(0, 0, image.Width, image.Height),
                ImageLockMode.ReadWrite, image.PixelFormat);

            // Source rows are packed at size*Width bytes, while destination rows start every
            // Stride bytes. For a 24-bit image 10 pixels wide, a source row is 30 bytes and
            // destination rows are 32 bytes apart, so the 2 padding bytes are left untouched.
            for (int i = 0; i < image.Height; i++)
            {
                var srcPtr = IntPtr.Add(sourceDataPtr, size * image.Width * i);
                NativeMethod.CopyMemory(IntPtr.Add(bitmapData.Scan0, bitmapData.Stride * i), srcPtr, (uint)(size * image.Width));
            }
            image.UnlockBits(bitmapData);
            // The source buffer's length is not checked, so it must hold Height*Width*size bytes.
            return true;
        }
    }
}
