/*
 * Measures how well a set of 2D points fits a circle or a line, and finds the points farthest from
 * and nearest to a line. A line is passed as an array whose first two elements are its two
 * defining points, and DistanceUtility supplies the point-to-line distances and the feet of the
 * perpendiculars.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SysaLix.Geometry
{
    public class OtherUtility
    {
        /// <summary>
        /// 计算分布在圆心周围的点到这个圆的均方误差
        /// </summary>
        /// <param name="center"> 圆心 </param>
        /// <param name="radius"> 半径 </param>
        /// <param name="points"> 要计算的点 </param>
        /// <returns> 点到圆的距离的平方的平均值 </returns>
        public static double GetMeanSquaredError4Circle(System.Drawing.PointF center, double radius, System.Drawing.PointF[] points)
        {
            // Each term is the expansion of (d - r)^2, where d is the point's distance to the
            // center: d^2 + r^2 - 2dr. A point 3 from the center of a radius-5 circle contributes
            // 9 + 25 - 30 = 4. An empty array makes Average throw InvalidOperationException.
            var v = points.Average(x =>
            {
                return Math.Pow(center.X - x.X, 2) + Math.Pow(center.Y - x.Y, 2) + Math.Pow(radius, 2) - 2 * Math.Sqrt(Math.Pow(center.X - x.X, 2) + Math.Pow(center.Y - x.Y, 2)) * radius;
            });

            return v;
        }
        /// <summary>
        /// 计算分布在直线周围的点到这条直线的均方误差
        /// </summary>
        /// <param name="line"> 线 </param>
        /// <param name="points"> 要计算的点 </param>
        /// <returns> 平均平方误差 </returns>
        public static double GetMeanSquaredError4Line(System.Drawing.PointF[] line, System.Drawing.PointF[] points)
        {
            return points.Average(x =>
            {
                return Math.Pow(DistanceUtility.GetDistance4Point2Line(x, line[0], line[1]), 2);
            });
        }

        /// <summary>
        /// Holds one point's result against a line: its position in the input array, the point
        /// itself, its distance, and in Petal the foot of its perpendicular returned by
        /// GetDistanceAndPedal4Point2Line.
        /// </summary>
        public struct PointToLine
        {
            public int Index { get; set; }

            public System.Drawing.PointF Point { get; set; }

            public System.Drawing.PointF Petal { get; set; }

            public double Distance { get; set; }
        }

        /// <summary>
        /// 求点集到直线的距离的最大值和最小值
        /// </summary>
        /// <param name="line"> 直线 </param>
        /// <param name="points"> 顶点集 </param>
        /// <returns> 数组中两个值，一个是最大值，一个是最小值 </returns>
        public static PointToLine[] GetMaxAndMinPointToLine(System.Drawing.PointF[] line, System.Drawing.PointF[] points)
        {
            // Null or empty input returns null rather than a two-element array.
            if (points == null || points.Length == 0)
            {
                return null;
            }
            List<PointToLine> pts = new List<PointToLine>();
            for (int i = 0; i < points.Length; i++)
            {
                System.Drawing.PointF point = points[i];

                var distance = DistanceUtility.GetDistanceAndPedal4Point2Line(point, line[0], line[1], out System.Drawing.PointF pedalPoint);

                pts.Add(new PointToLine()
                {
                    Index = i,

                    Point = point,

                    Distance = distance,

                    Petal = pedalPoint
                });
            }
            // OrderBy and OrderByDescending are stable sorts, so among equal distances the
            // earliest input index wins. The result is [farthest, nearest], and with a single
            // point both entries are that point.
            var max = pts.OrderByDescending(x => x.Distance).FirstOrDefault();
            var min = pts.OrderBy(x => x.Distance).FirstOrDefault();
            return new PointToLine[] { max, min };
        }
    }
}
