/*
 * Base for position correction tools that carries the correction result and disposes the reference
 * bitmap only when this tool made its own clone of it.
 */
namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 位置矫正算法
    /// </summary>
    public abstract class AbstractPositionCorrectionAlgorithmTool : AbstractAlgorithmCanvasTool
    {
        /// <summary>
        /// 位置补正结果信息
        /// </summary>
        public PositionCorrectionInfo PositionCorrectionInfo { get; set; } = new PositionCorrectionInfo();

        public override void DisposeImage()
        {
            if (DetectionReferenceImage?.BitmapImage != null)
            {//克隆的参考图像
                // The tag marks a clone, so a shared reference image without it is left alive for
                // its other users.
                if (DetectionReferenceImage.BitmapImage.Tag?.ToString() == "ReferenceImageClone")
                {
                    DetectionReferenceImage.BitmapImage?.Dispose();
                }
            }

            base.DisposeImage();
        }
    }
}
