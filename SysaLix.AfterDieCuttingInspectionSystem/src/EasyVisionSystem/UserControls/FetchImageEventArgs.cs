/*
 * Carries the CCD index and camera config index of a grab, plus the captured image when built with
 * three arguments; a handler can set ProcessedImage to change what is shown.
 */
using System;
using System.Drawing;

namespace SysaLix.EasyVisionSystem.UserControls
{
    /// <summary>
    /// 取图事件参数
    /// </summary>
    public class FetchImageEventArgs : EventArgs
    {
        public FetchImageEventArgs(int ccdIndex, int cameraConfigIndex)
        {
            CcdIndex = ccdIndex;
            CameraConfigIndex = cameraConfigIndex;
        }

        /// <summary>
        /// Image is set only here, so it stays null for args raised before a grab.
        /// </summary>
        public FetchImageEventArgs(int ccdIndex, int cameraConfigIndex, Bitmap image)
            : this(ccdIndex, cameraConfigIndex)
        {
            Image = image;
        }

        public int CcdIndex { get; }

        public int CameraConfigIndex { get; }

        /// <summary>
        /// 采集到的图像
        /// </summary>
        public Bitmap Image { get; }

        /// <summary>
        /// 处理后要显示的图像，为空时显示采集到的图像
        /// </summary>
        public Bitmap ProcessedImage { get; set; }
    }
}
