namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 坐标系转换算法
    /// </summary>
    public abstract class AbstractCoordinateSystemAlgorithmTool : AbstractAlgorithmCanvasTool
    {
        /// <summary>
        /// 坐标系参数
        /// </summary>
        public CoordinateSystemInfo CoordinateSystemInfo { get; set; }

    }
}
