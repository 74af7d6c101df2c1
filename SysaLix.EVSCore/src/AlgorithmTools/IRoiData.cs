using System.Drawing;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 单个ROI数据
    /// </summary>
    public interface IRoiData
    {
        /// <summary>
        /// 中心坐标
        /// </summary>
        PointF Location { get; set; }
 
        /// <summary>
        /// 宽度
        /// </summary>
        float Width { get; set; }
        /// <summary>
        /// 高度
        /// </summary>
        float Height { get; set; }
        /// <summary>
        /// 角度
        /// </summary>
        float Angle { get; set; }
        /// <summary>
        /// 显示名称
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// 中心X坐标
        /// </summary>
        float CenterX { get; }
        /// <summary>
        /// 中心Y坐标
        /// </summary>
        float CenterY { get; }
        /// <summary>
        /// 左上角坐标
        /// </summary>
        PointF TopLeft { get; }
        
        /// <summary>
        /// 矩形区域
        /// </summary>
        RectangleF Rectangle { get; }
        /// <summary>
        /// 外接矩形区域
        /// </summary>
        RectangleF BoundingBox { get; }
    }

}
