/*
 * Joins the frames of all flows into one 8-bit gray image using each camera's calibration string.
 * The first camera sets the image resolution. Stitch stores the image's physical origin, scale and
 * frame sizes. GetFlowIndex later uses those values to find which camera view holds a point, so it
 * is only meaningful after a successful Stitch.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using SysaLix.AfterDieCuttingInspectionSystem.Setting;
using SysaLix.EVSCore.Common;
using StitchCaller;

namespace SysaLix.AfterDieCuttingInspectionSystem.Tools
{
    /// <summary>
    /// 拼图辅助：按各相机的标定字符串把各图像处理流程的图像拼入大图(工件位置WorkpiecePositions所在的坐标系)，
    /// 以及图像坐标与拼接大图坐标之间的变换
    /// </summary>
    public class StitchHelper
    {
        /// <summary>
        /// Single shared instance; its fields hold the state of the most recent Stitch.
        /// </summary>
        public static StitchHelper Instance { get; } = new StitchHelper();

        /// <summary>
        /// Physical x of the large image's left edge, and the physical y of its top edge in the
        /// next field.
        /// </summary>
        private double _left;
        private double _top;
        /// <summary>
        /// Physical length of one large-image pixel, taken from the first camera.
        /// </summary>
        private double _phyPerPix;
        /// <summary>
        /// Size of each stitched frame; empty before the first Stitch, so GetFlowIndex then returns
        /// -1.
        /// </summary>
        private Size[] _frameSizes = new Size[0];

        private StitchHelper()
        {
        }

        /// <summary>
        /// 最近一次拼图中，大图上的点落在哪个流程(相机)的视野内；都不在时返回-1
        /// </summary>
        public int GetFlowIndex(PointF point)
        {
            var calibrations = SettingManager.ProjectSetting.CalibrationStrings;
            for (int i = 0; i < _frameSizes.Length && i < calibrations.Count; i++)
            {
                // Converts the pixel centre to physical units, with y growing upward. With left
                // 10, top 50 and 0.1 per pixel, point (0,0) gives (10.05, 49.95).
                double x = _left + (point.X + 0.5) * _phyPerPix, y = _top - (point.Y + 0.5) * _phyPerPix;
                // The point must lie within the frame, with half a pixel of tolerance; where views
                // overlap, the lower flow index wins.
                if (StitchArithm.Instance.Physical2Pix(calibrations[i], ref x, ref y)
                    && x >= -0.5 && y >= -0.5 && x <= _frameSizes[i].Width - 0.5 && y <= _frameSizes[i].Height - 0.5)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 把显示图像上的点变换到拼接大图的坐标系。
        /// 检测结果显示的就是拼接大图本身(见Stitch)，所以点不变。
        /// </summary>
        public PointF GetPoint4LargeImage(PointF point)
        {
            return point;
        }

        /// <summary>
        /// 把各流程的图像(序号为流程序号)拼成8位灰度大图。大图覆盖所有相机视野的物理范围，
        /// 分辨率取第一个相机的分辨率，左上角为视野的左上角。
        /// </summary>
        /// <param name="frames">各流程的图像</param>
        /// <param name="error">失败原因</param>
        /// <returns>大图，失败时为null</returns>
        public Bitmap Stitch(Bitmap[] frames, out string error)
        {
            error = null;
            var calibrations = SettingManager.ProjectSetting.CalibrationStrings;
            // Every frame needs a calibration. With 2 calibrations and 3 frames the error names
            // CCD3.
            if (calibrations.Count < frames.Length)
            {
                error = $"CCD{calibrations.Count + 1}没有标定数据，无法拼图";
                return null;
            }

            var stitcher = StitchArithm.Instance;
            // The loop builds the union of all views. top starts at the lowest value and grows
            // because physical y points up.
            double top = double.MinValue, bottom = double.MaxValue, left = double.MaxValue, right = double.MinValue, phyPerPix = 0;
            for (int i = 0; i < frames.Length; i++)
            {
                if (!stitcher.getPhysicalViewRange(calibrations[i], out var t, out var b, out var l, out var r)
                    || (i == 0 && !stitcher.getResolution(calibrations[i], out phyPerPix)))
                {
                    error = $"CCD{i + 1}的标定数据有误:{stitcher.LastError}";
                    return null;
                }
                top = Math.Max(top, t);
                bottom = Math.Min(bottom, b);
                left = Math.Min(left, l);
                right = Math.Max(right, r);
            }

            _left = left;
            _top = top;
            _phyPerPix = phyPerPix;
            _frameSizes = Array.ConvertAll(frames, x => x.Size);
            // Size is the physical span divided by the pixel size; a width of 120 and height of 80
            // at 0.05 give 2400x1600.
            var large = new Bitmap((int)Math.Round((right - left) / phyPerPix), (int)Math.Round((top - bottom) / phyPerPix), PixelFormat.Format8bppIndexed);
            ImageUtility.SetGray8Palette(large);
            stitcher.resetGray8(large);
            for (int i = 0; i < frames.Length; i++)
            {
                // Frames that are not 8-bit are converted into a temporary gray copy, disposed
                // after pasting; 8-bit frames are pasted directly.
                using (var gray = frames[i].Is8Bitmap() ? null : frames[i].CloneAsGray8Bitmap())
                {
                    if (!stitcher.stitchGray2GlobalGray(large, left, top, phyPerPix, true, gray ?? frames[i], calibrations[i], 0))
                    {
                        error = $"CCD{i + 1}拼图失败:{stitcher.LastError}";
                        large.Dispose();
                        return null;
                    }
                }
            }
            return large;
        }
    }
}
