/*
 * Base for 3D tools that compute against a datum plane, choosing between pixel-averaging and
 * 3D-fit calculation, and releasing the 3D image when images are disposed.
 */
using SysaLix.EVSCore.Camera;

namespace SysaLix.EVSCore.AlgorithmTools
{
    public abstract class AbstractDatumPlaneAlgorithmTool : Abstract3DAlgorithmTool
    {
        /// <summary>
        /// 基准面，对其进行相关的计算
        /// </summary>
        public DatumPlane DatumPlane { get; set; }

        /// <summary>
        /// 0-像素平均值计算，1-3D拟合计算
        /// </summary>
        public int CalculationType { get; set; } = 1;

        /// <summary>
        /// Image3D is released before the base disposal so the 3D buffer goes with the inherited
        /// images.
        /// </summary>
        public override void DisposeImage()
        {
            if (Image3D != null)
            {
                Image3D.Dispose();
            }

            base.DisposeImage();
        }
    }
}
