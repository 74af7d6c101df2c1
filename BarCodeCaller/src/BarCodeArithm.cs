/*
 * Reads barcodes from 8-bit indexed bitmaps by handing their raw pixels to a native library. Each
 * public method checks the pixel format and may rescale the image into a temporary bitmap through
 * the native scaler. It then locks the pixels and passes the buffer to a native decoder, which
 * writes text into a 10240-byte unmanaged buffer. That text is read into Result, and only then are
 * the buffer freed and the bits unlocked. The lock must stay open across the native call, because
 * only the Scan0 pointer crosses over.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
namespace BarCodeCaller
{
    public class BarCodeArithm
    {
        /// <summary>
        /// Cdecl bindings into BarCode.dll; every bool crossing the boundary, argument or return,
        /// is marshalled as a single byte (I1).
        /// </summary>
        [DllImport("BarCode.dll", EntryPoint = "GrayAligned2Gray", CallingConvention = CallingConvention.Cdecl)]
        protected static extern void GrayAligned2GrayDll(IntPtr puchGrayAligned, IntPtr puchGray, int nWidth, int nHeight);
        [DllImport("BarCode.dll", EntryPoint = "Gray2GrayAligned", CallingConvention = CallingConvention.Cdecl)]
        protected static extern void Gray2GrayAlignedDll(IntPtr puchGray, IntPtr puchGrayAligned, int nWidth, int nHeight);
        [DllImport("BarCode.dll", EntryPoint = "scan", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool scanDll(IntPtr puchGray, int nWidth, int nStride, int nHeight, 
            [MarshalAs(UnmanagedType.I1)] bool bMultiCode, [MarshalAs(UnmanagedType.I1)] bool bTryHard, 
            IntPtr szFormat, IntPtr szBuff, int nBuffLen);
        [DllImport("BarCode.dll", EntryPoint = "ScaleGray", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ScaleGrayDll(IntPtr puchGraySrc, int nWidthSrc, int nStrideSrc, int nHeightSrc,
            IntPtr puchGrayDst, int nWidthDst, int nStrideDst, int nHeightDst);
        [DllImport("BarCode.dll", EntryPoint = "scanDPM", CallingConvention = CallingConvention.Cdecl)]
        private static extern void scanDPMDll(IntPtr puchGray, int nWidth, int nHeight,
            [MarshalAs(UnmanagedType.I1)] bool bFast, [MarshalAs(UnmanagedType.I1)] bool bSingle,
            IntPtr puchBuff, int nBuffLen);
        [DllImport("ntdll.dll", EntryPoint = "memset")]
        protected static extern IntPtr memset(IntPtr _Dst, int _Val, uint _Size);
        [DllImport("ntdll.dll", EntryPoint = "memcpy")]
        protected static extern IntPtr memcpy(IntPtr dest, IntPtr src, uint _Size);
        /// <summary>
        /// Shared static state across all calls, written only when the pixel-format check fails and
        /// never cleared on success, so it can hold a stale message.
        /// </summary>
        public static string LastError { get; set; }
        /// <summary>
        /// 扫码图片
        /// </summary>
        public static bool scan(Bitmap Gray8, bool MultiCode, bool TryHard, string Format, out string Result, float fScaleGray = 1)
        {
            Result = "";
            if (Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "图片不是8位灰度图片";
                return false;
            }
            Bitmap s_Gray8 = Gray8;
            // The scale is clamped to 0.1..10, and factors within 0.01 of 1 skip resizing
            // entirely.
            if (fScaleGray < 0.1) fScaleGray = 0.1f;
            if (fScaleGray > 10) fScaleGray = 10f;
            if(Math.Abs(fScaleGray-1)>0.01)
            {
                // Casting truncates, e.g. a 333x250 image at 0.5 becomes 166x125.
                int nWidthDst = (int)(Gray8.Width * fScaleGray);
                int nHeightDst = (int)(Gray8.Height * fScaleGray);
                s_Gray8 = new Bitmap(nWidthDst, nHeightDst, PixelFormat.Format8bppIndexed);
                BitmapData s_Gray8Data_Src = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
                BitmapData s_Gray8Data_Dst = s_Gray8.LockBits(new Rectangle(0, 0, s_Gray8.Width, s_Gray8.Height), ImageLockMode.ReadWrite, s_Gray8.PixelFormat);
                // Both sides pass their stride because GDI+ pads each row to a multiple of 4
                // bytes, so the native scaler must step rows by stride rather than width.
                ScaleGrayDll(s_Gray8Data_Src.Scan0, s_Gray8Data_Src.Width, s_Gray8Data_Src.Stride, s_Gray8Data_Src.Height,
                    s_Gray8Data_Dst.Scan0, s_Gray8Data_Dst.Width, s_Gray8Data_Dst.Stride, s_Gray8Data_Dst.Height);
                // Both locks are released before the scan image is locked again at the next step.
                Gray8.UnlockBits(s_Gray8Data_Src);
                s_Gray8.UnlockBits(s_Gray8Data_Dst);
            }
            BitmapData s_Gray8Data = s_Gray8.LockBits(new Rectangle(0, 0, s_Gray8.Width, s_Gray8.Height), ImageLockMode.ReadWrite, s_Gray8.PixelFormat);
            // Output buffer for the decoded text; the same 10240 length is passed to the native
            // call as its limit.
            IntPtr szBuff = Marshal.AllocHGlobal(10240);
            // A null or empty Format passes a null pointer in place of a format string. A non-empty one
            // is marshalled as ANSI and freed right after the call.
            bool bRet;
            if (!string.IsNullOrEmpty(Format))
            {
                IntPtr szFormat = Marshal.StringToHGlobalAnsi(Format);
                bRet = scanDll(s_Gray8Data.Scan0, s_Gray8Data.Width, s_Gray8Data.Stride, s_Gray8Data.Height, MultiCode, TryHard, szFormat, szBuff, 10240);
                Marshal.FreeHGlobal(szFormat);
            }
            else
            {
                bRet = scanDll(s_Gray8Data.Scan0, s_Gray8Data.Width, s_Gray8Data.Stride, s_Gray8Data.Height, MultiCode, TryHard, IntPtr.Zero, szBuff, 10240);
            }
            // Reads the buffer as ANSI text up to its first zero byte.
            Result = Marshal.PtrToStringAnsi(szBuff);
            Marshal.FreeHGlobal(szBuff);
            s_Gray8.UnlockBits(s_Gray8Data);
            // Only the scaled copy is disposed; the caller's bitmap stays owned by the caller.
            if (s_Gray8 != Gray8)
            {
                s_Gray8.Dispose();
            }
            
            // The native result decides success; Result may still hold text either way.
            return bRet;
        }
        /// <summary>
        /// 扫DPM码图片
        /// </summary>
        public static bool scanDPM(Bitmap Gray8, bool MultiCode, bool bFast, out string Result, float fScaleGray = 1)
        {
            Result = "";
            if (Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "图片不是8位灰度图片";
                return false;
            }
            // Scaling and locking follow the same steps and limits as scan.
            Bitmap s_Gray8 = Gray8;
            if (fScaleGray < 0.1) fScaleGray = 0.1f;
            if (fScaleGray > 10) fScaleGray = 10f;
            if (Math.Abs(fScaleGray - 1) > 0.01)
            {
                int nWidthDst = (int)(Gray8.Width * fScaleGray);
                int nHeightDst = (int)(Gray8.Height * fScaleGray);
                s_Gray8 = new Bitmap(nWidthDst, nHeightDst, PixelFormat.Format8bppIndexed);
                BitmapData s_Gray8Data_Src = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
                BitmapData s_Gray8Data_Dst = s_Gray8.LockBits(new Rectangle(0, 0, s_Gray8.Width, s_Gray8.Height), ImageLockMode.ReadWrite, s_Gray8.PixelFormat);
                ScaleGrayDll(s_Gray8Data_Src.Scan0, s_Gray8Data_Src.Width, s_Gray8Data_Src.Stride, s_Gray8Data_Src.Height,
                    s_Gray8Data_Dst.Scan0, s_Gray8Data_Dst.Width, s_Gray8Data_Dst.Stride, s_Gray8Data_Dst.Height);
                Gray8.UnlockBits(s_Gray8Data_Src);
                s_Gray8.UnlockBits(s_Gray8Data_Dst);
            }
            BitmapData s_Gray8Data = s_Gray8.LockBits(new Rectangle(0, 0, s_Gray8.Width, s_Gray8.Height), ImageLockMode.ReadWrite, s_Gray8.PixelFormat);
            IntPtr szBuff = Marshal.AllocHGlobal(10240);
            IntPtr puchGray = s_Gray8Data.Scan0;
            // The DPM decoder takes no stride, so padded rows are packed into a tight width*height
            // buffer first, e.g. width 321 with stride 324 drops 3 bytes per row.
            if (s_Gray8Data.Width != s_Gray8Data.Stride)
            {
                puchGray= Marshal.AllocHGlobal(s_Gray8Data.Width * s_Gray8Data.Height);
                GrayAligned2GrayDll(s_Gray8Data.Scan0, puchGray, s_Gray8Data.Width, s_Gray8Data.Height);
            }
            // MultiCode is inverted into the decoder's single-code flag.
            scanDPMDll(puchGray, s_Gray8Data.Width, s_Gray8Data.Height, bFast, (!MultiCode), szBuff, 10240);
            // Frees the packed copy only when one was allocated, using the same
            // width-versus-stride test.
            if (s_Gray8Data.Width != s_Gray8Data.Stride)
            {
                Marshal.FreeHGlobal(puchGray);
            }
            Result = Marshal.PtrToStringAnsi(szBuff);
            Marshal.FreeHGlobal(szBuff);
            // Unlocking comes after the decoder has finished reading the pixels.
            s_Gray8.UnlockBits(s_Gray8Data);
            if (s_Gray8 != Gray8)
            {
                s_Gray8.Dispose();
            }
            // The DPM decoder returns nothing, so an empty result means no code was read.
            return Result.Length > 0;
        }
    }
}
