/*
 * Evens out brightness across same-sized grayscale images that overlap once each is mapped through
 * its calibration string. adjustBrightness checks the inputs, locks every bitmap and runs two
 * phases, each with one thread per image, all sharing one BalanceInfo. In phase one, each thread
 * samples 16 border squares of a 5×5 grid in its own image and at the matching physical spots in
 * the other images. In phase two, each thread turns those samples into per-cell offsets and
 * applies them through the native library. Phase two starts only after every phase-one thread has
 * counted itself in Finished, and the bitmaps are unlocked only after phase two finishes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Runtime.InteropServices;


namespace StitchCaller
{
    /// <summary>
    /// Used through the shared Instance; when adjustBrightness returns false, LastError holds the
    /// reason.
    /// </summary>
    public class PreprocessForStitchPerfect
    {
        //グレーデータの輝度補正格子版
        [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
        protected static extern void correctBrightnessGrid16(
            IntPtr puchGray16, int nWidth, int nStride, int nHeight, int[] pnGridOffset, int nGridCol, int nGridRow);
        /// <summary>
        /// These 8-bit entry points mirror the 16-bit ones above; the private wrappers below pick
        /// one or the other by Bit16.
        /// </summary>
        [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
        protected static extern void correctBrightnessGrid(
            IntPtr puchGray, int nWidth, int nStride, int nHeight, int[] pnGridOffset, int nGridCol, int nGridRow);
        //ROI内部の平均輝度を計算
        [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
        protected static extern int getAverageBrightnessInROI16(IntPtr puchGray16, int nWidth, int nStride, int nHeight, int nROIX, int nROIY, int nROIWidth, int nROIHeight);
        [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
        protected static extern int getAverageBrightnessInROI(IntPtr puchGray16, int nWidth, int nStride, int nHeight, int nROIX, int nROIY, int nROIWidth, int nROIHeight);

        /// <summary>
        /// Created once when the type is initialised, so every caller shares the same locks and
        /// LastError.
        /// </summary>
        private static PreprocessForStitchPerfect s_This = new PreprocessForStitchPerfect();
        public static PreprocessForStitchPerfect Instance
        {
            get
            {
                return s_This;
            }
        }
        /// <summary>
        /// Only failure paths assign this, so after a successful call it still holds the previous
        /// message.
        /// </summary>
        public string LastError { get; set; } = "";
        /// <summary>
        /// Guards the Finished increments made by phase-one threads.
        /// </summary>
        private object m_LockForBalance = new object();
        /// <summary>
        /// Guards the Finished increments made by phase-two threads.
        /// </summary>
        private object m_LockForBalance1 = new object();
        /// <summary>
        /// Pairs a bitmap with the calibration string that StitchArithm uses to convert between its
        /// pixels and physical coordinates.
        /// </summary>
        public struct BitmapInfo
        {
            public Bitmap Bmp;
            public string Calibration;
        }
        public bool adjustBrightness(BitmapInfo[] Bmps)
        {
            // An empty array is rejected before any bitmap is locked.
            if (Bmps.Length == 0)
            {
                LastError = "Bitmap is not exist";
                return false;
            }
            // Only 8-bit indexed and 16-bit grayscale bitmaps are accepted, matching the two
            // native entry-point families.
            for (int i = 0; i < Bmps.Length; i++)
            {
                if (Bmps[i].Bmp.PixelFormat != PixelFormat.Format8bppIndexed &&
                    Bmps[i].Bmp.PixelFormat != PixelFormat.Format16bppGrayScale)
                {
                    LastError = "Bitmap must be 8bit or 16bit";
                    return false;
                }
            }
            // Each image is compared with image 0, so later code can take size and format from
            // image 0 alone.
            for (int i = 1; i < Bmps.Length; i++)
            {
                if (Bmps[i].Bmp.Width != Bmps[0].Bmp.Width || Bmps[i].Bmp.Height != Bmps[0].Bmp.Height)
                {
                    LastError = "All bitmaps must be same size";
                    return false;
                }
                if (Bmps[i].Bmp.PixelFormat != Bmps[0].Bmp.PixelFormat)
                {
                    LastError = "All bitmaps must be same pixelformat";
                    return false;
                }
            }

            // The locks stay held until phase two ends, because both phases pass Scan0 and Stride
            // from these BitmapData to native code.
            BitmapData[] bmpDatas = new BitmapData[Bmps.Length];
            string[] Calibrations = new string[Bmps.Length];
            for (int i = 0; i < Bmps.Length; i++)
            {
                bmpDatas[i] = Bmps[i].Bmp.LockBits(new Rectangle(0, 0, Bmps[i].Bmp.Width, Bmps[i].Bmp.Height),
                    ImageLockMode.ReadWrite, Bmps[i].Bmp.PixelFormat);
                Calibrations[i] = Bmps[i].Calibration;
            }
            BalanceInfo BI = new BalanceInfo();
            BI.PicWidth = Bmps[0].Bmp.Width;
            BI.PicHeight = Bmps[0].Bmp.Height;
            BI.BmpDatas = bmpDatas;
            BI.Calibration = Calibrations;
            // Image 0 is enough here because every format has already been checked to be equal.
            BI.Bit16 = Bmps[0].Bmp.PixelFormat == PixelFormat.Format16bppGrayScale;
            // Each thread writes only the slot at its own ID, so no two threads fill the same
            // BorderInfo.
            BI.BIs = new BorderInfo[Bmps.Length];
            //枠線位置で各画像の平均輝度と、その位置での補正後の推定輝度を計算
            Thread[] th = new Thread[Bmps.Length];
            // In phase one, threads read pixels from every image but write only their own
            // BorderInfo.
            for (int i = 0; i < Bmps.Length; i++)
            {
                BalanceParam bp;
                bp.BI = BI;
                bp.ID = i;
                th[i] = new Thread(threadFuncForBalance);
                th[i].Start(bp);
            }
            // Polls every 50 ms until every thread has incremented Finished.
            while (BI.Finished < Bmps.Length)
                Thread.Sleep(50);

            // The counter is reset only after all phase-one threads have counted, so phase two
            // counts from zero.
            BI.Finished = 0;
            //計算結果を使い、画像を輝度補正
            for (int i = 0; i < Bmps.Length; i++)
            {
                BalanceParam bp;
                bp.BI = BI;
                bp.ID = i;
                // Phase two rewrites pixels, so it must wait for phase one; otherwise another
                // thread could sample an image that is already corrected.
                th[i] = new Thread(threadFuncForBalance1);
                th[i].Start(bp);
            }
            while (BI.Finished < Bmps.Length)
                Thread.Sleep(50);
            //画像のロック解除
            for(int i=0;i< Bmps.Length; i++)
                Bmps[i].Bmp.UnlockBits(bmpDatas[i]);

            return true;
        }

        /// <summary>
        /// For image ID, sets each grid cell's offset to the mean of its own and the other images'
        /// samples minus its own sample, then applies the offsets.
        /// </summary>
        private void threadFuncForBalance1(object Params)
        {
            BalanceParam bp = (BalanceParam)Params;
            int d = bp.ID;
            // The 25 offsets form a 5×5 grid in row-major order. Interior cells 6–8, 11–13 and
            // 16–18 are never sampled, so their count stays 0 and their offset stays 0.
            int[] offset = new int[25];
            for (int i = 0; i < offset.Length; i++)
            {
                offset[i] = 0;
                if (bp.BI.BIs[d].dst_brightness_num[i] > 0)
                {
                    // Example: own sample 100 and two other samples summing to 230 give
                    // (230+100)/3 = 110, so the offset is +10.
                    int target_b = (int)((bp.BI.BIs[d].dst_brightness_sum[i] + bp.BI.BIs[d].border_brightness[i])
                        / (bp.BI.BIs[d].dst_brightness_num[i] + 1));
                    offset[i] = target_b - (int)bp.BI.BIs[d].border_brightness[i];
                }
            }
            // Passes 5 columns and 5 rows to match the 25-element offset layout.
            correctBrightnessGrid(bp.BI.BmpDatas[d].Scan0, bp.BI.BmpDatas[d].Width, bp.BI.BmpDatas[d].Stride, bp.BI.BmpDatas[d].Height, offset, 5, 5, bp.BI.Bit16);
            lock (m_LockForBalance1)
                bp.BI.Finished++;
        }

        /// <summary>
        /// For image ID, fills border_brightness with 2R×2R square averages on the outer ring of a
        /// 5×5 grid, and the dst arrays with samples at the same physical points in the other
        /// images.
        /// </summary>
        void threadFuncForBalance(object Params)
        {
            BalanceParam bp = (BalanceParam)Params;
            int Radius = bp.BI.Radius;
            int nWidth = bp.BI.PicWidth;
            int nHeight = bp.BI.PicHeight;
            // Spreads five square origins evenly across the width. Example: width 1000 and Radius
            // 20 give stepX 240, so x = 0, 240, 480, 720 and 960, and the last square ends at
            // 1000.
            float stepX = (nWidth - Radius * 2) / 4f;
            float stepY = (nHeight - Radius * 2) / 4f;
            int j;
            float sum;
            int num;

            int d = bp.ID;
            bp.BI.BIs[d].border_brightness = new float[25];
            bp.BI.BIs[d].dst_brightness_sum = new float[25];
            bp.BI.BIs[d].dst_brightness_num = new int[25];
            for (int i = 0; i < 25; i++)
            {
                bp.BI.BIs[d].border_brightness[i] = 0;
                bp.BI.BIs[d].dst_brightness_sum[i] = 0;
                bp.BI.BIs[d].dst_brightness_num[i] = 0;
            }
            // pos walks the 25 cells row-major: 0–4 for the top row, then a left and a right cell
            // for each middle row, then 20–24 for the bottom row.
            int pos = 0;
            for (int c = 0; c < 5; c++)//upper x5
            {
                Rectangle ROI = new Rectangle((int)(stepX * c), 0, Radius * 2, Radius * 2);
                getAverageBrightnessInROI(bp.BI.BmpDatas[d].Scan0, bp.BI.BmpDatas[d].Width, bp.BI.BmpDatas[d].Stride, bp.BI.BmpDatas[d].Height, ROI, out j, bp.BI.Bit16);
                int campos = pos++;
                bp.BI.BIs[d].border_brightness[campos] = j;

                getDstBrightness(d, ROI.X + Radius, ROI.Y + Radius, bp.BI.BmpDatas, bp.BI.Calibration, Radius, out sum, out num, bp.BI.Bit16);
                bp.BI.BIs[d].dst_brightness_sum[campos] = sum;
                bp.BI.BIs[d].dst_brightness_num[campos] = num;
            }
            for (int r = 1; r <= 3; r++)
            {
                Rectangle ROI = new Rectangle(0, (int)(stepY * r), Radius * 2, Radius * 2);
                getAverageBrightnessInROI(bp.BI.BmpDatas[d].Scan0, bp.BI.BmpDatas[d].Width, bp.BI.BmpDatas[d].Stride, bp.BI.BmpDatas[d].Height, ROI, out j, bp.BI.Bit16);
                int campos = pos++;
                bp.BI.BIs[d].border_brightness[campos] = j;

                getDstBrightness(d, ROI.X + Radius, ROI.Y + Radius, bp.BI.BmpDatas, bp.BI.Calibration, Radius, out sum, out num, bp.BI.Bit16);
                bp.BI.BIs[d].dst_brightness_sum[campos] = sum;
                bp.BI.BIs[d].dst_brightness_num[campos] = num;

                // Skips the three interior cells of the row, so the right cell lands at index 9,
                // 14 or 19.
                pos += 3;
                // The right column starts at width−2R−1, so the square ends one pixel before the
                // right edge.
                ROI = new Rectangle(nWidth - Radius * 2 - 1, (int)(stepY * r), Radius * 2, Radius * 2);
                getAverageBrightnessInROI(bp.BI.BmpDatas[d].Scan0, bp.BI.BmpDatas[d].Width, bp.BI.BmpDatas[d].Stride, bp.BI.BmpDatas[d].Height, ROI, out j, bp.BI.Bit16);
                campos = pos++;
                bp.BI.BIs[d].border_brightness[campos] = j;

                getDstBrightness(d, ROI.X + Radius, ROI.Y + Radius, bp.BI.BmpDatas, bp.BI.Calibration, Radius, out sum, out num, bp.BI.Bit16);
                bp.BI.BIs[d].dst_brightness_sum[campos] = sum;
                bp.BI.BIs[d].dst_brightness_num[campos] = num;
            }
            for (int c = 0; c < 5; c++)//lower x5
            {
                // The bottom row starts at height−2R−1, for the same reason as the right column.
                Rectangle ROI = new Rectangle((int)(stepX * c), bp.BI.BmpDatas[d].Height - Radius * 2 - 1, Radius * 2, Radius * 2);
                getAverageBrightnessInROI(bp.BI.BmpDatas[d].Scan0, bp.BI.BmpDatas[d].Width, bp.BI.BmpDatas[d].Stride, bp.BI.BmpDatas[d].Height, ROI, out j, bp.BI.Bit16);
                int campos = pos++;
                bp.BI.BIs[d].border_brightness[campos] = j;

                getDstBrightness(d, ROI.X + Radius, ROI.Y + Radius, bp.BI.BmpDatas, bp.BI.Calibration, Radius, out sum, out num, bp.BI.Bit16);
                bp.BI.BIs[d].dst_brightness_sum[campos] = sum;
                bp.BI.BIs[d].dst_brightness_num[campos] = num;
            }
            lock (m_LockForBalance)
                bp.BI.Finished++;
        }

        /// <summary>
        /// Converts pixel (X,Y) of image BamPos to physical coordinates, then to pixels in every
        /// other image. Num counts the images where the point lands far enough inside, and Sum adds
        /// their square averages.
        /// </summary>
        private void getDstBrightness(int BamPos, int X, int Y, BitmapData[] BmpDatas, string[] Calibrations, int Radius, out float Sum, out int Num, bool Bit16)
        {
            int PicWidth = BmpDatas[0].Width;
            int PicHeight = BmpDatas[0].Height;
            Sum = 0;
            Num = 0;
            double px = X;
            double py = Y;
            StitchArithm.Instance.Pix2Physical(Calibrations[BamPos], ref px, ref py);
            for (int c = 0; c < BmpDatas.Length; c++)
            {
                if (c == BamPos)
                    continue;
                double dx = px;
                double dy = py;
                StitchArithm.Instance.Physical2Pix(Calibrations[c], ref dx, ref dy);
                // Keeps the point at least Radius from every edge so the 2R×2R square around it
                // stays mostly inside the image; points outside add nothing.
                if (dx < Radius || dx > PicWidth - Radius - 1 || dy < Radius || dy > PicHeight - Radius - 1)
                    continue;

                // The cast truncates toward zero, so a point at 35.9 centres its square on column
                // 35.
                int DstX = (int)(dx);
                int DstY = (int)(dy);
                int b;
                Rectangle ROI = new Rectangle(DstX - Radius, DstY - Radius, Radius * 2, Radius * 2);
                this.getAverageBrightnessInROI(BmpDatas[c].Scan0, BmpDatas[c].Width, BmpDatas[c].Stride, BmpDatas[c].Height, ROI, out b, Bit16);
                Num++;
                Sum += b;
            }
        }
        /// <summary>
        /// Chooses the 16-bit or 8-bit native correction by Bit16; all other arguments pass through
        /// unchanged.
        /// </summary>
        void correctBrightnessGrid(IntPtr GrayData, int Width, int Stride, int Height, int[] BrightnessGrid, int GridCol, int GridRow, bool Bit16)
        {
            if (Bit16)
                correctBrightnessGrid16(GrayData, Width, Stride, Height, BrightnessGrid, GridCol, GridRow);
            else
                correctBrightnessGrid(GrayData, Width, Stride, Height, BrightnessGrid, GridCol, GridRow);
        }
        /// <summary>
        /// Chooses the 16-bit or 8-bit native average by Bit16 and returns the result through
        /// Brightness.
        /// </summary>
        void getAverageBrightnessInROI(IntPtr GrayData, int Width, int Stride, int Height, Rectangle ROI, out int Brightness, bool Bit16)
        {
            if (Bit16)
                Brightness = getAverageBrightnessInROI16(GrayData, Width, Stride, Height, ROI.X, ROI.Y, ROI.Width, ROI.Height);
            else
                Brightness = getAverageBrightnessInROI(GrayData, Width, Stride, Height, ROI.X, ROI.Y, ROI.Width, ROI.Height);
        }
        /// <summary>
        /// Holds one image's 25 per-cell samples; an unsampled cell keeps 0 in all three arrays.
        /// </summary>
        struct BorderInfo
        {
            public int campos;
            public float[] border_brightness;//枠線位置の実測輝度
            public float[] dst_brightness_sum;//枠線位置の推定輝度（複数の推定値の合）
            public int[] dst_brightness_num;//枠線位置の推定輝度（複数の推定値の個数）
        }
        /// <summary>
        /// Copied into each thread as its start argument; ID selects the image, and BI is the one
        /// shared BalanceInfo.
        /// </summary>
        struct BalanceParam
        {
            public BalanceInfo BI;
            public int ID;
        }
        /// <summary>
        /// A class, so every thread's BalanceParam refers to the same instance and sees the same
        /// Finished counter and BIs array.
        /// </summary>
        class BalanceInfo
        {
            public bool Bit16;
            public int PicWidth;
            public int PicHeight;
            public int Finished;
            public BitmapData[] BmpDatas = new BitmapData[0] { };
            public string[] Calibration = new string[0] { };
            public BorderInfo[] BIs = new BorderInfo[0] { };
            /// <summary>
            /// With Radius 20, each sample is the average of a 40×40 square.
            /// </summary>
            public int Radius = 20;
        }


    }
}
