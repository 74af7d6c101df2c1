/*
 * Provides 2D helpers for points stored as float arrays {x, y}. Distance and rotation widen the
 * floats to double and delegate to SysaLix.Geometry utilities, while the cross product is computed
 * directly in float.
 */
using System;

namespace CommonFunc
{
    /// <summary>
    /// 二维几何计算
    /// </summary>
    public static class Geometry
    {
        /// <summary>
        /// 两点间距离，点为 {x, y}
        /// </summary>
        public static double getDistance(float[] p1, float[] p2)
        {
            return SysaLix.Geometry.DistanceUtility.GetDistance4Point2Point(new double[] { p1[0], p1[1] }, new double[] { p2[0], p2[1] });
        }

        /// <summary>
        /// 以origin为起点的两个向量 (a - origin) 与 (b - origin) 的叉积
        /// </summary>
        public static float CrossProduct(float[] origin, float[] a, float[] b)
        {
            // The sign gives the turn direction. For origin (0,0), a (1,0) and b (0,1) the result
            // is 1*1 - 0*0 = 1, swapping a and b gives -1, and collinear points give 0.
            return (a[0] - origin[0]) * (b[1] - origin[1]) - (a[1] - origin[1]) * (b[0] - origin[0]);
        }

        /// <summary>
        /// 向量旋转，角度单位为度（图像坐标系中顺时针为正）
        /// </summary>
        public static void rotateVector2D(ref float x, ref float y, float angle)
        {
            double dx = x;
            double dy = y;
            SysaLix.Geometry.VectorUtility.RotateVector(ref dx, ref dy, angle);
            x = (float)dx;
            y = (float)dy;
        }
    }
}
