namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// Roi = 0 is the default value. Members are numbered by position.
    /// </summary>
    public enum CanvasToolMode
    {
        /// <summary>
        /// 感兴趣区域ROI
        /// </summary>
        Roi,

        /// <summary>
        /// 掩膜ROI
        /// </summary>
        Mask,

        /// <summary>
        /// 搜索ROI
        /// </summary>
        Search,

        /// <summary>
        /// 结果ROI
        /// </summary>
        Result,
    }
}
