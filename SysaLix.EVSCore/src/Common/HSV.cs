namespace SysaLix.EVSCore.Common
{
    /// <summary>
    /// HSV结构
    /// </summary>
    public struct HSV
    {
        /// <summary>
        /// 色调值
        /// </summary>
        public double Hue;

        /// <summary>
        /// 饱和度
        /// </summary>
        public double Saturation;

        /// <summary>
        /// 亮度值
        /// </summary>
        public double Value;
    }
}
