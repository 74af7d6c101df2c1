/*
 * Default sensor settings: Mono8, 33333 µs exposure, unit gain, gamma and white balance of 1.0 per
 * channel, no white-balance mode, and an empty ROI.
 */
using System.Drawing;

namespace SysaLix.EVSCore.Camera
{
    public class CameraParams
    {
        public string PixelFormat { get; set; } = "Mono8";

        public int ExposureInUs { get; set; } = 33333;

        public float Gain { get; set; } = 1.0f;

        public float[] Gamma { get; set; } = {1.0f, 1.0f, 1.0f};

        public string WhiteBalanceType { get; set; } = BaseCamera.PROPERTY_NONE;

        public float[] WhiteBalance { get; set; } = {1.0f, 1.0f, 1.0f};

        /// <summary>
        /// ROI is a field rather than a property so callers can set ROI.Size in place, as
        /// LocalFileCamera does; a property would hand back a copy of the struct.
        /// </summary>
        public Rectangle ROI = new(0, 0, 0, 0);

        /// <summary>
        /// 数字偏移
        /// </summary>
        public int DigitalShift { get; set; }

        /// <summary>
        /// 左右反转
        /// </summary>
        public bool FlipH { get; set; }

        /// <summary>
        /// 上下反转
        /// </summary>
        public bool FlipV { get; set; }
    }
}
