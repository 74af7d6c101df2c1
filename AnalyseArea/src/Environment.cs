/*
 * Wraps a native image-analysis library for 8-bit indexed grayscale bitmaps, reached through one
 * shared instance. Most public methods check the pixel format, lock the bitmap bits, and pass
 * Scan0, width, stride and height to a native entry. They then unlock the bits and either fill an
 * output bitmap they created with a gray palette, or unpack a flat float buffer into AreaInfo
 * records. Failures return false (or -1) and set LastError, which is static and so shared by all
 * callers. loadTemplate must run before getByTemplate, because it keeps the template in an
 * unmanaged buffer owned by the instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

namespace AnalyseArea
{
    /// <summary>
    /// 负责查找和分析激光模板孔的环境
    /// 这是一个单件实现
    /// </summary>
    public class Environment
    {              
        /// <summary>
        /// Cdecl import. MaxMinArea is marshalled both ways; after the call its element 0 is read
        /// as the largest area and element 1 as the smallest. pfBuff is only copied back and holds
        /// five floats per found area. The int result is used as the number of areas.
        /// </summary>
        [DllImport("AnalyseArea.dll", EntryPoint = "analyseAreaWithWhiteBack", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        private static extern int analyseAreaWithWhiteBackDll(IntPtr puchGray8, int nWidth, int nStride, int nHeight, int nBrightErr, int nMinArea, [In, Out]int[] MaxMinArea,  
            float fMinRatio, int MinAreaAtBorder, int nMarginHer, int nMarginVer, IntPtr puchTmpl8, int nWidthTmpl, int nStrideTmpl, int nHeightTmpl, float fSameDirectionAngle, [Out]float[] pfBuff, int nBuffLen);

        /// <summary>
        /// Template-matching entry. The mask pointer may be zero when no mask is given, and bRot180
        /// is sent as a one-byte bool. The result count and pfBuff follow the same
        /// five-floats-per-area layout as the white-back entry.
        /// </summary>
        [DllImport("AnalyseArea.dll", EntryPoint = "analyseAreaWithFindMark", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        private static extern int analyseAreaWithFindMarkDll(IntPtr puchGray8, int nWidth, int nStride, int nHeight, IntPtr puchTmpl8, IntPtr puchTmplMask, int nWidthTmpl, int nStrideTmpl, int nHeightTmpl,            
            int nAcc, float fMinCoef, [MarshalAs(UnmanagedType.I1)]bool bRot180, int nMinDis, int nROIx, int nROIy, int nROIWidth, int nROIHeight, [Out]float[] pfBuff, int nBuffLen);

        /// <summary>
        /// Fills a preallocated output image whose size the caller chooses, using a float center
        /// and angle in the source. nBackVal is passed as a single byte.
        /// </summary>
        [DllImport("AnalyseArea.dll", EntryPoint = "getArea", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        private static extern void getAreaDll(IntPtr puchGray8, int nWidth, int nStride, int nHeight,
            IntPtr puchAreaGray8, int nAreaWidth, int nAreaStride, int nAreaHeight,                        
            float fCenx, float fCeny, float fAngle, byte nBackVal);

        /// <summary>
        /// Receives the flattened vertex list built by buildOKNGInfo. nVertNum counts X, Y pairs,
        /// separator pairs included, and the drawing goes into the bitmap passed as puchMask8.
        /// </summary>
        [DllImport("AnalyseArea.dll", EntryPoint = "makeMask", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        private static extern void makeMaskDll(IntPtr puchMask8, int nWidth, int nStride, int nHeight, 
            [In]int [] pnVerts, int nVertNum, [MarshalAs(UnmanagedType.I1)]bool bHaveOKROI, [MarshalAs(UnmanagedType.I1)]bool bHaveNGROI);

        /// <summary>
        /// Copies a window starting at nStartX, nStartY into a sub image sized by the caller;
        /// getByTemplate uses it after the template offsets are known.
        /// </summary>
        [DllImport("AnalyseArea.dll", EntryPoint = "getSub", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        private static extern void getSubDll(IntPtr puchGray8, int nWidth, int nStride, int nHeight,
                            IntPtr puchSubGray8, int nSubWidth, int nSubStride, int nSubHeight, int nStartX, int nStartY);

        /// <summary>
        /// Writes the match offsets back through the two ref ints, which the caller
        /// zero-initialises before the call.
        /// </summary>
        [DllImport("AnalyseArea.dll", EntryPoint = "findTemplate", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        private static extern void findTemplateDll(IntPtr puchGray8, int nWidth, int nStride, int nHeight, 
            IntPtr puchGray8Tmpl, int nWidthTmpl, int nStrideTmpl, int nHeightTmpl, int nCenx, int nCeny, int nMargin, 
            ref int pnOffsetx, ref int pnOffsety);

        /// <summary>
        /// Takes separate source and destination pointers but only one width, stride and height, so
        /// both images have to share those values.
        /// </summary>
        [DllImport("AnalyseArea.dll", EntryPoint = "adjustBrightness", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        private static extern void adjustBrightnessDll(IntPtr puchGraySrc, IntPtr puchGrayDst, int nWidth, int nStride, int nHeight, int nMatArea);

        /// <summary>
        /// Seeds arrive as x, y, flag triples; nSeedNum counts triples, not ints.
        /// </summary>
        [DllImport("AnalyseArea.dll", EntryPoint = "segment", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        private static extern void segmentDll(IntPtr puchGray8, IntPtr puchFlag8, int nWidth, int nStride, int nHeight, 
            [In]int[] pnSeedsXYI, int nSeedNum, int nErodeTimes);

        /// <summary>
        /// Pointer and seed arguments match segmentDll one for one.
        /// </summary>
        [DllImport("AnalyseArea.dll", EntryPoint = "segment2", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        private static extern void segment2Dll(IntPtr puchGray8, IntPtr puchFlag8, int nWidth, int nStride, int nHeight,
            [In]int[] pnSeedsXYI, int nSeedNum, int nErodeTimes);

        [DllImport("AnalyseArea.dll", EntryPoint = "getSegmentPart", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        private static extern void getSegmentPartDll(IntPtr puchFlag8, IntPtr puchMask8, int nWidth, int nStride, int nHeight, int nFlag);

        /// <summary>
        /// pnFlagAndValue holds nPairNum flag-value pairs, so its int length is twice nPairNum.
        /// </summary>
        [DllImport("AnalyseArea.dll", EntryPoint = "getSegmentParts", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        private static extern void getSegmentPartsDll(IntPtr puchFlag8, IntPtr puchMask8, int nWidth, int nStride, int nHeight, [In]int[] pnFlagAndValue, int nPairNum);

        [DllImport("AnalyseArea.dll", EntryPoint = "adjustMask", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        private static extern void adjustMaskDll(IntPtr puchMask8, int nWidth, int nStride, int nHeight, int nSmoothBorderWidth, int nErodeTimes);

        /// <summary>
        /// Return is marshalled from a one-byte bool, and nType carries an OutRangeType value as an
        /// int. The public IsOutRange taking a Bitmap overloads this name.
        /// </summary>
        [DllImport("AnalyseArea.dll", EntryPoint = "IsOutRange", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern Boolean IsOutRange(IntPtr puchGray8, int nWidth, int nStride, int nHeight, int nBackVal, int nType);

        [DllImport("AnalyseArea.dll", EntryPoint = "getWorkpiecePosition", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        private static extern int getWorkpiecePosition(IntPtr puchGray8, int nWidth, int nStride, int nHeight, int nMinArea, int nThresh);

        /// <summary>
        /// Bmps is an array of Scan0 pointers, one per image, all described by the shared width,
        /// stride and height; the three results come back through ref parameters.
        /// </summary>
        [DllImport("AnalyseArea.dll", EntryPoint = "getRepositionInfo", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        private static extern void getRepositionInfo(IntPtr [] Bmps, int nWidth, int nStride, int nHeight, int nBmpNum, float MMPerPix,
            ref int Margin, ref float MoveHerMM, ref float MoveVerMM);

        /// <summary>
        /// Takes the four bounds that the PointF overload of getRepositionInfo builds in pfUDLR_4F,
        /// together with the image size.
        /// </summary>
        [DllImport("AnalyseArea.dll", EntryPoint = "getRepositionInfo1", CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        private static extern void getRepositionInfo1(float[] pfUDLR_4F, int nWidth, int nHeight, float MMPerPix,
            ref int Margin, ref float MoveHerMM, ref float MoveVerMM);

        /// <summary>
        /// memcpy export used by loadTemplate to copy the template pixels, row padding included,
        /// into unmanaged memory.
        /// </summary>
        [DllImport("ntdll.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "memcpy")]
        protected static extern IntPtr memcpy(IntPtr dest, IntPtr src, uint _Size);

        /// <summary>
        /// Unmanaged copy of the template pixels. loadTemplate allocates it with AllocHGlobal and
        /// frees the old block there before replacing it; it stays zero until a template is loaded.
        /// </summary>
        private IntPtr m_Template = IntPtr.Zero;
        /// <summary>
        /// Template geometry saved with the buffer. getByTemplate treats a nonpositive width or
        /// height as meaning no template has been loaded.
        /// </summary>
        int m_TemplateWidth;
        /// <summary>
        /// Kept separately from the width because the copied rows keep the source bitmap's padding.
        /// </summary>
        int m_TemplateStride;
        int m_TemplateHeight;
     
        /// <summary>
        /// Result record for a found region. The analyse methods fill it from five consecutive
        /// floats in the order center X, center Y, width, height, angle, and getArea reads it back
        /// to crop.
        /// </summary>
        public struct AreaInfo
        {
            public PointF center;
            public float width;
            public float height;            
            public float angle;
        }

        /// <summary>
        /// Seed for segment and segment2; flag is widened to int when the seeds are flattened into
        /// triples.
        /// </summary>
        public struct Seed
        {
            public int x;
            public int y;
            public byte flag;
        }

        /// <summary>
        /// Entry for getSegmentParts, flattened to two ints per entry in Flag, then Value order.
        /// </summary>
        public struct FlagValue
        {
            public byte Flag;
            public byte Value;
        }

        /// <summary>
        /// Cast to int and passed straight to the native nType argument, so renumbering these
        /// values changes what the native call receives.
        /// </summary>
        public enum OutRangeType { ORT_UP = 0, ORT_DOWN = 1, ORG_LEFT = 2, ORG_RIGHT = 3 };

        /// <summary>
        /// 设置或读取最后产生的错误信息
        /// </summary>
        public static string LastError { get; set; }

        /// <summary>
        /// 根据两图灰度值均值 调整GraySrc的灰度 结果保存到给Dst
        /// </summary>
        /// <param name="GraySrc">参考灰度（不变），灰度图片</param>
        /// <param name="GrayDst">需调整灰度值 调整后的值保存到GrayDst，灰度图片</param>
        /// <param name="MatArea">用于计算灰度值的正方形区域大小</param>
        /// <returns>执行成功则返回true，否则返回false。可用LastError查看出错原因</returns>
        public bool adjustBrightness(Bitmap GraySrc, Bitmap GrayDst, int MatArea)
        {
            // The format check runs before any bits are locked, so an early return leaves both
            // bitmaps untouched.
            if (GraySrc.PixelFormat != PixelFormat.Format8bppIndexed || GrayDst.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "图片不是8位灰度";
                return false;
            }            
            // Sizes must match because the native call gets only the source width, stride and
            // height and uses them for the destination too. With equal size and the same 8bpp
            // format, the strides are equal as well.
            if (GraySrc.Width != GrayDst.Width || GraySrc.Height != GrayDst.Height)
            {
                LastError = "图片尺寸必须相同";
                return false;
            }

            // Both images stay locked across the native call. The destination pixels are written
            // in place, so GrayDst holds the result once UnlockBits runs.
            BitmapData GraySrcData = GraySrc.LockBits(new Rectangle(0, 0, GraySrc.Width, GraySrc.Height), ImageLockMode.ReadWrite, GraySrc.PixelFormat);
            BitmapData GrayDstData = GrayDst.LockBits(new Rectangle(0, 0, GrayDst.Width, GrayDst.Height), ImageLockMode.ReadWrite, GrayDst.PixelFormat);
            adjustBrightnessDll(GraySrcData.Scan0, GrayDstData.Scan0, GraySrcData.Width, GraySrcData.Stride, 
                GraySrcData.Height, MatArea);
            GraySrc.UnlockBits(GraySrcData);
            GrayDst.UnlockBits(GrayDstData);
            return true;
        }

        /// <summary>
        /// Copies an 8-bit template into instance-owned unmanaged memory, so later getByTemplate
        /// calls do not depend on the bitmap staying alive. Calling it again frees the previous
        /// copy first. A wrong format returns false and leaves the stored template as it was.
        /// </summary>
        public bool loadTemplate(Bitmap Gray8)
        {
            if (Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "图片不是8位灰度";
                return false;
            }
            // Release any earlier template before the field is overwritten by the new allocation.
            if (m_Template != IntPtr.Zero)
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(m_Template);
            }
            BitmapData Gray8Data = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
            // Size is Stride times Height. For example, a 101-pixel-wide 8bpp image has a 104-byte
            // stride, so 50 rows take 5200 bytes; the padding is copied as well, and the stride is
            // stored to match.
            m_Template = System.Runtime.InteropServices.Marshal.AllocHGlobal(Gray8Data.Stride * Gray8Data.Height);                      
            memcpy(m_Template, Gray8Data.Scan0, (uint)(Gray8Data.Stride * Gray8Data.Height));
            m_TemplateWidth = Gray8Data.Width;
            m_TemplateStride = Gray8Data.Stride;
            m_TemplateHeight = Gray8Data.Height;
            Gray8.UnlockBits(Gray8Data);
            return true;
        }

        /// <summary>
        /// Crops a RegisteredPicSize window out of Gray8. The window is centred in the image, then
        /// shifted by the offset the native template search reports around TemplateCenter.
        /// TemplateCenter is given in coordinates of the centred window, which is why StartX and
        /// StartY are added before the search. Requires loadTemplate first.
        /// </summary>
        public bool getByTemplate(Bitmap Gray8, Point TemplateCenter, int Margin, Size RegisteredPicSize, out Bitmap SubGray8)
        {
            SubGray8 = null;
            if (Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "图片不是8位灰度";
                return false;
            }
            // Width and height stay zero until loadTemplate succeeds, so this is the loaded test.
            if (m_TemplateWidth <= 0 || m_TemplateHeight <= 0)
            {
                LastError = "尚未加载模板";
                return false;
            }
                        
            // Origin of a window of RegisteredPicSize centred in the image. For example, a
            // 1280x1024 image with a 1000x800 registered size gives StartX 140 and StartY 112;
            // integer division drops the half pixel when the difference is odd.
            int StartX = (Gray8.Width - RegisteredPicSize.Width) / 2;
            int StartY = (Gray8.Height - RegisteredPicSize.Height) / 2;

            // The output always has the registered size, whatever offset is found.
            SubGray8 = new Bitmap(RegisteredPicSize.Width, RegisteredPicSize.Height, PixelFormat.Format8bppIndexed);
            // Fill the palette as a gray ramp so index i displays as gray level i. The palette is
            // fetched, edited and assigned back because Bitmap.Palette returns a copy.
            ColorPalette SubGray8Palette = SubGray8.Palette;
            for (int i = 0; i < SubGray8Palette.Entries.Length; i++)
            {
                SubGray8Palette.Entries[i] = Color.FromArgb(i, i, i);
            }
            SubGray8.Palette = SubGray8Palette;  
            
            BitmapData Gray8Data = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
            BitmapData SubGray8Data = SubGray8.LockBits(new Rectangle(0, 0, SubGray8.Width, SubGray8.Height), ImageLockMode.ReadWrite, SubGray8.PixelFormat);

            // Offsets start at zero, so the crop falls on the centred window unless the native
            // search writes a shift.
            int nOffsetx = 0, nOffsety = 0;
            // Searches around the template center converted to full-image coordinates, with a
            // fixed 100 passed as nMargin.
            findTemplateDll(Gray8Data.Scan0, Gray8Data.Width, Gray8Data.Stride, Gray8Data.Height, m_Template, m_TemplateWidth, m_TemplateStride, m_TemplateHeight,
                TemplateCenter.X + StartX, TemplateCenter.Y + StartY, 100, ref nOffsetx, ref nOffsety);

            // Crop origin is the centred origin plus the reported shift; for example, StartX 140
            // with nOffsetx -6 starts the crop at column 134.
            getSubDll(Gray8Data.Scan0, Gray8Data.Width, Gray8Data.Stride, Gray8Data.Height, SubGray8Data.Scan0, SubGray8Data.Width, SubGray8Data.Stride, SubGray8Data.Height,
                StartX + nOffsetx, StartY + nOffsety);

            Gray8.UnlockBits(Gray8Data);
            SubGray8.UnlockBits(SubGray8Data);
            
            return true;
        }

        /// <summary>
        /// Flattens the OK polygon and the NG polygons into one int array of X, Y pairs for
        /// makeMaskDll, writing a (65535, 65535) pair after each polygon's vertices. Polygons with
        /// fewer than three points are dropped, and NG polygons are only taken when a valid OK
        /// polygon exists. With no valid OK polygon, the result is an empty array and both flags
        /// stay false.
        /// </summary>
        void buildOKNGInfo(out int [] verts, out bool HaveOKROI, out bool HaveNGROI, Point[] apcOKROI = null, Point[][] apcNGROI = null)
        {
            verts = new int[0];
            HaveOKROI = false;
            HaveNGROI = false;
            // np counts the polygons kept, which equals the number of separator pairs to reserve.
            int nOKVertNum = 0, nNGVertNum = 0, np = 0;
            if (apcOKROI != null && apcOKROI.Length >= 3)
            {
                HaveOKROI = true;
                nOKVertNum = apcOKROI.Length;
                np++;
                
                if (apcNGROI != null)
                {
                    for (int i = 0; i < apcNGROI.Length; i++)
                    {
                        if (apcNGROI[i] != null && apcNGROI[i].Length >= 3)
                        {
                            HaveNGROI = true;
                            nNGVertNum += apcNGROI[i].Length;
                            np++;
                        }
                    }
                }
            }

            // Room for every kept vertex plus one separator per polygon, two ints each. For
            // example, an OK quad and one NG triangle give (4 + 3 + 2) * 2 = 18 ints, or 9 pairs.
            verts = new int[(nOKVertNum + nNGVertNum + np) * 2];
            int nVert = 0;
            if (HaveOKROI)
            {
                for (int i = 0; i < apcOKROI.Length; i++)
                {
                    verts[nVert * 2] = apcOKROI[i].X;
                    verts[nVert * 2 + 1] = apcOKROI[i].Y;
                    nVert++;
                }

                // Separator pair closing the OK polygon.
                verts[nVert * 2] = 65535;
                verts[nVert * 2 + 1] = 65535;
                nVert++;
            }

            if (HaveNGROI)
            {
                for (int i = 0; i < apcNGROI.Length; i++)
                {
                    // Repeats the three-point test from the counting pass, so exactly the counted
                    // polygons are written and the array is filled to its end.
                    if (apcNGROI[i] != null && apcNGROI[i].Length >= 3)
                    {
                        for (int j = 0; j < apcNGROI[i].Length; j++)
                        {
                            verts[nVert * 2] = apcNGROI[i][j].X;
                            verts[nVert * 2 + 1] = apcNGROI[i][j].Y;
                            nVert++;
                        }

                        // Separator pair closing this NG polygon.
                        verts[nVert * 2] = 65535;
                        verts[nVert * 2 + 1] = 65535;
                        nVert++;
                    }
                }
            }
        }

        /// <summary>
        /// 制作遮罩
        /// 1:允许范围内
        /// 128: 验证激光标志点的掩孔遮罩
        /// 255: 不允许出现缺陷的范围
        /// 0:无需查看的范围；OK框外；NG框内        
        /// </summary>
        /// <param name="Gray8">图片</param>
        /// <param name="apcOKROI">OK框顶点坐标</param>
        /// <param name="apcNGROI">NG框顶点坐标</param>
        /// <returns></returns>
        public bool makeMask(Bitmap Gray8, Point[] apcOKROI = null, Point[][] apcNGROI = null)
        {
            // Checked before locking. The mask is drawn into Gray8 itself, not into a new bitmap.
            if (Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "图片不是8位灰度";
                return false;
            }

            BitmapData Gray8Data = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);

            int[] verts;
            bool HaveOKROI = false, HaveNGROI = false;
            buildOKNGInfo(out verts, out HaveOKROI, out HaveNGROI, apcOKROI, apcNGROI);
            
            // The vertex count is verts.Length / 2 and so includes the separator pairs; the 18-int
            // example above gives 9. With no OK polygon, the count is 0 and both flags are false.
            makeMaskDll(Gray8Data.Scan0, Gray8Data.Width, Gray8Data.Stride, Gray8Data.Height, verts, verts.Length/2, HaveOKROI, HaveNGROI);
            Gray8.UnlockBits(Gray8Data);

            return true;
        }
        /// <summary>
        /// Unsigned angle in degrees, 0 to 180, between two vectors, taken from their normalised
        /// dot product; for example, (1,0) and (0,1) give acos(0) = 90. Vectors shorter than 0.001
        /// return 0 so the division is never by near-zero. The quotient is clamped to [-1, 1]
        /// because rounding can push it just outside the domain of Acos.
        /// </summary>
        float Angle(float x1, float y1, float x2, float y2)
        {            
            float fcos = x1 * x2 + y1 * y2;
            float d1 = (float)Math.Sqrt(x1*x1 + y1*y1);
            float d2 = (float)Math.Sqrt(x2*x2 + y2*y2);
            if (Math.Abs(d1) < 0.001 || Math.Abs(d2) < 0.001)
                return 0.0f;
            
            float tmp = fcos / (d1 * d2);
            if (tmp > 1.0)
                tmp = 1.0f;
            if (tmp < -1.0)
                tmp = -1.0f;            
            return (float)Math.Acos(tmp) * 180.0f / 3.1415925f;
        }

        /// <summary>
        /// Reorders Areas in place by a greedy walk over their centers. The walk starts at (0,0),
        /// and each step takes the remaining center nearest the current point by city-block
        /// distance. When a step would go more vertically than horizontally, or leftward, the walk
        /// returns to the origin and searches again. Centers are therefore taken in left-to-right
        /// runs, each starting from the remaining center nearest the origin; the sequence is then
        /// applied to Areas by swapping.
        /// </summary>
        void rearrange(AreaInfo[] Areas)
        {
            // An empty array needs no ordering.
            if (Areas.Length < 1)
                return;
            System.Collections.ArrayList Centers = new System.Collections.ArrayList();
            System.Collections.ArrayList Order = new System.Collections.ArrayList();
            for (int i = 0; i < Areas.Length; i++)
            {
                PointF pt = Areas[i].center;                
                Centers.Add(pt);
            }                        
            // A current point at the origin marks the start of a run; the tests below treat it as
            // a fresh start.
            PointF ptCur = new PointF(0, 0);            
            while(Centers.Count > 0)
            {                              
                PointF ptPrev = ptCur;
                
                // Tracks the nearest and second-nearest remaining centers in one pass; when a new
                // nearest appears, the old nearest moves down to second.
                int nMinDistIndex = -1;
                int nSecondMinDistIndex = -1;
                float fMinDist = float.MaxValue;                
                float fSecondMinDist = float.MaxValue;
                for (int i = 0; i < Centers.Count; i++)
                {
                    PointF pt = (PointF)Centers[i];
                    float v = pt.X - ptCur.X;
                    float u = pt.Y - ptCur.Y;
                    // City-block distance: measured from (0,0), a center at (30,40) scores 70.
                    float d = Math.Abs(v) + Math.Abs(u);
                    if (d < fMinDist)
                    {
                        fSecondMinDist = fMinDist;
                        fMinDist = d;

                        nSecondMinDistIndex = nMinDistIndex;
                        nMinDistIndex = i;
                    }
                    else if (d < fSecondMinDist)
                    {
                        fSecondMinDist = d;
                        nSecondMinDistIndex = i;
                    }
                }
                // Only one center remains, so it is the candidate.
                if (nSecondMinDistIndex < 0)
                {
                    ptPrev = (PointF)Centers[nMinDistIndex];
                }
                else
                {
                    PointF ptFirstMin = (PointF)Centers[nMinDistIndex];
                    PointF ptSecondMin = (PointF)Centers[nSecondMinDistIndex];
                    // Angle between the directions to the two nearest centers, as seen from the
                    // current point.
                    float fa = Angle(ptFirstMin.X - ptCur.X, ptFirstMin.Y - ptCur.Y, ptSecondMin.X - ptCur.X, ptSecondMin.Y - ptCur.Y);
                    // More than 45 degrees apart means the two nearest centers lie in clearly
                    // different directions. After the first step, the one whose Y is closer to the
                    // current Y wins, keeping the walk at a similar height.
                    if (Math.Abs(fa) > 45)  //两个差不多左右对称
                    {
                        // ptPrev still equals ptCur at this point, so this tests whether the walk
                        // is at the origin.
                        if (!(ptPrev.X <= float.Epsilon && ptPrev.Y <= float.Epsilon))   //不是第一次
                        {                        
                            if (Math.Abs(ptCur.Y - ptFirstMin.Y) < Math.Abs(ptCur.Y - ptSecondMin.Y))
                                ptPrev = (PointF)Centers[nMinDistIndex];
                            else
                                ptPrev = (PointF)Centers[nSecondMinDistIndex];
                        }
                        else
                        {                       
                            ptPrev = (PointF)Centers[nMinDistIndex];
                        }
                    }
                    else
                    {
                        ptPrev = (PointF)Centers[nMinDistIndex];
                    }
                }
                // Rejects the candidate when the walk is not at the origin and the step is steeper
                // than 45 degrees or goes left. For example, from (100,50) a candidate at (120,55)
                // is kept. One at (105,90) or (80,50) sends the walk back to the origin without
                // removing anything, and the loop repeats.
                if ((Math.Abs(ptCur.X) > 0.001 || Math.Abs(ptCur.Y) > 0.001) && 
                    (Math.Abs(ptPrev.Y - ptCur.Y) > Math.Abs(ptPrev.X - ptCur.X) || ptPrev.X < ptCur.X))
                {                    
                    ptCur = new PointF(0, 0);
                    continue;
                }
                ptCur = ptPrev;

                // Remove drops the first list entry equal to the chosen PointF by value, so
                // duplicate centers are removed one per step.
                Centers.Remove(ptCur);
                Order.Add(ptCur);                
            }

            // Applies the order: for slot i, the first other element whose center lies within 1
            // pixel of Order[i] on both axes is swapped into slot i. For example, a center at
            // (100.4, 50.9) matches an Order entry of (100, 50).
            for(int i = 0; i < Order.Count; i++)
            {
                if(i >= Areas.Length)
                    break;
                PointF pt = (PointF)Order[i];
                for(int j = 0; j < Areas.Length; j++)
                {
                    if(j != i)
                    {
                        if(Math.Abs(Areas[j].center.X - pt.X) <= 1 && Math.Abs(Areas[j].center.Y - pt.Y) <= 1)
                        {
                            AreaInfo ai = Areas[i];
                            Areas[i] = Areas[j];
                            Areas[j] = ai;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 在高亮背景中查找矩形（由亮背景底光照明）
        /// </summary>
        /// <param name="Gray8">图片</param>
        /// <param name="BrightErr">灰度差值</param>
        /// <param name="MinArea">高亮区域最小面积</param>
        /// <param name="Areas">输出参数 区域 中心点 宽 高 倾角等信息</param>
        /// <returns>执行成功则返回true，否则返回false。可用LastError查看出错原因</returns>
        public bool analyseAreaWithWhiteBack(Bitmap Gray8, int BrightErr, int MinArea, out int FindedMax, out int FindedMin,
            float MinValidRatio, int MinAreaAtBorder, int MarginHer, int MarginVer, float SameDirectionAngle, out AreaInfo[] Areas, Bitmap Template)
        {
            // Outputs are zeroed first so every return path leaves them assigned.
            FindedMax = FindedMin = 0;

            if (Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                Areas = new AreaInfo[0];
                LastError = "图片不是8位灰度";
                return false;
            }

            // The template is optional; when present, it stays locked across the native call and
            // is unlocked afterwards.
            BitmapData Templ = null;
            if (Template != null)
            {
                Templ = Template.LockBits(new Rectangle(0, 0, Template.Width, Template.Height), ImageLockMode.ReadWrite, Template.PixelFormat);
            }

            // Five floats per area (center X, center Y, width, height, angle), so 1024 floats give
            // room for 204 complete records; the length is passed along as nBuffLen.
            const int nBuffSize = 1024;
            float[] Buff = new float[nBuffSize];
            int nCount = 0;
            BitmapData Gray8Data = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
            // Two-element array receiving the largest and the smallest area, read back as
            // FindedMax and FindedMin.
            int [] MaxMinArea = new int[2];
            if (Templ != null)
            {
                nCount = analyseAreaWithWhiteBackDll(Gray8Data.Scan0, Gray8Data.Width, Gray8Data.Stride, Gray8Data.Height, BrightErr, MinArea, MaxMinArea,
                    MinValidRatio, MinAreaAtBorder, MarginHer, MarginVer, Templ.Scan0, Templ.Width, Templ.Stride, Templ.Height, SameDirectionAngle, Buff, nBuffSize);
            }
            else
            {
                // Without a template, a zero pointer and zero template dimensions are passed.
                nCount = analyseAreaWithWhiteBackDll(Gray8Data.Scan0, Gray8Data.Width, Gray8Data.Stride, Gray8Data.Height, BrightErr, MinArea, MaxMinArea,
                    MinValidRatio, MinAreaAtBorder, MarginHer, MarginVer, IntPtr.Zero, 0, 0, 0, SameDirectionAngle, Buff, nBuffSize);
            }
            FindedMax = MaxMinArea[0];
            FindedMin = MaxMinArea[1];
            Gray8.UnlockBits(Gray8Data);
            if (Templ != null)
            {
                Template.UnlockBits(Templ);
            }

            // nCount sizes the result. Area i reads Buff[i*5] through Buff[i*5+4]; for example,
            // area 2 reads indexes 10 to 14.
            Areas = new AreaInfo[nCount];
            for (int i = 0; i < nCount; i++)
            {
                Areas[i].center.X = Buff[i * 5 + 0];
                Areas[i].center.Y = Buff[i * 5 + 1];
                Areas[i].width = Buff[i * 5 + 2];
                Areas[i].height = Buff[i * 5 + 3];
                Areas[i].angle = Buff[i * 5 + 4];
            }
            // Results are returned in the walk order produced by rearrange, not in the native
            // order.
            rearrange(Areas);
            return true;
        }

        /// <summary>
        /// 用模板匹配方式定位目标
        /// </summary>
        /// <param name="Gray8">图片</param>
        /// <param name="Template8">模板</param>
        /// <param name="Mask8">掩膜</param>
        /// <param name="Acc">累积</param>
        /// <param name="MinCoef">最小相似度系数</param>
        /// <param name="Rot180">是否考虑倒向</param>
        /// <param name="MinDis">最短距离</param>
        /// <param name="ROI">ROI</param>
        /// <param name="Areas">查找到的区域</param>
        /// <returns></returns>
        public bool analyseAreaWithFindMark(Bitmap Gray8, Bitmap Template8, Bitmap Mask8, int Acc, float MinCoef, bool Rot180, int MinDis,            
            Rectangle ROI, out AreaInfo[] Areas)
        {
            if (Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                Areas = new AreaInfo[0];
                LastError = "图片不是8位灰度";
                return false;
            }
            if (Template8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                Areas = new AreaInfo[0];
                LastError = "模板图片不是8位灰度";
                return false;
            }
            // The mask is optional. When given, it must be 8-bit and exactly the template's size,
            // because only the template's width, stride and height are passed for both.
            if (Mask8 != null && Mask8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                Areas = new AreaInfo[0];
                LastError = "遮罩图片不是8位灰度";
                return false;                
            }
            if (Mask8 != null)            
            {
                if (Mask8.Width != Template8.Width || Mask8.Height != Template8.Height)
                {
                    Areas = new AreaInfo[0];
                    LastError = "遮罩图片和模板图片尺寸必须相同";
                    return false;
                }
            }
            const int nBuffSize = 1024;
            float[] Buff = new float[nBuffSize];
            int nCount = 0;

            BitmapData Gray8Data = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
            BitmapData Template8Data = Template8.LockBits(new Rectangle(0, 0, Template8.Width, Template8.Height), ImageLockMode.ReadWrite, Template8.PixelFormat);
            // The mask is locked only around the call that uses it; without a mask, a zero pointer
            // goes in its place.
            if (Mask8 != null)
            {
                BitmapData Mask8Data = Mask8.LockBits(new Rectangle(0, 0, Mask8.Width, Mask8.Height), ImageLockMode.ReadWrite, Mask8.PixelFormat);
                nCount = analyseAreaWithFindMarkDll(Gray8Data.Scan0, Gray8Data.Width, Gray8Data.Stride, Gray8Data.Height,
                    Template8Data.Scan0, Mask8Data.Scan0, Template8Data.Width, Template8Data.Stride, Template8Data.Height,
                    Acc, MinCoef, Rot180, MinDis, ROI.X, ROI.Y, ROI.Width, ROI.Height, Buff, nBuffSize);
                Mask8.UnlockBits(Mask8Data);
            }
            else
            {
                nCount = analyseAreaWithFindMarkDll(Gray8Data.Scan0, Gray8Data.Width, Gray8Data.Stride, Gray8Data.Height,
                    Template8Data.Scan0, IntPtr.Zero, Template8Data.Width, Template8Data.Stride, Template8Data.Height,
                    Acc, MinCoef, Rot180, MinDis, ROI.X, ROI.Y, ROI.Width, ROI.Height, Buff, nBuffSize);
            }            
            Gray8.UnlockBits(Gray8Data);
            Template8.UnlockBits(Template8Data);
            
            // Unpacked the same way as in analyseAreaWithWhiteBack, then reordered by rearrange.
            Areas = new AreaInfo[nCount];
            for (int i = 0; i < nCount; i++)
            {
                Areas[i].center.X = Buff[i * 5 + 0];
                Areas[i].center.Y = Buff[i * 5 + 1];
                Areas[i].width = Buff[i * 5 + 2];
                Areas[i].height = Buff[i * 5 + 3];
                Areas[i].angle = Buff[i * 5 + 4];
            }
            rearrange(Areas);
            return true;
        }

        /// <summary>
        /// 从图片中取出一块区域
        /// </summary>
        /// <param name="Gray8">原图</param>
        /// <param name="Area">区域 中心点 宽 高 倾角</param>
        /// <param name="AreaGray8">输出参数 裁出来的区域图</param>
        /// <param name="AreaOffset">校正坐标时调整的偏移</param>
        /// <param name="BackVal">背景填充的值</param>
        /// <returns>执行成功则返回true，否则返回false。可用LastError查看出错原因</returns>
        public bool getArea(Bitmap Gray8, AreaInfo Area, out Bitmap AreaGray8, PointF AreaOffset, byte BackVal = 0, int MarginHer = 0, int MarginVer = 0)
        {
            // Output is set to null first, so a format failure returns false with no bitmap.
            AreaGray8 = null;
            if (Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "图片不是8位灰度";
                return false;
            }
            
            // Output size is the area size plus a margin on each side, truncated to int. For
            // example, width 50.6 with MarginHer 5 gives 60.6, so 60 columns.
            int w = (int)(Area.width + MarginHer * 2), h = (int)(Area.height + MarginVer * 2);
            AreaGray8 = new Bitmap(w, h, PixelFormat.Format8bppIndexed);
            ColorPalette AreaGray8Palette = AreaGray8.Palette;
            for (int i = 0; i < AreaGray8Palette.Entries.Length; i++)
            {
                AreaGray8Palette.Entries[i] = Color.FromArgb(i, i, i);
            }
            AreaGray8.Palette = AreaGray8Palette;

            BitmapData Gray8Data = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
            BitmapData AreaGray8Data = AreaGray8.LockBits(new Rectangle(0, 0, AreaGray8.Width, AreaGray8.Height), ImageLockMode.ReadWrite, AreaGray8.PixelFormat);
            // The center is shifted by AreaOffset before it is passed; the angle is passed
            // unchanged and BackVal as the single background byte.
            getAreaDll(Gray8Data.Scan0, Gray8Data.Width, Gray8Data.Stride, Gray8Data.Height, AreaGray8Data.Scan0, AreaGray8Data.Width, AreaGray8Data.Stride, AreaGray8Data.Height,
                 Area.center.X + AreaOffset.X, Area.center.Y + AreaOffset.Y, Area.angle, BackVal);
            Gray8.UnlockBits(Gray8Data);
            AreaGray8.UnlockBits(AreaGray8Data);

            return true;
        }
      
        /// <summary>
        /// 判断是否超出对应方向的边界
        /// </summary>
        /// <param name="Gray8">灰度图</param>
        /// <param name="BackVal">背景值</param>
        /// <param name="Type">上下左右之一</param>
        /// <returns>超出则返回true，否则返回false</returns>
        public bool IsOutRange(Bitmap Gray8, int BackVal, OutRangeType Type)
        {            
            // Locks the whole image with its own pixel format and passes the enum's numeric value,
            // 0 to 3, as nType. The bits are unlocked before the result is returned.
            BitmapData Data = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
            Boolean IsOut = IsOutRange(Data.Scan0, Data.Width, Data.Stride, Data.Height, BackVal, (int)Type);
            Gray8.UnlockBits(Data);

            return IsOut;
        }

        /// <summary>
        /// 带种子的区域生长 可用来除去电晕
        /// </summary>
        /// <param name="Gray8">图片</param>
        /// <param name="Flag8">输出参数 分割后的结果 用数组表达</param>
        /// <param name="Seeds">种子 含点坐标x,y和ID号</param>
        /// <param name="ErodeTimes">腐蚀次数 先进行腐蚀 再分析</param>
        /// <returns>执行成功则返回true，否则返回false。可用LastError查看出错原因</returns>
        public bool segment(Bitmap Gray8, out Bitmap Flag8, Seed[] Seeds, int ErodeTimes)
        {
            // Output is null if the format check fails.
            Flag8 = null;
            if (Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "图片不是8位灰度";
                return false;
            }

            // Flag8 has Gray8's size and is written by the native call, so its pixels carry the
            // segmentation result.
            Flag8 = new Bitmap(Gray8.Width, Gray8.Height, PixelFormat.Format8bppIndexed);
            ColorPalette Flag8Palette = Flag8.Palette;
            for (int i = 0; i < Flag8Palette.Entries.Length; i++)
            {
                Flag8Palette.Entries[i] = Color.FromArgb(i, i, i);
            }
            Flag8.Palette = Flag8Palette;

            // Seeds are flattened to x, y, flag triples; for example, seeds (10,20,1) and
            // (50,60,2) become {10,20,1,50,60,2} with a seed count of 2.
            int[] pnSeedsXYI = new int[Seeds.Length * 3];
            for (int i = 0; i < Seeds.Length; i++)
            {
                pnSeedsXYI[i * 3 + 0] = Seeds[i].x;
                pnSeedsXYI[i * 3 + 1] = Seeds[i].y;
                pnSeedsXYI[i * 3 + 2] = Seeds[i].flag;
            }

            BitmapData Gray8Data = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
            BitmapData Flag8Data = Flag8.LockBits(new Rectangle(0, 0, Flag8.Width, Flag8.Height), ImageLockMode.ReadWrite, Flag8.PixelFormat);                      
            
            // Flag8 is passed with Gray8's width, stride and height, which match because both are
            // 8bpp images of equal size.
            segmentDll(Gray8Data.Scan0, Flag8Data.Scan0, Gray8Data.Width, Gray8Data.Stride, Gray8Data.Height, pnSeedsXYI, Seeds.Length, ErodeTimes);

            Gray8.UnlockBits(Gray8Data);
            Flag8.UnlockBits(Flag8Data);

            return true;
        }

        /// <summary>
        /// 带种子的区域生长 可用来除去电晕
        /// </summary>
        /// <param name="Gray8">图片</param>
        /// <param name="Flag8">输出参数 分割后的结果 用数组表达</param>
        /// <param name="Seeds">种子 含点坐标x,y和ID号</param>
        /// <param name="ErodeTimes">腐蚀次数 先进行腐蚀 再分析</param>
        /// <returns>执行成功则返回true，否则返回false。可用LastError查看出错原因</returns>
        public bool segment2(Bitmap Gray8, out Bitmap Flag8, Seed[] Seeds, int ErodeTimes)
        {
            // Shares every step with segment; only the native routine differs.
            Flag8 = null;
            if (Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "图片不是8位灰度";
                return false;
            }

            Flag8 = new Bitmap(Gray8.Width, Gray8.Height, PixelFormat.Format8bppIndexed);
            ColorPalette Flag8Palette = Flag8.Palette;
            for (int i = 0; i < Flag8Palette.Entries.Length; i++)
            {
                Flag8Palette.Entries[i] = Color.FromArgb(i, i, i);
            }
            Flag8.Palette = Flag8Palette;

            int[] pnSeedsXYI = new int[Seeds.Length * 3];
            for (int i = 0; i < Seeds.Length; i++)
            {
                pnSeedsXYI[i * 3 + 0] = Seeds[i].x;
                pnSeedsXYI[i * 3 + 1] = Seeds[i].y;
                pnSeedsXYI[i * 3 + 2] = Seeds[i].flag;
            }

            BitmapData Gray8Data = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
            BitmapData Flag8Data = Flag8.LockBits(new Rectangle(0, 0, Flag8.Width, Flag8.Height), ImageLockMode.ReadWrite, Flag8.PixelFormat);

            segment2Dll(Gray8Data.Scan0, Flag8Data.Scan0, Gray8Data.Width, Gray8Data.Stride, Gray8Data.Height, pnSeedsXYI, Seeds.Length, ErodeTimes);

            Gray8.UnlockBits(Gray8Data);
            Flag8.UnlockBits(Flag8Data);

            return true;
        }

        /// <summary>
        /// 调用分析分割结果，并得到分割后的某个部分的掩码
        /// </summary>
        /// <param name="Flag8">分割结果</param>
        /// <param name="Mask8">输出参数 掩码</param>
        /// <param name="Flag">输入参数 要取出来的部分</param>
        /// <returns>执行成功则返回true，否则返回false。可用LastError查看出错原因</returns>
        public bool getSegmentPart(Bitmap Flag8, out Bitmap Mask8, int Flag)
        {
            Mask8 = null;
            if (Flag8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "图片不是8位灰度";
                return false;
            }

            // Mask8 matches Flag8 in size, and the native call writes the part for the requested
            // Flag into it.
            Mask8 = new Bitmap(Flag8.Width, Flag8.Height, PixelFormat.Format8bppIndexed);
            ColorPalette Mask8Palette = Mask8.Palette;
            for (int i = 0; i < Mask8Palette.Entries.Length; i++)
            {
                Mask8Palette.Entries[i] = Color.FromArgb(i, i, i);
            }
            Mask8.Palette = Mask8Palette;

            BitmapData Flag8Data = Flag8.LockBits(new Rectangle(0, 0, Flag8.Width, Flag8.Height), ImageLockMode.ReadWrite, Flag8.PixelFormat);
            BitmapData Mask8Data = Mask8.LockBits(new Rectangle(0, 0, Mask8.Width, Mask8.Height), ImageLockMode.ReadWrite, Mask8.PixelFormat);

            getSegmentPartDll(Flag8Data.Scan0, Mask8Data.Scan0, Flag8Data.Width, Flag8Data.Stride, Flag8Data.Height, Flag);

            Flag8.UnlockBits(Flag8Data);
            Mask8.UnlockBits(Mask8Data);

            return true;            
        }

        /// <summary>
        /// Like getSegmentPart but for several flags at once: each FlagValue becomes a Flag, Value
        /// int pair, handed to the native call together with the pair count.
        /// </summary>
        public bool getSegmentParts(Bitmap Flag8, out Bitmap Mask8, FlagValue[] FlagAndValue)
        {
            Mask8 = null;
            if (Flag8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "图片不是8位灰度";
                return false;
            }

            Mask8 = new Bitmap(Flag8.Width, Flag8.Height, PixelFormat.Format8bppIndexed);
            ColorPalette Mask8Palette = Mask8.Palette;
            for (int i = 0; i < Mask8Palette.Entries.Length; i++)
            {
                Mask8Palette.Entries[i] = Color.FromArgb(i, i, i);
            }
            Mask8.Palette = Mask8Palette;

            // For example, {Flag 1, Value 255} and {Flag 2, Value 128} become {1, 255, 2, 128}
            // with a pair count of 2.
            int[] FlagAndValueInt = new int[FlagAndValue.Length * 2];
            for (int i = 0; i < FlagAndValue.Length; i++)
            {
                FlagAndValueInt[i * 2 + 0] = FlagAndValue[i].Flag;
                FlagAndValueInt[i * 2 + 1] = FlagAndValue[i].Value;
            }

            BitmapData Flag8Data = Flag8.LockBits(new Rectangle(0, 0, Flag8.Width, Flag8.Height), ImageLockMode.ReadWrite, Flag8.PixelFormat);
            BitmapData Mask8Data = Mask8.LockBits(new Rectangle(0, 0, Mask8.Width, Mask8.Height), ImageLockMode.ReadWrite, Mask8.PixelFormat);

            getSegmentPartsDll(Flag8Data.Scan0, Mask8Data.Scan0, Flag8Data.Width, Flag8Data.Stride, Flag8Data.Height, FlagAndValueInt, FlagAndValue.Length);

            Flag8.UnlockBits(Flag8Data);
            Mask8.UnlockBits(Mask8Data);

            return true;
        }

        /// <summary>
        /// 边界wid个像素点，内部erotime次腐蚀
        /// </summary>
        /// <param name="Mask8">掩膜</param>
        /// <param name="SmoothBorderWidth">边界平滑</param>
        /// <param name="ErodeTimes">腐蚀次数</param>
        /// <returns>执行成功则返回true，否则返回false。可用LastError查看出错原因</returns>
        public bool adjustMask(Bitmap Mask8, int SmoothBorderWidth, int ErodeTimes)
        {
            if (Mask8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "图片不是8位灰度";
                return false;
            }

            // Works in place on Mask8; nothing new is allocated.
            BitmapData Mask8Data = Mask8.LockBits(new Rectangle(0, 0, Mask8.Width, Mask8.Height), ImageLockMode.ReadWrite, Mask8.PixelFormat);
            adjustMaskDll(Mask8Data.Scan0, Mask8Data.Width, Mask8Data.Stride, Mask8Data.Height, SmoothBorderWidth, ErodeTimes);
            Mask8.UnlockBits(Mask8Data);

            return true;
        }

        /// <summary>
        /// Returns -1 for a wrong pixel format; otherwise it returns the native result unchanged.
        /// </summary>
        public int getWorkpiecePosition(Bitmap Gray8, int MinArea, int Thresh)
        {            
            if (Gray8.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                LastError = "图片不是8位灰度";
                return -1;
            }

            BitmapData Gray8Data = Gray8.LockBits(new Rectangle(0, 0, Gray8.Width, Gray8.Height), ImageLockMode.ReadWrite, Gray8.PixelFormat);
            // Resolves to the native overload because its first argument is an IntPtr rather than
            // a Bitmap.
            int nRetCode = getWorkpiecePosition(Gray8Data.Scan0, Gray8Data.Width, Gray8Data.Stride, Gray8Data.Height, MinArea, Thresh);
            Gray8.UnlockBits(Gray8Data);

            return nRetCode;
        }

        /// <summary>
        /// Passes several equally sized 8-bit images to the native routine at once and returns its
        /// margin and its horizontal and vertical moves. An empty array returns true with all
        /// outputs zero, before any native call.
        /// </summary>
        public bool getRepositionInfo(Bitmap[] Bmps, float MMPerPix, out int Margin,
            out float MoveHerMM, out float MoveVerMM)            
        {
            MoveHerMM = 0;
            MoveVerMM = 0;
            Margin = 0;
            
            if (Bmps.Length == 0)
            {
                return true;
            }
            // Every image is format-checked before any is locked, so a failure leaves them all
            // unlocked.
            for (int i = 0; i < Bmps.Length; i++)
            {
                if (Bmps[i].PixelFormat != PixelFormat.Format8bppIndexed)
                {
                    LastError = "图片非8位灰度图片";
                    return false;
                }
            }
            // All sizes must equal the first image's, because only Data[0]'s width, stride and
            // height are passed for the whole set.
            for (int i = 1; i < Bmps.Length; i++)
            {
                if (Bmps[i].Width != Bmps[0].Width || Bmps[i].Height != Bmps[0].Height)
                {
                    LastError = "两图像尺寸必须相同.";
                    return false;
                }
            }

            BitmapData[] Data = new BitmapData[Bmps.Length];
            IntPtr[] ScanBuffers = new IntPtr[Bmps.Length];
            // Every bitmap stays locked until the native call returns, since that call reads
            // through the collected Scan0 pointers.
            for (int i = 0; i < Bmps.Length; i++)
            {
                Data[i] = Bmps[i].LockBits(new Rectangle(0, 0, Bmps[i].Width, Bmps[i].Height), ImageLockMode.ReadWrite, Bmps[i].PixelFormat);
                ScanBuffers[i] = Data[i].Scan0;
            }

            getRepositionInfo(ScanBuffers, Data[0].Width, Data[0].Stride, Data[0].Height, ScanBuffers.Length, MMPerPix,
                ref Margin, ref MoveHerMM, ref MoveVerMM);
            
            for (int i = 0; i < Bmps.Length; i++)
            {
                Bmps[i].UnlockBits(Data[i]);
            }
            
            return true;
        }

        /// <summary>
        /// Computes the same outputs from four quadrilaterals of corners instead of from images.
        /// Each array needs at least four points, and only the first four are read. The edges
        /// common to all four quads are collected and passed to the native routine with the image
        /// size.
        /// </summary>
        public void getRepositionInfo(PointF[] bmp1_verts4p, PointF[] bmp2_verts4p, PointF[] bmp3_verts4p, PointF[] bmp4_verts4p,
            int Width, int Height, float MMPerPix,
           out int Margin, out float MoveHerMM, out float MoveVerMM)
        {            
            MoveHerMM = 0;
            MoveVerMM = 0;
            Margin = 0;

            // Each quad's center is the plain mean of its four corners.
            float centerx1 = 0, centery1 = 0, centerx2 = 0, centery2 = 0, centerx3 = 0, centery3 = 0, centerx4 = 0, centery4 = 0;

            for (int i = 0; i < 4; i++)
            {
                centerx1 += bmp1_verts4p[i].X;
                centery1 += bmp1_verts4p[i].Y;

                centerx2 += bmp2_verts4p[i].X;
                centery2 += bmp2_verts4p[i].Y;

                centerx3 += bmp3_verts4p[i].X;
                centery3 += bmp3_verts4p[i].Y;

                centerx4 += bmp4_verts4p[i].X;
                centery4 += bmp4_verts4p[i].Y;
            }
            centerx1 /= 4;
            centery1 /= 4;

            centerx2 /= 4;
            centery2 /= 4;

            centerx3 /= 4;
            centery3 /= 4;

            centerx4 /= 4;
            centery4 /= 4;
            
            // Start values lie outside the image (Height + 1, -1, -1, Width + 1), so the first
            // qualifying corner from any quad replaces each one.
            float[] pfUDLR_4F = new float[4];
            pfUDLR_4F[0] = Height + 1;
            pfUDLR_4F[1] = -1;
            pfUDLR_4F[2] = -1;
            pfUDLR_4F[3] = Width + 1;

            // Each corner is split by its own quad's center. An X above the center keeps the
            // smallest such X in [3], otherwise the largest X goes to [2]; a Y above the center
            // keeps the smallest Y in [0], otherwise the largest Y goes to [1]. For example,
            // corners (10,20), (110,22), (108,120), (12,118) have center (60,70) and give [3]=108,
            // [2]=12, [0]=118, [1]=22.
            for (int i = 0; i < 4; i++)
            {
                if (bmp1_verts4p[i].X > centerx1)  //右 
                {
                    if (bmp1_verts4p[i].X < pfUDLR_4F[3])
                        pfUDLR_4F[3] = bmp1_verts4p[i].X;       //right
                }
                else
                {
                    if (bmp1_verts4p[i].X > pfUDLR_4F[2])
                        pfUDLR_4F[2] = bmp1_verts4p[i].X;       //left
                }

                if (bmp1_verts4p[i].Y > centery1)  //下
                {
                    if (bmp1_verts4p[i].Y < pfUDLR_4F[0])
                        pfUDLR_4F[0] = bmp1_verts4p[i].Y;      //up
                }
                else
                {
                    if (bmp1_verts4p[i].Y > pfUDLR_4F[1])
                        pfUDLR_4F[1] = bmp1_verts4p[i].Y;      //down
                }

                if (bmp2_verts4p[i].X > centerx2)  //右 
                {
                    if (bmp2_verts4p[i].X < pfUDLR_4F[3])
                        pfUDLR_4F[3] = bmp2_verts4p[i].X;       //right
                }
                else
                {
                    if (bmp2_verts4p[i].X > pfUDLR_4F[2])
                        pfUDLR_4F[2] = bmp2_verts4p[i].X;       //left
                }

                if (bmp2_verts4p[i].Y > centery2)  //下
                {
                    if (bmp2_verts4p[i].Y < pfUDLR_4F[0])
                        pfUDLR_4F[0] = bmp2_verts4p[i].Y;      //up
                }
                else
                {
                    if (bmp2_verts4p[i].Y > pfUDLR_4F[1])
                        pfUDLR_4F[1] = bmp2_verts4p[i].Y;      //down
                }

                if (bmp3_verts4p[i].X > centerx3)  //右 
                {
                    if (bmp3_verts4p[i].X < pfUDLR_4F[3])
                        pfUDLR_4F[3] = bmp3_verts4p[i].X;       //right
                }
                else
                {
                    if (bmp3_verts4p[i].X > pfUDLR_4F[2])
                        pfUDLR_4F[2] = bmp3_verts4p[i].X;       //left
                }

                if (bmp3_verts4p[i].Y > centery3)  //下
                {
                    if (bmp3_verts4p[i].Y < pfUDLR_4F[0])
                        pfUDLR_4F[0] = bmp3_verts4p[i].Y;      //up
                }
                else
                {
                    if (bmp3_verts4p[i].Y > pfUDLR_4F[1])
                        pfUDLR_4F[1] = bmp3_verts4p[i].Y;      //down
                }

                if (bmp4_verts4p[i].X > centerx4)  //右 
                {
                    if (bmp4_verts4p[i].X < pfUDLR_4F[3])
                        pfUDLR_4F[3] = bmp4_verts4p[i].X;       //right
                }
                else
                {
                    if (bmp4_verts4p[i].X > pfUDLR_4F[2])
                        pfUDLR_4F[2] = bmp4_verts4p[i].X;       //left
                }

                if (bmp4_verts4p[i].Y > centery4)  //下
                {
                    if (bmp4_verts4p[i].Y < pfUDLR_4F[0])
                        pfUDLR_4F[0] = bmp4_verts4p[i].Y;      //up
                }
                else
                {
                    if (bmp4_verts4p[i].Y > pfUDLR_4F[1])
                        pfUDLR_4F[1] = bmp4_verts4p[i].Y;      //down
                }
            }
            
            // Results come back through the ref arguments, which were zeroed at the start.
            getRepositionInfo1(pfUDLR_4F, Width, Height, MMPerPix,
                ref Margin, ref MoveHerMM, ref MoveVerMM);            
        }

        #region 构造函数及单件实例访问
        /// <summary>
        /// Created once when the type initialises; Instance always returns this object.
        /// </summary>
        private static Environment s_This = new Environment();
        /// <summary>
        /// Protected, so outside code goes through Instance; it resets the static LastError to an
        /// empty string.
        /// </summary>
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

        private static object s_pcLockerForIns = new object();
        #endregion
    }
}
