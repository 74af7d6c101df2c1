using System.Drawing;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 颜色拾取信息
    /// </summary>
    public interface IColorPickUpInfo
    {
        /// <summary>
        /// 类型(背景，物体)
        /// </summary>
        int ProcessType { get; set; }

        /// <summary>
        /// 拾取点
        /// </summary>
        PointF PickUpPoint { get; set; }

        /// <summary>
        /// 拾取颜色
        /// </summary>
        Color PickUpPointRGB { get; set; }

        /// <summary>
        /// 偏移量
        /// </summary>
        int Range { get; set; }

        /// <summary>
        /// 相似度
        /// </summary>
        float Sensitivity { get; set; }
    }
}
