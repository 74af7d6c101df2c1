/*
 * Provides pixel helpers for GDI+ bitmaps of 1, 3 or 4 bytes per pixel: copying a rectangle out of
 * an image and back in, making an 8-bit gray image, and rating each pixel against a picked colour
 * in HSV terms. Public methods return false on failure and leave the reason in the static
 * LastError. Pixels are reached through LockBits in each bitmap's own format, and colour bytes sit
 * in memory as blue, green, red, so helpers pass s[2], s[1], s[0] as red, green, blue. MapToGray
 * is the shared back end that fills a new gray-palette image from a per-pixel function.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using SysaLix.EVSCore.Common;

namespace EVSArithmCaller
{
    /// <summary>
    /// 图像基础算法：子图截取与回写、灰度转换、按拾取颜色（HSV）抽取
    /// 支持8位灰度、24位和32位位图（灰度转换支持任意像素格式）
    /// </summary>
    public class EVSArithm
    {
        public static EVSArithm Instance { get; } = new EVSArithm();

        /// <summary>
        /// 最后一次失败的原因
        /// </summary>
        public static string LastError { get; private set; } = "";

        /// <summary>
        /// 截取子图，子图与原图像素格式相同
        /// </summary>
        public bool getSub(Bitmap src, int x, int y, int width, int height, ref Bitmap sub)
        {
            if (src == null)
                return Fail("原图为空");
            // Rejects empty or out-of-bounds rectangles before LockBits is reached; on a 100x80
            // image, (90,0,20,10) fails because 90+20 > 100.
            if (!IsInside(src, x, y, width, height))
                return Fail($"子图区域({x},{y},{width},{height})超出图像范围({src.Width}x{src.Height})");
            var bpp = BytesPerPixel(src.PixelFormat);
            if (bpp == 0)
                return Fail("不支持的图像格式:" + src.PixelFormat);

            var result = new Bitmap(width, height, src.PixelFormat);
            // An 8-bit sub image holds index bytes, so it takes the source palette to keep each
            // index showing the same colour.
            if (bpp == 1)
                result.Palette = src.Palette;
            CopyPixels(src, new Rectangle(x, y, width, height), result, 0, 0, bpp);
            sub = result;
            return true;
        }

        /// <summary>
        /// 把子图写回到目标图像的(x,y)处；格式不同时按灰度/彩色转换后写入，目标图像格式不变
        /// </summary>
        public bool setSub(ref Bitmap dest, Bitmap sub, int x, int y)
        {
            if (dest == null || sub == null)
                return Fail("图像为空");
            if (!IsInside(dest, x, y, sub.Width, sub.Height))
                return Fail($"子图({x},{y},{sub.Width},{sub.Height})超出目标图像范围({dest.Width}x{dest.Height})");
            var destBpp = BytesPerPixel(dest.PixelFormat);
            var subBpp = BytesPerPixel(sub.PixelFormat);
            if (destBpp == 0 || subBpp == 0)
                return Fail("不支持的图像格式:" + dest.PixelFormat + "/" + sub.PixelFormat);

            // With equal pixel sizes rows are copied byte for byte, even between formats such as
            // 32bppRgb and 32bppArgb.
            if (destBpp == subBpp)
            {
                CopyPixels(sub, new Rectangle(0, 0, sub.Width, sub.Height), dest, x, y, destBpp);
                return true;
            }

            // Different pixel sizes need per-pixel conversion, so both images are walked together,
            // each pointer stepping by its own pixel size.
            var subData = sub.LockBits(new Rectangle(0, 0, sub.Width, sub.Height), ImageLockMode.ReadOnly, sub.PixelFormat);
            var destData = dest.LockBits(new Rectangle(x, y, sub.Width, sub.Height), ImageLockMode.WriteOnly, dest.PixelFormat);
            try
            {
                unsafe
                {
                    for (int row = 0; row < sub.Height; row++)
                    {
                        var s = (byte*)subData.Scan0 + row * subData.Stride;
                        var d = (byte*)destData.Scan0 + row * destData.Stride;
                        for (int col = 0; col < sub.Width; col++, s += subBpp, d += destBpp)
                        {
                            if (destBpp == 1)
                            {
                                d[0] = Gray(s[2], s[1], s[0]);
                            }
                            else
                            {
                                d[0] = s[0];
                                // An 8-bit source byte goes into all three channels; from 3- or
                                // 4-byte sources the first three bytes carry over unchanged.
                                d[1] = subBpp == 1 ? s[0] : s[1];
                                d[2] = subBpp == 1 ? s[0] : s[2];
                                if (destBpp == 4)
                                    d[3] = 255;
                            }
                        }
                    }
                }
            }
            finally
            {
                sub.UnlockBits(subData);
                dest.UnlockBits(destData);
            }
            return true;
        }

        /// <summary>
        /// 转为8位灰度图；彩色图被替换为新的灰度图（原图释放）。
        /// 其他像素格式（1/4位、16位、调色板彩色等）先经24位转换
        /// </summary>
        public bool DIB2Gray(ref Bitmap bitmap)
        {
            if (bitmap == null)
                return Fail("图像为空");
            var bpp = BytesPerPixel(bitmap.PixelFormat);
            // An 8-bit image whose palette maps each index i to (i,i,i) already is gray and is
            // returned untouched.
            if (bpp == 1 && IsGrayPalette(bitmap.Palette))
                return true;
            // Everything else under 3 bytes, including formats BytesPerPixel does not know and
            // 8-bit images with a colour palette, is replaced by CloneAs24Bitmap's result and
            // treated as 3 bytes per pixel.
            if (bpp < 3)
            {
                var rgb = bitmap.CloneAs24Bitmap();
                // The caller's bitmap is disposed and the ref reassigned here and again after
                // MapToGray, so only the ref variable stays usable.
                bitmap.Dispose();
                bitmap = rgb;
                bpp = 3;
            }

            var gray = MapToGray(bitmap, bpp, (r, g, b) => Gray(r, g, b));
            bitmap.Dispose();
            bitmap = gray;
            return true;
        }

        /// <summary>
        /// 彩色二值化：与拾取颜色的色调、饱和度、亮度之差都在容差内的像素为255，其余为0
        /// </summary>
        /// <param name="hueTolerance">色调容差（1为180度）</param>
        /// <param name="saturationTolerance">饱和度容差（0~1）</param>
        /// <param name="valueTolerance">亮度容差（0~1）</param>
        public bool DIB2MonoWidthSelectCr_HSV(Bitmap src, ref Bitmap dst, byte red, byte green, byte blue,
            float hueTolerance, float saturationTolerance, float valueTolerance)
        {
            var bpp = ColorBytesPerPixel(src);
            if (bpp == 0)
                return false;

            ToHsv(red, green, blue, out var h0, out var s0, out var v0);
            dst = MapToGray(src, bpp, (r, g, b) =>
            {
                ToHsv(r, g, b, out var h, out var s, out var v);
                // All three differences must be within tolerance; hue uses the wrap-around
                // distance, so with hueTolerance 0.1 a pick at 350 degrees still selects a pixel
                // at 5 degrees (15/180 ≈ 0.083).
                var selected = HueDistance(h, h0) <= hueTolerance
                               && Math.Abs(s - s0) <= saturationTolerance
                               && Math.Abs(v - v0) <= valueTolerance;
                return selected ? (byte)255 : (byte)0;
            });
            return true;
        }

        /// <summary>
        /// 彩色浓度：像素越接近拾取颜色越亮，255为同色，0为色调、饱和度或亮度相差最大
        /// </summary>
        public bool DIB2GrayWidthSelectCr_HSV(Bitmap src, ref Bitmap dst, byte red, byte green, byte blue)
        {
            var bpp = ColorBytesPerPixel(src);
            if (bpp == 0)
                return false;

            ToHsv(red, green, blue, out var h0, out var s0, out var v0);
            dst = MapToGray(src, bpp, (r, g, b) =>
            {
                ToHsv(r, g, b, out var h, out var s, out var v);
                // The largest of the three differences, each 0..1, sets the level; picking pure
                // red (0°,1,1) and reading (255,128,128), with hue 0, saturation about 0.498 and
                // value 1, gives distance 0.502 and output 127.
                var distance = Math.Max(HueDistance(h, h0), Math.Max(Math.Abs(s - s0), Math.Abs(v - v0)));
                return (byte)Math.Round(255 * (1 - distance));
            });
            return true;
        }

        #region 内部方法

        private static bool Fail(string message)
        {
            LastError = message;
            return false;
        }

        private static bool IsInside(Bitmap bitmap, int x, int y, int width, int height)
        {
            // Width and height must be positive and the rectangle fully inside; one ending exactly
            // on the right or bottom edge is accepted.
            return width > 0 && height > 0 && x >= 0 && y >= 0
                   && x + width <= bitmap.Width && y + height <= bitmap.Height;
        }

        private static int BytesPerPixel(PixelFormat format)
        {
            switch (format)
            {
                case PixelFormat.Format8bppIndexed:
                    return 1;
                case PixelFormat.Format24bppRgb:
                    return 3;
                case PixelFormat.Format32bppRgb:
                case PixelFormat.Format32bppArgb:
                case PixelFormat.Format32bppPArgb:
                    return 4;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// 调色板第i项为灰度(i,i,i)时，索引即灰度值
        /// </summary>
        private static bool IsGrayPalette(ColorPalette palette)
        {
            for (int i = 0; i < palette.Entries.Length; i++)
            {
                var c = palette.Entries[i];
                if (c.R != i || c.G != i || c.B != i)
                    return false;
            }
            return true;
        }

        private static int ColorBytesPerPixel(Bitmap src)
        {
            // Colour extraction needs at least 3 bytes per pixel; null, 8-bit and unknown formats
            // set LastError and return 0.
            var bpp = src == null ? 0 : BytesPerPixel(src.PixelFormat);
            if (bpp < 3)
            {
                Fail("颜色抽取需要彩色图像:" + src?.PixelFormat);
                return 0;
            }
            return bpp;
        }

        private static byte Gray(int red, int green, int blue)
        {
            // Weights 299, 587 and 114 sum to 1000 and +500 rounds to nearest; pure red gives
            // (76245+500)/1000 = 76 and white gives 255500/1000 = 255, so the result always fits a
            // byte.
            return (byte)((red * 299 + green * 587 + blue * 114 + 500) / 1000);
        }

        /// <summary>
        /// 色调0~360度，饱和度和亮度0~1
        /// </summary>
        private static void ToHsv(int red, int green, int blue, out double hue, out double saturation, out double value)
        {
            int max = Math.Max(red, Math.Max(green, blue));
            int min = Math.Min(red, Math.Min(green, blue));
            double delta = max - min;
            value = max / 255d;
            saturation = max == 0 ? 0 : delta / max;
            if (delta == 0)
                hue = 0;
            else if (max == red)
                hue = 60 * ((green - blue) / delta);
            else if (max == green)
                hue = 60 * ((blue - red) / delta + 2);
            else
                hue = 60 * ((red - green) / delta + 4);
            // Only the red branch can go negative; (255,0,128) gives 60 × (−128/255) ≈ −30.1,
            // shifted to about 329.9.
            if (hue < 0)
                hue += 360;
        }

        /// <summary>
        /// 色调环上的距离，0~1（1为相差180度）
        /// </summary>
        private static double HueDistance(double hue1, double hue2)
        {
            // The modulo and the fold over 180 take the shorter way round the circle; 350 and 10
            // differ by 340, folded to 20, returned as 0.111.
            var diff = Math.Abs(hue1 - hue2) % 360;
            return (diff > 180 ? 360 - diff : diff) / 180;
        }

        private static unsafe void CopyPixels(Bitmap src, Rectangle srcRect, Bitmap dest, int x, int y, int bpp)
        {
            var srcData = src.LockBits(srcRect, ImageLockMode.ReadOnly, src.PixelFormat);
            var destData = dest.LockBits(new Rectangle(x, y, srcRect.Width, srcRect.Height), ImageLockMode.WriteOnly, dest.PixelFormat);
            try
            {
                // Only the pixel bytes of each row are copied; strides include padding and differ
                // between a large source and a narrow sub image, so each side uses its own stride.
                var rowBytes = srcRect.Width * bpp;
                for (int row = 0; row < srcRect.Height; row++)
                {
                    Buffer.MemoryCopy((byte*)srcData.Scan0 + row * srcData.Stride,
                        (byte*)destData.Scan0 + row * destData.Stride, rowBytes, rowBytes);
                }
            }
            finally
            {
                src.UnlockBits(srcData);
                dest.UnlockBits(destData);
            }
        }

        /// <summary>
        /// 逐像素把彩色图映射为8位灰度图
        /// </summary>
        private static unsafe Bitmap MapToGray(Bitmap src, int bpp, Func<byte, byte, byte, byte> map)
        {
            // The result has the source's size, one byte per pixel and the palette set by
            // ImageUtility.SetGray8Palette.
            var result = new Bitmap(src.Width, src.Height, PixelFormat.Format8bppIndexed);
            ImageUtility.SetGray8Palette(result);
            var srcData = src.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.ReadOnly, src.PixelFormat);
            var destData = result.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.WriteOnly, result.PixelFormat);
            try
            {
                for (int row = 0; row < src.Height; row++)
                {
                    var s = (byte*)srcData.Scan0 + row * srcData.Stride;
                    var d = (byte*)destData.Scan0 + row * destData.Stride;
                    // Only the source pointer steps by bpp; the destination is indexed by column,
                    // and the fourth byte of 32-bit pixels is never read.
                    for (int col = 0; col < src.Width; col++, s += bpp)
                    {
                        d[col] = map(s[2], s[1], s[0]);
                    }
                }
            }
            finally
            {
                src.UnlockBits(srcData);
                result.UnlockBits(destData);
            }
            return result;
        }

        #endregion
    }
}
