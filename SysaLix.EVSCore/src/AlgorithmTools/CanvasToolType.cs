/*
 * Lists the shapes a canvas drawing tool can produce: grasp line, point and circle, plain lines,
 * rectangles, circles, ellipses, crosses, polygons, sectors, rings and text, or None.
 */
using System;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 画布绘制工具类型
    /// </summary>
    public enum CanvasToolType
    {
        None,
        GraspLine,
        GraspPoint,
        GraspCircle,
        Line,
        Rect,
        RectMask,
        RotateRect,
        DirectedRect,
        Circle,
        Ellipse,
        Cross,
        Poly,

        /// <summary>
        /// 绘制矩形环(附带两个边长)
        /// </summary>
        Sector,

        /// <summary>
        /// 绘制矩形环(附带两个半径)
        /// </summary>
        Ring,

        String,
    }
}
