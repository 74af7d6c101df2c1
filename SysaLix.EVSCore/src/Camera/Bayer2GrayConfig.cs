using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.Common.Property;
using SysaLix.EVSCore.Peripheral;

namespace SysaLix.EVSCore.Camera
{
    /// <summary>
    /// 彩色参数。
    /// </summary>
    public class Bayer2GrayConfig
    {
        /// <summary>
        /// 转为灰度使能开关：默认关。
        /// </summary>
        public bool ApplyBayer2Gray { get; set; }

        /// <summary>
        /// 使用彩色相机是否获取R分量：默认关。
        /// </summary>
        public bool UseChannelR { get; set; }

        /// <summary>
        /// 使用彩色相机是否获取G分量：默认关。
        /// </summary>
        public bool UseChannelG { get; set; }

        /// <summary>
        /// 使用彩色相机是否获取B分量：默认关。
        /// </summary>
        public bool UseChannelB { get; set; }

        /// <summary>
        /// 选取颜色时的计算方式。
        /// </summary>
        public ChannelMixType Type { get; set; }

        /// <summary>
        /// Add sums the chosen channels, while Average divides that sum by the number chosen.
        /// </summary>
        public enum ChannelMixType
        {
            Add,
            Average,
        }
    }
}
