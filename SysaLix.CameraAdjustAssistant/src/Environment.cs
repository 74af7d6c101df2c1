/*
 * Turns 8-bit indexed, 24-bit and 32-bit bitmaps into 256-bin grey-level histograms and scores how
 * far apart two histograms are. Callers reach it through the single Instance. countHisttogram
 * reports failure only by an empty array plus the static LastError, so callers must check the
 * length. compareHistogram expects two histograms where the second is at least as long as the
 * first. Colours are reduced to grey by toGray's integer luma weights.
 */
namespace SysaLix.CameraAdjustAssistant
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Grey-level histograms of images and their difference, for the exposure assistant.
    /// </summary>
    public class Environment
    {
        /// <summary>
        /// The reason of the last failure; a call that succeeds does not clear it.
        /// </summary>
        public static string LastError { get; set; }

        /// <summary>
        /// 统计灰度直方图：256个灰度级，最高的一级为1。失败时返回空数组，可用LastError查看出错原因
        /// </summary>
        public float[] countHisttogram(Bitmap bmp)
        {
            int nBytesPerPixel;
            switch (bmp.PixelFormat)
            {
                case PixelFormat.Format8bppIndexed: nBytesPerPixel = 1; break;
                case PixelFormat.Format24bppRgb: nBytesPerPixel = 3; break;
                case PixelFormat.Format32bppRgb:
                case PixelFormat.Format32bppArgb: nBytesPerPixel = 4; break;
                // Any other format, such as 16-bit or 1-bit, is rejected before the bitmap is
                // locked.
                default:
                    LastError = "图片不是8位灰度、24位或32位彩色图片";
                    return new float[0];
            }
            // 8-bit pixels are palette indexes: each counts as the grey level of its palette colour.
            byte[] auchLut = new byte[256];
            if (nBytesPerPixel == 1)
            {
                Color[] acEntries = bmp.Palette.Entries;
                // A palette shorter than 256 leaves the rest of the table at 0, so pixel indexes
                // past the palette count as black.
                for (int i = 0; i < acEntries.Length && i < 256; i++)
                {
                    auchLut[i] = toGray(acEntries[i].R, acEntries[i].G, acEntries[i].B);
                }
            }
            BitmapData dat = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, bmp.PixelFormat);
            // The buffer holds only the pixel bytes of one row. Each row is read from Scan0 plus y
            // times Stride because Stride may include padding past those bytes.
            byte[] auchRow = new byte[bmp.Width * nBytesPerPixel];
            long[] anCount = new long[256];
            for (int y = 0; y < dat.Height; y++)
            {
                Marshal.Copy(dat.Scan0 + y * dat.Stride, auchRow, 0, auchRow.Length);
                for (int x = 0; x < auchRow.Length; x += nBytesPerPixel)
                {
                    // Colour pixels are stored B, G, R.
                    anCount[nBytesPerPixel == 1 ? auchLut[auchRow[x]] : toGray(auchRow[x + 2], auchRow[x + 1], auchRow[x])]++;
                }
            }
            bmp.UnlockBits(dat);
            // Starting at 1 keeps an image with no counted pixels from dividing by zero: every bin
            // is then 0. Otherwise the fullest bin becomes 1, e.g. counts 400 and 100 give 1 and
            // 0.25.
            long nMax = 1;
            foreach (long n in anCount)
            {
                nMax = Math.Max(nMax, n);
            }
            float[] afHistogram = new float[256];
            for (int i = 0; i < 256; i++)
            {
                afHistogram[i] = (float)anCount[i] / nMax;
            }
            return afHistogram;
        }

        /// <summary>
        /// 比较两个直方图的差异度：各自按总和归一后不重叠部分的百分比，0为相同，100为完全不同
        /// </summary>
        public float compareHistogram(float[] afSrc, float[] afDst)
        {
            // Each histogram is scaled to sum 1, so the summed absolute difference runs from 0 to
            // 2 and times 50 gives 0 to 100. Example: all weight in bin 0 against all in bin 255
            // gives 1 + 1 = 2, score 100. A histogram summing to 0 makes the division yield NaN.
            double dSumSrc = 0, dSumDst = 0, dDiff = 0;
            for (int i = 0; i < afSrc.Length; i++)
            {
                dSumSrc += afSrc[i];
                dSumDst += afDst[i];
            }
            for (int i = 0; i < afSrc.Length; i++)
            {
                dDiff += Math.Abs(afSrc[i] / dSumSrc - afDst[i] / dSumDst);
            }
            return (float)(dDiff * 50);
        }

        static byte toGray(byte r, byte g, byte b)
        {
            // The weights sum to 1000 and the added 500 rounds to nearest, so the maximum is
            // (255000 + 500) / 1000 = 255 and it fits a byte. Example: pure red 255 gives (76245 +
            // 500) / 1000 = 76.
            return (byte)((r * 299 + g * 587 + b * 114 + 500) / 1000);
        }

        #region 构造函数及单件实例访问
        /// <summary>
        /// Built at type initialization. The protected constructor steers other code to Instance
        /// and resets the static LastError.
        /// </summary>
        private static Environment s_This = new Environment();
        protected Environment()
        {
            LastError = "";
        }
        /// <summary>
        /// 获取Environment类唯一的实例
        /// </summary>
        public static Environment Instance
        {
            get
            {
                return s_This;
            }
        }
        #endregion
    }
}
