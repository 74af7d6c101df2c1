/*
 * Wraps a native stitching library for gray images: calibration-string generation, pixel/physical
 * coordinate conversion, in-place edits (reset, flip, rotate, move), sub-image extraction with
 * optional downscaling, and pasting tiles into a larger global canvas. Each Bitmap wrapper checks
 * the pixel format, locks the bitmap, passes Scan0, width, stride and height to the matching
 * DLLInterface import, then unlocks. IntPtr overloads hand a caller-owned buffer straight to the
 * library without any format check. Failures are reported by returning false and storing a message
 * in LastError, taken from the native getLastError when the native call failed. The calibration
 * string made by getCalibrationString is the input to the conversion, range, rectify, map and
 * stitch calls.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace StitchCaller
{
    /// <summary>
    /// Callers are expected to go through Instance. LastError lives on that instance, so every
    /// caller shares it.
    /// </summary>
    public class StitchArithm
    {
        /// <summary>
        /// Created eagerly when the class is first used; RectifyGray also calls back into it.
        /// </summary>
        private static StitchArithm s_pcThis = new StitchArithm();
        public static StitchArithm Instance { get { return s_pcThis; } }
        /// <summary>
        /// Set only on failure and never cleared by a successful call, so it can still hold an old
        /// message after later calls succeed.
        /// </summary>
        public string LastError { set; get; } = "";
        /// <summary>
        /// Filled by getPhysicalRangeOfView in physical units, with Angle in degrees and the center
        /// taken as the midpoint of the image diagonal.
        /// </summary>
        public struct ROI
        {
            public float Width;
            public float Height;
            public float CenterX;
            public float CenterY;
            public float Angle;
        }
        /// <summary>
        /// Raw P/Invoke bindings, all cdecl. Bool results are marshaled as one byte, and string
        /// arguments use the default ANSI marshaling.
        /// </summary>
        public class DLLInterface
        {
            /// <summary>
            /// Returns a pointer to a native string; the public getLastError below copies it into a
            /// managed string.
            /// </summary>
            [DllImport("StitchArithm.dll", EntryPoint = "getLastError", CallingConvention = CallingConvention.Cdecl)]
            private static extern IntPtr getLastErrorDll();
            /// <summary>
            /// szBuff is filled by the native side; nBuffLen tells it how many bytes it may write.
            /// </summary>
            [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern bool getCalibrationString(IntPtr puchGray8, int nWidth, int nStride, int nHeight, byte[] szBuff, int nBuffLen, int nIntevalMM);
            [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern bool Pix2Physical(string szCalibrationString, ref double pdX, ref double pdY);
            [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern bool Physical2Pix(string szCalibrationString, ref double pdX, ref double pdY);
            [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern bool Pix2GlobalPixSpace(string szCalibrationString, double fGlobalPhyPerPix, ref double pdX, ref double pdY);
            /// <summary>
            /// A negative result is treated as failure by getResolution and RectifyGray.
            /// </summary>
            [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
            public static extern double getResolution(string szCalibrationString);
            [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern bool getPhysicalViewRange(string szCalibrationString, ref double pdTop, ref double pdBtm, ref double pdLeft, ref double pdRight);
            [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
            public static extern void clearStitchBuffer();
            [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
            public static extern void resetGray8(IntPtr puchGray8, int nWidth, int nStride, int nHeight);
            [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern bool stitchGray2GlobalGray(IntPtr puchGlobalGray8, int nWidthGlobal, int nStrideGlobal, int nHeightGlobal, double fStartPosX, double fStartPosY, double fPhyPerPix, [MarshalAs(UnmanagedType.I1)] bool bLeftTopBase, IntPtr puchGray8, int nWidth, int nStride, int nHeight, string szCalibrationString, int nFadeWidth);
            [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern bool stitchGray2GlobalGray16(IntPtr puchGlobalGray16, int nWidthGlobal, int nStrideGlobal, int nHeightGlobal, double fStartPosX, double fStartPosY, double fPhyPerPix, [MarshalAs(UnmanagedType.I1)] bool bLeftTopBase, IntPtr puchGray16, int nWidth, int nStride, int nHeight, string szCalibrationString, int nFadeWidth);
            [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
            public static extern void flipGray8(IntPtr puchGray8, int nWidth, int nStride, int nHeight, [MarshalAs(UnmanagedType.I1)] bool bFlipHer);
            [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
            public static extern void rotGray8(IntPtr puchGraySrc, int nWidthSrc, int nStrideSrc, int nHeightSrc,
                                                  IntPtr puchGrayDst, int nWidthDst, int nStrideDst, int nHeightDst, [MarshalAs(UnmanagedType.I1)] bool bRotPositive);
            [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
            public static extern void getSubGray(IntPtr puchGray8, int nWidth, int nStride, int nHeight,
                                                  IntPtr puchSubGray8, int nSubWidth, int nSubStride, int nSubHeight, int nStartX, int nStartY);
            [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
            public static extern void getSubGrayExt(IntPtr puchGray8, int nWidth, int nStride, int nHeight,
                                  IntPtr puchSubGray8, int nSubWidth, int nSubStride, int nSubHeight, int nStartX, int nStartY, int nScaleDeg, [MarshalAs(UnmanagedType.I1)] bool bAvg);
            [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern bool mapPicture2Base(string szCalibrationStringBase, string szCalibrationString, IntPtr puchGray,
                                                      int nWidth, int nStride, int nHeight);
            /// <summary>
            /// Bound to the native export named clearGray, not to an export named
            /// preprocessForStitch.
            /// </summary>
            [DllImport("StitchArithm.dll", EntryPoint = "clearGray", CallingConvention = CallingConvention.Cdecl)]
            public static extern void preprocessForStitch(IntPtr puchGray8, int nWidth, int nStride, int nHeight);
            [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
            public static extern void rotateAndMove(IntPtr puchGray, int nWidth, int nStride, int nHeight, float fRotCenX, float fRotCenY, float fAngle, float fMoveX, float fMoveY);
            [DllImport("StitchArithm.dll", CallingConvention = CallingConvention.Cdecl)]
            public static extern void move(IntPtr puchGray, int nWidth, int nStride, int nHeight, float fMoveX, float fMoveY);
            /// <summary>
            /// Copies the native error text with ANSI decoding.
            /// </summary>
            public static string getLastError()
            {
                return Marshal.PtrToStringAnsi(getLastErrorDll());
            }
        }
        private string getLastError()
        {
            return DLLInterface.getLastError();
        }
        public void clearStitchBuffer()
        {
            DLLInterface.clearStitchBuffer();
        }
        /// <summary>
        /// Resets the pixels of an 8-bit indexed bitmap in place. Other pixel formats are rejected
        /// and set LastError.
        /// </summary>
        public bool resetGray8(Bitmap Gray8)
        {
            if (Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "输入图片必须为8位灰度";
                return false;
            }
            // LockBits pins the pixel buffer. Scan0 is valid only until UnlockBits. Rows are
            // padded to a multiple of four bytes, so a width of 1001 gives a stride of 1004, which
            // is why Stride is passed separately from Width.
            BitmapData bmpData = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
            DLLInterface.resetGray8(bmpData.Scan0, bmpData.Width, bmpData.Stride, bmpData.Height);
            Gray8.UnlockBits(bmpData);
            return true;
        }
        /// <summary>
        /// Works directly on a caller-owned buffer, with no format check and no result.
        /// </summary>
        public void resetGray8(IntPtr Gray8,int Width,int Stride,int Height)
        {
            DLLInterface.resetGray8(Gray8, Width, Stride, Height);
        }
        /// <summary>
        /// Flips the bitmap in place; bFlipHer is passed through unchanged.
        /// </summary>
        public bool flipGray8(Bitmap Gray8, bool bFlipHer)
        {
            if (Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "输入图片必须为8位灰度";
                return false;
            }
            BitmapData bmpData = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
            DLLInterface.flipGray8(bmpData.Scan0, bmpData.Width, bmpData.Stride, bmpData.Height, bFlipHer);
            Gray8.UnlockBits(bmpData);
            return true;
        }
        /// <summary>
        /// 将图片进行旋转平移操作
        /// </summary>
        /// <param name="Gray8"></param>
        /// <param name="RotateCenter"></param>
        /// <param name="Angle"></param>
        /// <param name="MoveX"></param>
        /// <param name="MoveY"></param>
        /// <returns></returns>
        public bool rotateAndMove(Bitmap Gray8, PointF RotateCenter, float Angle, float MoveX, float MoveY)
        {
            if (Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "输入图片必须为8位灰度";
                return false;
            }
            // Rotation and translation are done in place by the native call; the angle and offsets
            // are passed through without conversion.
            BitmapData bmpData = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
            DLLInterface.rotateAndMove(bmpData.Scan0, bmpData.Width, bmpData.Stride, bmpData.Height, RotateCenter.X, RotateCenter.Y, Angle, MoveX, MoveY);
            Gray8.UnlockBits(bmpData);
            return true;
        }
        /// <summary>
        /// Translates the image in place; rejects anything other than 8-bit indexed.
        /// </summary>
        public bool move(Bitmap Gray8, float MoveX, float MoveY)
        {
            if (Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "输入图片必须为8位灰度";
                return false;
            }
            BitmapData bmpData = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
            DLLInterface.move(bmpData.Scan0, bmpData.Width, bmpData.Stride, bmpData.Height, MoveX, MoveY);
            Gray8.UnlockBits(bmpData);
            return true;
        }
        /// <summary>
        /// Writes a rotated copy of GraySrc into GrayDst. GrayDst is passed by ref so that it can
        /// be replaced. Width and height swap, so a 640x480 source needs a 480x640 target.
        /// </summary>
        public bool rotGray8(Bitmap GraySrc, ref Bitmap GrayDst, bool bRotPositive)
        {
            if (GraySrc.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "输入图片必须为8位灰度";
                return false;
            }
            // An existing target is reused only if it is 8-bit indexed with swapped dimensions.
            // Otherwise it is disposed here, and the caller's reference is replaced.
            if (GrayDst != null)//当目标图象尺寸（反了）不一样时重新分配
            {
                if (GrayDst.PixelFormat != PixelFormat.Format8bppIndexed ||
                    GrayDst.Width != GraySrc.Height || GrayDst.Height != GraySrc.Width)
                {
                    GrayDst.Dispose();
                    GrayDst = null;
                }
            }
            if (GrayDst == null)
            {
                GrayDst = new Bitmap(GraySrc.Height,GraySrc.Width, PixelFormat.Format8bppIndexed);
                // Bitmap.Palette returns a copy, so the entries are edited and then assigned back.
                // Entry i becomes gray (i,i,i), so index values show as linear gray levels.
                ColorPalette palette = GrayDst.Palette;
                for (int i = 0; i < palette.Entries.Length; i++)
                {
                    palette.Entries[i] = Color.FromArgb(i, i, i);
                }
                GrayDst.Palette = palette;
            }
            // Both bitmaps stay locked during the native call, which reads the source and writes
            // the destination.
            BitmapData bmpDataSrc = GraySrc.LockBits(new Rectangle(0, 0, GraySrc.Width, GraySrc.Height), ImageLockMode.ReadWrite, GraySrc.PixelFormat);
            BitmapData bmpDataDst = GrayDst.LockBits(new Rectangle(0, 0, GrayDst.Width, GrayDst.Height), ImageLockMode.ReadWrite, GrayDst.PixelFormat);
            DLLInterface.rotGray8(bmpDataSrc.Scan0,
                bmpDataSrc.Width, bmpDataSrc.Stride, bmpDataSrc.Height,
                bmpDataDst.Scan0, bmpDataDst.Width, bmpDataDst.Stride, bmpDataDst.Height, bRotPositive);
            GraySrc.UnlockBits(bmpDataSrc);
            GrayDst.UnlockBits(bmpDataDst);
            return true;
        }
        /// <summary>
        /// 从大图中取出一个子图象，目的是为了生成包含标定字符的图象用于标定。
        /// </summary>
        /// <param name="Gray8"></param>
        /// <param name="Area"></param>
        /// <param name="SubGray8"></param>
        /// <returns></returns>
        public bool getSubGray(Bitmap Gray8, Rectangle Area, out Bitmap SubGray8)
        {
            // Assigned before validation so that the out parameter is null on the failure path.
            SubGray8 = null;
            if (Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "输入图片必须为8位灰度";
                return false;
            }
            // The new bitmap has the ROI size; Area.X and Area.Y give its top-left corner in the
            // source.
            SubGray8 = new Bitmap(Area.Width, Area.Height, PixelFormat.Format8bppIndexed);
            ColorPalette palette = SubGray8.Palette;
            for (int i = 0; i < palette.Entries.Length; i++)
            {
                palette.Entries[i] = Color.FromArgb(i, i, i);
            }
            SubGray8.Palette = palette;
            // Area is not clipped here; the source rectangle and offsets go to the native routine
            // as they are.
            BitmapData bmpData = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
            BitmapData bmpDataSub = SubGray8.LockBits(new Rectangle(0, 0, SubGray8.Width, SubGray8.Height), ImageLockMode.ReadWrite, SubGray8.PixelFormat);
            DLLInterface.getSubGray(bmpData.Scan0, bmpData.Width, bmpData.Stride, bmpData.Height,
                                    bmpDataSub.Scan0, bmpDataSub.Width, bmpDataSub.Stride, bmpDataSub.Height, Area.X, Area.Y);
            Gray8.UnlockBits(bmpData);
            SubGray8.UnlockBits(bmpDataSub);
            return true;
        }
        /// <summary>
        /// 从大图中取出一个子图象，目的是为了生成包含标定字符的图象用于标定。
        /// </summary>
        /// <param name="Gray8"></param>
        /// <param name="Area">ROI位置，注意是左顶点</param>
        /// <param name="ScaleDeg">缩小的次方数。</param>
        /// <param name="Average"></param>
        /// <param name="SubGray8"></param>
        /// <returns></returns>
        public bool getSubGray(Bitmap Gray8, Rectangle Area, int ScaleDeg, bool Average, out Bitmap SubGray8)
        {
            // Same as the overload above, but the output is shrunk by a power of two and the
            // pixels can be averaged.
            SubGray8 = null;
            if (Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "输入图片必须为8位灰度";
                return false;
            }
            if (ScaleDeg < 0)
            {
                LastError = "缩放等级不能小于0";
                return false;
            }
            // Each level halves the size. For example, Area 1000x600 with ScaleDeg 2 gives
            // 1000>>2=250 by 600>>2=150.
            int nWidth = Area.Width >> ScaleDeg;
           int nHeight = Area.Height >> ScaleDeg;
            // A level large enough to reduce either side to zero, such as 600>>10, is rejected
            // before any bitmap is created.
            if (nWidth == 0 || nHeight == 0)
            {
                LastError = "缩放等级太大";
                return false;
            }
            SubGray8 = new Bitmap(nWidth, nHeight, PixelFormat.Format8bppIndexed);
            ColorPalette palette = SubGray8.Palette;
            for (int i = 0; i < palette.Entries.Length; i++)
            {
                palette.Entries[i] = Color.FromArgb(i, i, i);
            }
            SubGray8.Palette = palette;
            BitmapData bmpData = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
            BitmapData bmpDataSub = SubGray8.LockBits(new Rectangle(0, 0, SubGray8.Width, SubGray8.Height), ImageLockMode.ReadWrite, SubGray8.PixelFormat);
            DLLInterface.getSubGrayExt(bmpData.Scan0, bmpData.Width, bmpData.Stride, bmpData.Height,
                                    bmpDataSub.Scan0, bmpDataSub.Width, bmpDataSub.Stride, bmpDataSub.Height, Area.X, Area.Y, ScaleDeg, Average);
            Gray8.UnlockBits(bmpData);
            SubGray8.UnlockBits(bmpDataSub);
            return true;
        }

        /// <summary>
        /// Copies a full-size ROI from a caller-owned global buffer. Unlike the Bitmap overloads,
        /// it has no result and checks nothing.
        /// </summary>
        public void getSubGray(IntPtr GlobalGray8, int nWidth, int nStride, int nHeight, Rectangle Area, out Bitmap SubGray8)
        {
            SubGray8 = null;
            // The caller receives a new bitmap and owns it, including disposing it.
            SubGray8 = new Bitmap(Area.Width, Area.Height, PixelFormat.Format8bppIndexed);
            ColorPalette palette = SubGray8.Palette;
            for (int i = 0; i < palette.Entries.Length; i++)
            {
                palette.Entries[i] = Color.FromArgb(i, i, i);
            }
            SubGray8.Palette = palette;
            BitmapData bmpDataSub = SubGray8.LockBits(new Rectangle(0, 0, SubGray8.Width, SubGray8.Height), ImageLockMode.ReadWrite, SubGray8.PixelFormat);
            // Only the new sub-image is locked; the global buffer must stay valid and unmoved
            // during the call.
            DLLInterface.getSubGray(GlobalGray8, nWidth, nStride, nHeight,
                                    bmpDataSub.Scan0, bmpDataSub.Width, bmpDataSub.Stride, bmpDataSub.Height, Area.X, Area.Y);
            SubGray8.UnlockBits(bmpDataSub);
        }
        public bool getSubGray(IntPtr GlobalGray8, int nWidth, int nStride, int nHeight, Rectangle Area, int ScaleDeg, bool Average, out Bitmap SubGray8)
        {
            SubGray8 = null;
            if (ScaleDeg < 0)
            {
                LastError = "缩放等级不能小于0";
                return false;
            }
            // Applies the same power-of-two shrinking and zero-size rejection as the Bitmap
            // overload with ScaleDeg.
            int nSubWidth = Area.Width >> ScaleDeg;
            int nSubHeight = Area.Height >> ScaleDeg;
            if (nSubWidth == 0 || nSubHeight == 0)
            {
                LastError = "缩放等级太大";
                return false;
            }
            SubGray8 = new Bitmap(nSubWidth, nSubHeight, PixelFormat.Format8bppIndexed);
            ColorPalette palette = SubGray8.Palette;
            for (int i = 0; i < palette.Entries.Length; i++)
            {
                palette.Entries[i] = Color.FromArgb(i, i, i);
            }
            SubGray8.Palette = palette;
            BitmapData bmpDataSub = SubGray8.LockBits(new Rectangle(0, 0, SubGray8.Width, SubGray8.Height), ImageLockMode.ReadWrite, SubGray8.PixelFormat);
            DLLInterface.getSubGrayExt(GlobalGray8, nWidth, nStride, nHeight,
                                    bmpDataSub.Scan0, bmpDataSub.Width, bmpDataSub.Stride, bmpDataSub.Height, Area.X, Area.Y, ScaleDeg, Average);
            SubGray8.UnlockBits(bmpDataSub);
            return true;
        }
        /// <summary>
        /// 获取标定字符串
        /// </summary>
        /// <param name="Gray8"></param>
        /// <param name="CalibrationString"></param>
        /// <param name="IntevalMM">图像间隔</param>
        /// <returns></returns>
        public bool getCalibrationString(Bitmap Gray8, out string CalibrationString, int IntevalMM = 0)
        {
            // Starts empty, so the out value is "" whenever false is returned.
            CalibrationString = "";
            if (Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "输入图片必须为8位灰度";
                return false;
            }
            // Fixed 102400-byte buffer; the native call is told this length.
            byte[] bytes = new byte[102400];
            BitmapData bmpData = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
            bool ret = DLLInterface.getCalibrationString(bmpData.Scan0, bmpData.Width, bmpData.Stride, bmpData.Height, bytes, bytes.Length, IntevalMM);
            Gray8.UnlockBits(bmpData);
            if (ret)
            {
                // Decodes the whole buffer as GB2312, including the unused tail after the
                // terminator.
                CalibrationString = Encoding.GetEncoding("GB2312").GetString(bytes);
                // Keeps the text up to the first NUL. If no NUL is found, nIdxEnd becomes 0 and
                // the result is an empty string even though the call succeeded.
                int nIdxEnd = CalibrationString.IndexOf('\0');
                if(nIdxEnd < 0)
                {
                    nIdxEnd = 0;
                }
                CalibrationString = CalibrationString.Substring(0, nIdxEnd);

                return ret;
            }
            else
            {
                LastError = getLastError();
                return ret;
            }
        }
        //获取的标定字符串，用于在stitchGray2GlobalGray16函数中使用
        public bool getCalibrationStringFast(Bitmap Gray8, out string CalibrationString, int IntevalMM = 0)
        {
            // Same native call as getCalibrationString, but the decoded text is not cut at the
            // first NUL.
            CalibrationString = "";
            if (Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "输入图片必须为8位灰度";
                return false;
            }
            byte[] bytes = new byte[102400];
            BitmapData bmpData = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
       
            bool ret = DLLInterface.getCalibrationString(bmpData.Scan0, bmpData.Width, bmpData.Stride, bmpData.Height, bytes, bytes.Length, IntevalMM);
            Gray8.UnlockBits(bmpData);

            if (ret)
            {
                // The result keeps the full decoded buffer length, trailing NUL characters
                // included.
                CalibrationString = Encoding.GetEncoding("GB2312").GetString(bytes);
                return ret;
            }
            else
            {
                LastError = getLastError();
                return ret;
            }
        }
        /// <summary>
        /// Converts X and Y from pixel to physical coordinates in place; on failure their values
        /// are whatever the native call left.
        /// </summary>
        public bool Pix2Physical(string CalibrationString, ref double X, ref double Y)
        {
            bool bRet = DLLInterface.Pix2Physical(CalibrationString, ref X, ref Y);
            if (!bRet)
            {
                LastError = getLastError();
            }
            return bRet;
        }
        /// <summary>
        /// Measures the camera view in physical space by mapping the four corner pixels and
        /// deriving a rotated rectangle from them.
        /// </summary>
        public bool getPhysicalRangeOfView(string CalibrationString, int BmpWidth, int BmpHeight, out ROI Rect)
        {
            Rect = new ROI();
            double LeftTopX = 0;
            double LeftTopY = 0;
            // Corners use the last pixel index, BmpWidth-1 and BmpHeight-1, not the image size.
            double RightTopX = BmpWidth - 1;
            double RightTopY = 0;
            double RightBtmX = BmpWidth - 1;
            double RightBtmY = BmpHeight - 1;
            double LeftBtmX = 0;
            double LeftBtmY = BmpHeight - 1;
            // Each failed corner returns at once; Pix2Physical has already set LastError, and Rect
            // keeps its zero values.
            if (!Pix2Physical(CalibrationString, ref LeftTopX, ref LeftTopY))
            {
                return false;
            }
            if (!Pix2Physical(CalibrationString, ref RightTopX, ref RightTopY))
            {
                return false;
            }
            if (!Pix2Physical(CalibrationString, ref RightBtmX, ref RightBtmY))
            {
                return false;
            }
            if (!Pix2Physical(CalibrationString, ref LeftBtmX, ref LeftBtmY))
            {
                return false;
            }
            // The top edge, from top-left to top-right, gives the width and angle. Example: (0,0)
            // to (3,4) gives width 5 and an angle of about 53.13 degrees.
            double deltaX = RightTopX - LeftTopX;
            double deltaY = RightTopY - LeftTopY;
            // Atan2 yields radians in the range -pi to pi; dividing by pi and multiplying by 180
            // gives degrees.
            Rect.Angle = (float)(Math.Atan2(deltaY, deltaX) / 3.1415925f * 180);
            Rect.Width = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY);

            // The left edge, from top-left to bottom-left, gives the height. If the mapping has
            // shear, it need not be perpendicular to the top edge.
            deltaX = LeftBtmX - LeftTopX;
            deltaY = LeftBtmY - LeftTopY;
            Rect.Height = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY);

            // The center is the midpoint of the top-left to bottom-right diagonal.
            Rect.CenterX = (float)((RightBtmX + LeftTopX) / 2);
            Rect.CenterY = (float)((RightBtmY + LeftTopY) / 2);
            return true;
        }
        /// <summary>
        /// The inverse of Pix2Physical, also done in place on X and Y.
        /// </summary>
        public bool Physical2Pix(string CalibrationString, ref double X, ref double Y)
        {
            bool bRet = DLLInterface.Physical2Pix(CalibrationString, ref X, ref Y);
            if (!bRet)
            {
                LastError = getLastError();
            }
            return bRet;
        }
        /// <summary>
        /// Maps a tile pixel into the pixel grid of a global canvas whose scale is GlobalPhyPerPix
        /// physical units per pixel.
        /// </summary>
        public bool Pix2GlobalPixSpace(string CalibrationString, double GlobalPhyPerPix, ref double X, ref double Y)
        {
            bool bRet = DLLInterface.Pix2GlobalPixSpace(CalibrationString, GlobalPhyPerPix, ref X, ref Y);
            if (!bRet)
            {
                LastError = getLastError();
            }
            return bRet;
        }
        /// <summary>
        /// 获取图象分辨率
        /// </summary>
        /// <param name="CalibrationString"></param>
        /// <param name="PhyPerPix"></param>
        /// <returns></returns>
        public bool getResolution(string CalibrationString, out double PhyPerPix)
        {
            bool bRet = true;
            // The native function returns the resolution itself, with a negative value meaning
            // failure. Zero is therefore reported as success.
            PhyPerPix = DLLInterface.getResolution(CalibrationString);
            if (PhyPerPix < 0)
            {
                bRet = false;
                LastError = getLastError();
            }
            return bRet;
        }
        /// <summary>
        /// 获得物理坐标下视野的范围
        /// </summary>
        /// <param name="CalibrationString"></param>
        /// <param name="Top"></param>
        /// <param name="Btm"></param>
        /// <param name="Left"></param>
        /// <param name="Right"></param>
        /// <returns></returns>
        public bool getPhysicalViewRange(string CalibrationString, out double Top, out double Btm, out double Left, out double Right)
        {
            // Outputs are zeroed first because the native call takes them by ref.
            Top = 0;
            Btm = 0;
            Left = 0;
            Right = 0;
            bool bRet = DLLInterface.getPhysicalViewRange(CalibrationString, ref Top, ref Btm, ref Left, ref Right);
            if (!bRet)
            {
                LastError = getLastError();
            }
            return bRet;
        }

        /// <summary>
        /// 采集时为了快速，相机会旋转一定角度，以免方向匹配的耗时搜索，采集完以后需要将图片旋转下方便放射变换计算。这个函数就是用于做这件事的
        /// </summary>
        /// <param name="CalibrationString">图片校正字符串，有了这个函数会知道拍摄的图片的尺寸和分辨率等</param>
        /// <param name="Bmp">使用灰度图</param>
        public bool RectifyGray(string CalibrationString, ref Bitmap Bmp)
        {
            // Replaces Bmp with an axis-aligned copy by stitching it into a new canvas that covers
            // its physical view range.
            if (Bmp.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "仅支持8位灰度图片";
                return false;
            }
            bool bRet = true;
            double dTop = 0;
            double dBtm = 0;
            double dLeft = 0;
            double dRight = 0;
            // If the resolution is not positive, short-circuit evaluation skips
            // getPhysicalViewRange, and the native error text is used.
            double dResolution = DLLInterface.getResolution(CalibrationString);
            if (dResolution > 0 && DLLInterface.getPhysicalViewRange(CalibrationString, ref dTop, ref dBtm, ref dLeft, ref dRight))
            {
                // Canvas size is the physical extent divided by the resolution and truncated. For
                // example, 50 units at 0.1 per pixel gives 500 pixels. The height uses dTop-dBtm,
                // so top must be the larger value.
                int nRectifedWidth = (int)((dRight - dLeft) / dResolution);
                int nRectifedHeight = (int)((dTop - dBtm) / dResolution);
                Bitmap bmpRectified = new Bitmap(nRectifedWidth, nRectifedHeight, PixelFormat.Format8bppIndexed);
                // The canvas origin is (dLeft, dBtm) with LeftTopBase false. If the stitch fails,
                // the failure is returned, but the new bitmap still replaces Bmp.
                bRet = Instance.stitchGray2GlobalGray(bmpRectified, dLeft, dBtm, dResolution, false, Bmp, CalibrationString);
                //需要修改调色板
                ColorPalette paletteRectifed = bmpRectified.Palette;
                // Gives the new canvas a linear gray palette after the pixels are written. This
                // changes only how the indices are displayed.
                for (int i = 0; i < paletteRectifed.Entries.Length; i++)
                {
                    paletteRectifed.Entries[i] = Color.FromArgb(i, i, i);
                }
                bmpRectified.Palette = paletteRectifed;
                // The caller's original bitmap is disposed, and the ref now points to the
                // rectified one.
                Bmp.Dispose();
                Bmp = bmpRectified;
            }
            else
            {
                // Reached only when the resolution or view range could not be obtained.
                bRet = false;
                LastError = getLastError();
            }
            return bRet;
        }
        /// <summary>
        /// Runs the native clearGray step in place. There is no pixel-format check and the result
        /// is always true.
        /// </summary>
        public bool preprocessForStitch(Bitmap Gray)
        {
            BitmapData bmpData = Gray.LockBits(new Rectangle(0, 0, Gray.Width, Gray.Height), ImageLockMode.ReadWrite, Gray.PixelFormat);
            DLLInterface.preprocessForStitch(bmpData.Scan0, bmpData.Width, bmpData.Stride, bmpData.Height);
            Gray.UnlockBits(bmpData);
            return true;
        }
        /// <summary>
        /// 图象映射到基准图象坐标，可以将水平板移动等引起的该功能
        /// </summary>
        /// <param name="CalibrationStringBase">基准图象</param>
        /// <param name="CalibrationStringCur">图象</param>
        /// <param name="Gray8">内容会被刷新</param>
        /// <returns></returns>
        public bool mapPicture2Base(string CalibrationStringBase, string CalibrationStringCur, Bitmap Gray8)
        {
            if (Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "仅支持8位灰度图片";
                return false;
            }
            BitmapData bmpData = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
            // The native call overwrites the bitmap's pixels, mapping them from the current
            // calibration onto the base calibration.
            bool ret = DLLInterface.mapPicture2Base(CalibrationStringBase, CalibrationStringCur, bmpData.Scan0, bmpData.Width, bmpData.Stride, bmpData.Height);
            Gray8.UnlockBits(bmpData);
            if (!ret)
            {
                LastError = getLastError();
            }
            return ret;
        }
        /// <summary>
        /// Pastes Gray8 into GlobalGray8 at the physical start position, scaled by PhyPerPix.
        /// FadeWidth and LeftTopBase are passed through unchanged.
        /// </summary>
        public bool stitchGray2GlobalGray(Bitmap GlobalGray8, double StartPosX, double StartPosY, double PhyPerPix, bool LeftTopBase,
                                         Bitmap Gray8, string CalibrationString, int FadeWidth = 0)
        {
            // Both the canvas and the tile must be 8-bit indexed; the check happens before either
            // bitmap is locked.
            if (GlobalGray8.PixelFormat != PixelFormat.Format8bppIndexed ||
              Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "输入图片必须为8位灰度";
                return false;
            }
            // Both bitmaps are locked for the whole native call and unlocked before the result is
            // checked.
            BitmapData bmpDataGlobal = GlobalGray8.LockBits(new Rectangle(0, 0, GlobalGray8.Width, GlobalGray8.Height), ImageLockMode.ReadWrite, GlobalGray8.PixelFormat);
            BitmapData bmpData = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
            bool bRet = DLLInterface.stitchGray2GlobalGray(bmpDataGlobal.Scan0, bmpDataGlobal.Width, bmpDataGlobal.Stride,bmpDataGlobal.Height,
                                                      StartPosX, StartPosY, PhyPerPix, LeftTopBase, bmpData.Scan0, bmpData.Width, bmpData.Stride, bmpData.Height,CalibrationString,FadeWidth);
            GlobalGray8.UnlockBits(bmpDataGlobal);
            Gray8.UnlockBits(bmpData);
            if(!bRet)
            {
                LastError = getLastError();
            }
            return bRet;
        }
        /// <summary>
        /// Stitches into a caller-owned canvas buffer. Gray8's pixel format is not checked in this
        /// overload.
        /// </summary>
        public bool stitchGray2GlobalGray(IntPtr GlobalGray8, int nWidth, int nStride, int nHeight, double StartPosX, double StartPosY, double PhyPerPix, 
            bool LeftTopBase, Bitmap Gray8, string CalibrationString, int FadeWidth = 0)
        {
            // Only the tile is locked here; the caller must keep the global buffer alive during
            // the call.
            BitmapData bmpData = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
            bool bRet = DLLInterface.stitchGray2GlobalGray(GlobalGray8, nWidth, nStride, nHeight,
                StartPosX, StartPosY, PhyPerPix, LeftTopBase, bmpData.Scan0, bmpData.Width, bmpData.Stride, bmpData.Height, CalibrationString, FadeWidth);
           
            Gray8.UnlockBits(bmpData);
            if (!bRet)
            {
                LastError = getLastError();
            }
            return bRet;
        }
        /// <summary>
        /// 16-bit version of the Bitmap stitch, using the native stitchGray2GlobalGray16.
        /// </summary>
        public bool stitchGray2GlobalGray16(Bitmap GlobalGray16, double StartPosX, double StartPosY, double PhyPerPix, bool LeftTopBase,
                                         Bitmap Gray16, string CalibrationString, int FadeWidth = 0)
        {
            // Both images must be Format16bppGrayScale.
            if (GlobalGray16.PixelFormat != PixelFormat.Format16bppGrayScale ||
              Gray16.PixelFormat != PixelFormat.Format16bppGrayScale)
            {
                LastError = "输入图片必须为16位灰度";
                return false;
            }
            BitmapData bmpDataGlobal = GlobalGray16.LockBits(new Rectangle(0, 0, GlobalGray16.Width, GlobalGray16.Height), ImageLockMode.ReadWrite, GlobalGray16.PixelFormat);
            BitmapData bmpData = Gray16.LockBits(new Rectangle(0, 0, Gray16.Width, Gray16.Height), ImageLockMode.ReadWrite, Gray16.PixelFormat);
            bool bRet = DLLInterface.stitchGray2GlobalGray16(bmpDataGlobal.Scan0, bmpDataGlobal.Width, bmpDataGlobal.Stride, bmpDataGlobal.Height,
                                                      StartPosX, StartPosY, PhyPerPix, LeftTopBase, bmpData.Scan0, bmpData.Width, bmpData.Stride, bmpData.Height, CalibrationString, FadeWidth);
            GlobalGray16.UnlockBits(bmpDataGlobal);
            Gray16.UnlockBits(bmpData);
            if(!bRet)
            {
                LastError = getLastError();
            }
            return bRet;
        }
        /// <summary>
        /// 16-bit stitch into a caller-owned buffer; the tile's pixel format is not checked here.
        /// </summary>
        public bool stitchGray2GlobalGray16(IntPtr GlobalGray16, int nWidth, int nStride, int nHeight, double StartPosX, double StartPosY, double PhyPerPix,
            bool LeftTopBase, Bitmap Gray16, string CalibrationString, int FadeWidth = 0)
        {
            // The tile is locked in its own pixel format, so its stride is in bytes for two-byte
            // pixels.
            BitmapData bmpData = Gray16.LockBits(new Rectangle(0, 0, Gray16.Width, Gray16.Height), ImageLockMode.ReadWrite, Gray16.PixelFormat);
            bool bRet = DLLInterface.stitchGray2GlobalGray16(GlobalGray16, nWidth, nStride, nHeight,
                StartPosX, StartPosY, PhyPerPix, LeftTopBase, bmpData.Scan0, bmpData.Width, bmpData.Stride, bmpData.Height, CalibrationString, FadeWidth);

            Gray16.UnlockBits(bmpData);
            if(!bRet)
            {
                LastError = getLastError();
            }
            return bRet;
        }
    }
}
