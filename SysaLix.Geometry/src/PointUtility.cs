/*
 * Plane-geometry helpers on raw coordinate arrays and drawing points: intersecting two unbounded
 * lines and laying out a regular polygon's vertices.
 */
using System;

namespace SysaLix.Geometry
{
    public class PointUtility
    {
        /// <summary>
        /// 两条直线（各由两点确定）的交点，平行或重合时返回false
        /// </summary>
        public static bool GetIntersection4Lines(double[] Line1Start2F, double[] Line1End2F, double[] Line2Start2F, double[] Line2End2F, double[] Intersection2F)
        {
            double d1x = Line1End2F[0] - Line1Start2F[0];
            double d1y = Line1End2F[1] - Line1Start2F[1];
            double d2x = Line2End2F[0] - Line2Start2F[0];
            double d2y = Line2End2F[1] - Line2Start2F[1];

            double denominator = VectorUtility.CrossProduct(d1x, d1y, d2x, d2y);
            // Parallel or coincident lines give a zero denominator; only a value below
            // double.Epsilon counts, and Intersection2F is then left unchanged.
            if (Math.Abs(denominator) < double.Epsilon)
            {
                return false;
            }

            double t = VectorUtility.CrossProduct(Line2Start2F[0] - Line1Start2F[0], Line2Start2F[1] - Line1Start2F[1], d2x, d2y) / denominator;
            Intersection2F[0] = Line1Start2F[0] + t * d1x;
            Intersection2F[1] = Line1Start2F[1] + t * d1y;
            return true;
        }

        /// <summary>
        /// 正多边形的顶点，第一个顶点在圆心正上方，按逆时针排列
        /// </summary>
        public static System.Drawing.PointF[] GetRegularPolygonPoints(int sides, double radius, System.Drawing.PointF center)
        {
            var points = new System.Drawing.PointF[sides];
            for (int i = 0; i < sides; i++)
            {
                // The angle starts at −π/2, so vertex 0 is at center.Y − radius, and steps by
                // 2π/sides; sides 0 gives an empty array.
                double angle = -Math.PI / 2 + 2 * Math.PI * i / sides;
                points[i] = new System.Drawing.PointF((float)(center.X + radius * Math.Cos(angle)), (float)(center.Y + radius * Math.Sin(angle)));
            }
            return points;
        }
    }
}
