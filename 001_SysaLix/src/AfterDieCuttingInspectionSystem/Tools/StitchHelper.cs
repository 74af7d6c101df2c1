using System.Drawing;

namespace SysaLix.AfterDieCuttingInspectionSystem.Tools
{
    /// <summary>
    /// 拼图辅助：图像坐标与拼接大图坐标之间的变换
    /// </summary>
    public class StitchHelper
    {
        public static StitchHelper Instance { get; } = new StitchHelper();

        private StitchHelper()
        {
        }

        /// <summary>
        /// 把显示图像上的点变换到拼接大图的坐标系。
        /// No stitch calibration is applied yet, so the displayed image is taken as the large
        /// image and the point is returned as it is.
        /// </summary>
        public PointF GetPoint4LargeImage(PointF point)
        {
            return point;
        }
    }
}
