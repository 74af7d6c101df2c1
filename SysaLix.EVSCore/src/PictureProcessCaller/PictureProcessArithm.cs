/*
 * Resizes 8-bit gray or 24-bit colour bitmaps by separate horizontal and vertical factors with
 * bilinear interpolation, returning a new bitmap of the same format, or null with the reason in
 * LastError. Each output pixel maps back to a fractional source position, and its four
 * neighbouring source pixels are blended per channel.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using SysaLix.EVSCore.Common;

namespace PictureProcessCaller
{
    /// <summary>
    /// 图像缩放（双线性插值），保持8位灰度或24位彩色格式
    /// </summary>
    public static class PictureProcessArithm
    {
        /// <summary>
        /// 最后一次失败的原因
        /// </summary>
        public static string LastError { get; private set; } = "";

        /// <summary>
        /// 按水平、垂直比例缩放，失败返回null
        /// </summary>
        public static unsafe Bitmap scale(Bitmap source, float scaleW, float scaleH)
        {
            if (source == null)
            {
                LastError = "图像为空";
                return null;
            }
            int bpp;
            switch (source.PixelFormat)
            {
                case PixelFormat.Format8bppIndexed:
                    bpp = 1;
                    break;
                case PixelFormat.Format24bppRgb:
                    bpp = 3;
                    break;
                default:
                    LastError = "只支持8位和24位图像:" + source.PixelFormat;
                    return null;
            }
            // Output sizes are rounded; a factor so small that a side rounds to 0, or a negative
            // one, fails.
            var width = (int)Math.Round(source.Width * scaleW);
            var height = (int)Math.Round(source.Height * scaleH);
            if (width <= 0 || height <= 0)
            {
                LastError = $"缩放比例无效:{scaleW},{scaleH}";
                return null;
            }

            var result = new Bitmap(width, height, source.PixelFormat);
            if (bpp == 1)
                ImageUtility.SetGray8Palette(result);
            var srcData = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly, source.PixelFormat);
            var destData = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, result.PixelFormat);
            try
            {
                var src = (byte*)srcData.Scan0;
                var ratioX = (double)source.Width / width;
                var ratioY = (double)source.Height / height;
                for (int y = 0; y < height; y++)
                {
                    // 像素中心对齐
                    var sy = Math.Min(Math.Max((y + 0.5) * ratioY - 0.5, 0), source.Height - 1);
                    var y0 = (int)sy;
                    // At the last row y1 is clamped to y0, and fy is 0 there, so the edge row is
                    // used alone.
                    var y1 = Math.Min(y0 + 1, source.Height - 1);
                    var fy = sy - y0;
                    var d = (byte*)destData.Scan0 + y * destData.Stride;
                    for (int x = 0; x < width; x++)
                    {
                        // Positions are clamped, so edges repeat; doubling a 4-pixel row gives
                        // ratio 0.5, output x=0 maps to −0.25 clamped to 0, and x=3 maps to 1.25,
                        // blending source 1 and 2 by 0.75 and 0.25.
                        var sx = Math.Min(Math.Max((x + 0.5) * ratioX - 0.5, 0), source.Width - 1);
                        var x0 = (int)sx;
                        var x1 = Math.Min(x0 + 1, source.Width - 1);
                        var fx = sx - x0;
                        for (int c = 0; c < bpp; c++)
                        {
                            // Bytes are addressed from Scan0 with the source stride, so row
                            // padding is skipped; channel c of pixel x sits at x*bpp+c.
                            var p00 = src[y0 * srcData.Stride + x0 * bpp + c];
                            var p01 = src[y0 * srcData.Stride + x1 * bpp + c];
                            var p10 = src[y1 * srcData.Stride + x0 * bpp + c];
                            var p11 = src[y1 * srcData.Stride + x1 * bpp + c];
                            var top = p00 + (p01 - p00) * fx;
                            var bottom = p10 + (p11 - p10) * fx;
                            // Blends horizontally on both rows, then vertically, and rounds; the
                            // value stays between the four inputs, so it fits a byte.
                            d[x * bpp + c] = (byte)Math.Round(top + (bottom - top) * fy);
                        }
                    }
                }
            }
            finally
            {
                source.UnlockBits(srcData);
                result.UnlockBits(destData);
            }
            return result;
        }
    }
}
