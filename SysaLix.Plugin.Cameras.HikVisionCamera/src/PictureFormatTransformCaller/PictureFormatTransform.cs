/*
 * Converts raw camera frames between pixel layouts, mostly in place or between caller-supplied
 * buffers reached by pointer: flipping a bitmap, widening 10- or 12-bit samples, swapping red and
 * blue, demosaicing 8-bit Bayer data to gray or BGR, and unpacking YUV422. Both Bayer paths share
 * Demosaic, which reads each pixel's colour from the Cells pattern picked by the BayerType value,
 * so enum order and Cells order must match. Callers supply sizes and strides that must fit the
 * buffers.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace PictureFormatTransformCaller
{
    /// <summary>
    /// 相机帧的像素格式转换：翻转、10/12位转16位、RB交换、Bayer转灰度/24位彩色、YUV422转DIB。
    /// 24位输出为 BGR，行宽按4字节对齐。
    /// </summary>
    public class PictureFormatTransform
    {
        public static PictureFormatTransform Instance { get; } = new PictureFormatTransform();

        /// <summary>
        /// 2x2 Bayer 单元的颜色排列，按行读。
        /// </summary>
        public enum BayerType
        {
            BAYER_GRBG,
            BAYER_RGGB,
            BAYER_GBRG,
            BAYER_BGGR,
        }

        public enum YUV422_Type
        {
            YUV422_UYVY,
            YUV422_YUYV,
        }

        protected PictureFormatTransform()
        {
        }

        /// <summary>
        /// 水平和/或垂直翻转图像（原位）。
        /// </summary>
        public unsafe void FlipBmp(ref Bitmap bmp, bool flipH, bool flipV)
        {
            int bytesPerPixel = Image.GetPixelFormatSize(bmp.PixelFormat) / 8;
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, bmp.PixelFormat);
            try
            {
                int width = bmp.Width, height = bmp.Height;
                var line = new byte[width * bytesPerPixel];
                var other = new byte[line.Length];
                // With vertical flip only the top half is walked, each row swapping with its
                // mirror row; for an odd height the middle row meets itself, and bottom != top
                // makes it written once.
                for (int y = 0; y < (flipV ? (height + 1) / 2 : height); y++)
                {
                    IntPtr top = data.Scan0 + y * data.Stride;
                    IntPtr bottom = data.Scan0 + (flipV ? height - 1 - y : y) * data.Stride;
                    System.Runtime.InteropServices.Marshal.Copy(top, line, 0, line.Length);
                    System.Runtime.InteropServices.Marshal.Copy(bottom, other, 0, other.Length);
                    // Both rows are mirrored before the swap, so horizontal flipping alone, where
                    // top and bottom are the same row, mirrors each row in place.
                    if (flipH)
                    {
                        Mirror(line, width, bytesPerPixel);
                        Mirror(other, width, bytesPerPixel);
                    }
                    System.Runtime.InteropServices.Marshal.Copy(other, 0, top, other.Length);
                    if (bottom != top)
                    {
                        System.Runtime.InteropServices.Marshal.Copy(line, 0, bottom, line.Length);
                    }
                }
            }
            finally
            {
                bmp.UnlockBits(data);
            }
        }

        private static void Mirror(byte[] line, int width, int bytesPerPixel)
        {
            // Swaps whole pixels byte by byte from both ends; an odd middle pixel stays put.
            for (int x = 0; x < width / 2; x++)
            {
                for (int b = 0; b < bytesPerPixel; b++)
                {
                    int left = x * bytesPerPixel + b, right = (width - 1 - x) * bytesPerPixel + b;
                    byte t = line[left];
                    line[left] = line[right];
                    line[right] = t;
                }
            }
        }

        /// <summary>
        /// 10位数据（每像素两字节）原位扩展到16位。
        /// </summary>
        public void Gray10_To_Gray16(IntPtr buf, int stride, int width, int height)
        {
            Widen(buf, stride, width, height, 10);
        }

        /// <summary>
        /// 12位数据（每像素两字节）原位扩展到16位。
        /// </summary>
        public void Gray12_To_Gray16(IntPtr buf, int stride, int width, int height)
        {
            Widen(buf, stride, width, height, 12);
        }

        private static unsafe void Widen(IntPtr buf, int stride, int width, int height, int bits)
        {
            // Masks to the low bits, then shifts them to the top; a 10-bit 0x3FF becomes 0xFFC0.
            int mask = (1 << bits) - 1;
            for (int y = 0; y < height; y++)
            {
                ushort* p = (ushort*)(buf + y * stride);
                for (int x = 0; x < width; x++)
                {
                    p[x] = (ushort)((p[x] & mask) << (16 - bits));
                }
            }
        }

        /// <summary>
        /// 24位图像（行宽4字节对齐）原位交换R和B。
        /// </summary>
        public unsafe void Exg_RB(IntPtr buf, int width, int height)
        {
            // Rows use the same 4-byte-aligned 24-bit stride as YUV422Packed_To_DIB output.
            int stride = DibStride(width);
            for (int y = 0; y < height; y++)
            {
                byte* p = (byte*)(buf + y * stride);
                for (int x = 0; x < width; x++, p += 3)
                {
                    byte t = p[0];
                    p[0] = p[2];
                    p[2] = t;
                }
            }
        }

        /// <summary>
        /// 8位 Bayer 转8位灰度：选取的通道相加（截到255），weightMean 为真时取其均值；未选通道时用全部三个。
        /// </summary>
        public unsafe void BayerToGrayExt(BayerType type, IntPtr src, int srcStride, IntPtr dst, int dstStride, int width, int height,
            bool useR, bool useG, bool useB, bool weightMean)
        {
            // With no channel chosen all three are used, so count is never 0 in the mean.
            bool[] use = useR || useG || useB ? new[] { useR, useG, useB } : new[] { true, true, true };
            int count = (use[0] ? 1 : 0) + (use[1] ? 1 : 0) + (use[2] ? 1 : 0);
            var rgb = new int[3];
            for (int y = 0; y < height; y++)
            {
                byte* d = (byte*)(dst + y * dstStride);
                for (int x = 0; x < width; x++)
                {
                    Demosaic(type, (byte*)src, srcStride, width, height, x, y, rgb);
                    int sum = 0;
                    for (int c = 0; c < 3; c++)
                    {
                        sum += use[c] ? rgb[c] : 0;
                    }
                    // With only R and G chosen and (200,100,50): sum 300, mean (300+1)/2 = 150,
                    // otherwise clipped to 255.
                    d[x] = (byte)(weightMean ? (sum + count / 2) / count : Math.Min(255, sum));
                }
            }
        }

        /// <summary>
        /// 8位 Bayer 转24位 BGR：各通道乘以增益和白平衡（白平衡按G归一），bottomUp 为真时按 DIB 自下而上存行。
        /// </summary>
        public unsafe void BayerToColor24(BayerType type, bool bottomUp, IntPtr src, int srcStride, IntPtr dst, int dstStride, int width, int height,
            float gainR, float gainG, float gainB, float wbR, float wbG, float wbB)
        {
            // Dividing by wbG makes green's factor just gainG; a non-positive wbG is replaced by
            // 1.
            float norm = wbG > 0 ? wbG : 1f;
            float[] k = { gainR * wbR / norm, gainG * wbG / norm, gainB * wbB / norm };
            var rgb = new int[3];
            for (int y = 0; y < height; y++)
            {
                // bottomUp fills destination rows from the last one upward, as bottom-up DIBs
                // store them.
                byte* d = (byte*)(dst + (bottomUp ? height - 1 - y : y) * dstStride);
                for (int x = 0; x < width; x++, d += 3)
                {
                    Demosaic(type, (byte*)src, srcStride, width, height, x, y, rgb);
                    for (int c = 0; c < 3; c++)
                    {
                        // Channel index 0..2 is R,G,B, written reversed so memory holds B,G,R.
                        d[2 - c] = Clip(rgb[c] * k[c]);
                    }
                }
            }
        }

        /// <summary>
        /// 双线性插值：像素自身的颜色取自身，其余颜色取3x3邻域内该颜色采样的均值。
        /// </summary>
        private static unsafe void Demosaic(BayerType type, byte* src, int stride, int width, int height, int x, int y, int[] rgb)
        {
            // Cells is indexed by the enum value, and Channel reads the 2x2 position from the
            // parity of x and y; RGGB at (1,0) is G.
            string cell = Cells[(int)type];
            int own = Channel(cell, x, y);
            var sums = stackalloc int[3];
            var counts = stackalloc int[3];
            // The window is clipped at borders, so corner pixels average fewer samples; a colour
            // with no sample in the window becomes 0.
            for (int j = Math.Max(0, y - 1); j <= Math.Min(height - 1, y + 1); j++)
            {
                for (int i = Math.Max(0, x - 1); i <= Math.Min(width - 1, x + 1); i++)
                {
                    int c = Channel(cell, i, j);
                    if (c != own)
                    {
                        sums[c] += src[j * stride + i];
                        counts[c]++;
                    }
                }
            }
            for (int c = 0; c < 3; c++)
            {
                // Averages round to nearest via counts/2; an interior R site in RGGB averages its
                // 4 edge neighbours for G and 4 diagonals for B.
                rgb[c] = c == own ? src[y * stride + x] : counts[c] == 0 ? 0 : (sums[c] + counts[c] / 2) / counts[c];
            }
        }

        private static readonly string[] Cells = { "GRBG", "RGGB", "GBRG", "BGGR" };

        private static int Channel(string cell, int x, int y) => "RGB".IndexOf(cell[(y & 1) * 2 + (x & 1)]);

        /// <summary>
        /// YUV422 打包数据（每两像素4字节）转24位 BGR（行宽4字节对齐）。
        /// </summary>
        public unsafe void YUV422Packed_To_DIB(YUV422_Type type, IntPtr src, IntPtr dst, int width, int height)
        {
            int stride = DibStride(width);
            // 每组4字节中 Y0、U、Y1、V 的位置
            int y0 = type == YUV422_Type.YUV422_YUYV ? 0 : 1, u = type == YUV422_Type.YUV422_YUYV ? 1 : 0;
            for (int y = 0; y < height; y++)
            {
                // Source rows are packed with no padding at 2 bytes per pixel, while the
                // destination uses the 4-byte-aligned 24-bit stride.
                byte* s = (byte*)(src + y * width * 2);
                byte* d = (byte*)(dst + y * stride);
                for (int x = 0; x < width; x++, d += 3)
                {
                    byte* pair = s + (x / 2) * 4;
                    // Each 4-byte group serves two pixels: even x takes the first Y, odd x the
                    // second, and both share U and V; for YUYV that means Y at 0 and 2, U at 1, V
                    // at 3.
                    float luma = pair[y0 + (x & 1) * 2];
                    float cb = pair[u] - 128f, cr = pair[u + 2] - 128f;
                    // Chroma is centred at 128, so neutral U and V leave all three channels equal
                    // to luma; Y 100 gives (100,100,100).
                    d[0] = Clip(luma + 1.772f * cb);
                    d[1] = Clip(luma - 0.344f * cb - 0.714f * cr);
                    d[2] = Clip(luma + 1.402f * cr);
                }
            }
        }

        /// <summary>
        /// Rounds width×3 up to a multiple of 4 by adding 3 and clearing the two low bits; width 5
        /// gives 15+3 = 18, then 16.
        /// </summary>
        private static int DibStride(int width) => (width * 3 + 3) >> 2 << 2;

        /// <summary>
        /// Rounds by adding 0.5 before truncating, then clamps to 0..255; 255.6 gives 255 and −3
        /// gives 0.
        /// </summary>
        private static byte Clip(float v) => (byte)Math.Max(0, Math.Min(255, (int)(v + 0.5f)));
    }
}
