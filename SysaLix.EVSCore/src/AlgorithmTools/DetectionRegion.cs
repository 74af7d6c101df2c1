using SysaLix.EVSCore.GraspRoi;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 检测域
    /// </summary>
    public class DetectionRegion
    {
        /// <summary>
        /// 框选线条数据
        /// </summary>
        public SetRectRoi Region { get; set; }

        /// <summary>
        /// 搜索区域数据
        /// </summary>
        public SetRectRoi Search { get; set; }
    }
}
