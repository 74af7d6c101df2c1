/*
 * Builds integer point outlines for ROI shapes: rotated rectangles, circles, rotated ellipses and
 * annular sectors. Rectangle and ellipse offsets are computed around the origin in float, turned
 * by Geometry.rotateVector2D and then moved to the centre. Sector arcs are sampled straight from
 * their angles and never rotated. Every point passes through ToPoint, which rounds to whole
 * pixels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace CommonFunc
{
    /// <summary>
    /// 生成ROI轮廓点，角度单位为度（图像坐标系中顺时针为正）
    /// </summary>
    public static class CreateROI
    {
        /// <summary>
        /// 旋转矩形的四个角点：左上、右上、右下、左下
        /// </summary>
        public static Point[] createRect(float centerX, float centerY, float width, float height, float angle)
        {
            // Corners lie around the origin in the order top-left, top-right, bottom-right,
            // bottom-left before rotation; width 10 and height 4 give (-5,-2), (5,-2), (5,2),
            // (-5,2).
            var corners = new[]
            {
                new PointF(-width / 2, -height / 2),
                new PointF(width / 2, -height / 2),
                new PointF(width / 2, height / 2),
                new PointF(-width / 2, height / 2),
            };
            var points = new Point[corners.Length];
            for (int i = 0; i < corners.Length; i++)
            {
                var x = corners[i].X;
                var y = corners[i].Y;
                Geometry.rotateVector2D(ref x, ref y, angle);
                // Each corner is rounded on its own, so after rotation opposite sides can differ
                // by a pixel.
                points[i] = ToPoint(centerX + x, centerY + y);
            }
            return points;
        }

        /// <summary>
        /// 圆周上均匀分布的pointsNumber个点
        /// </summary>
        public static Point[] createCircle(float centerX, float centerY, float radius, int pointsNumber)
        {
            return createEllipse(centerX, centerY, radius, radius, 0, pointsNumber);
        }

        /// <summary>
        /// 旋转椭圆上均匀分布的pointsNumber个点，a、b为两个半轴长
        /// </summary>
        public static Point[] createEllipse(float centerX, float centerY, float a, float b, float angle, int pointsNumber)
        {
            // A count of 0 gives an empty outline, and a negative count throws here.
            var points = new Point[pointsNumber];
            for (int i = 0; i < pointsNumber; i++)
            {
                // The angle steps by 360/n degrees from 0, the +a end of the x axis. The loop
                // stops one step before closing, e.g. n = 4 gives 0, 90, 180 and 270 degrees.
                var t = 2 * Math.PI * i / pointsNumber;
                var x = (float)(a * Math.Cos(t));
                var y = (float)(b * Math.Sin(t));
                Geometry.rotateVector2D(ref x, ref y, angle);
                points[i] = ToPoint(centerX + x, centerY + y);
            }
            return points;
        }

        /// <summary>
        /// 扇环轮廓：外圆弧从起始角到结束角，再沿内圆弧返回；内半径为0时回到圆心
        /// </summary>
        public static Point[] createSector(float centerX, float centerY, float innerRadius, float outerRadius,
            float startAngle, float endAngle, int pointsNumber)
        {
            var points = new List<Point>();
            // The outer arc runs start to end and the inner arc runs end to start, so the points
            // form one loop that does not cross itself.
            AddArc(points, centerX, centerY, outerRadius, startAngle, endAngle, pointsNumber);
            if (innerRadius > 0)
            {
                AddArc(points, centerX, centerY, innerRadius, endAngle, startAngle, pointsNumber);
            }
            else
            {
                // An inner radius of 0 or less closes the outline through the centre, which gives
                // a pie slice.
                points.Add(ToPoint(centerX, centerY));
            }
            return points.ToArray();
        }

        private static void AddArc(List<Point> points, float centerX, float centerY, float radius,
            float fromAngle, float toAngle, int pointsNumber)
        {
            // At least two points, so both end angles are included and count - 1 is never zero.
            // Start 0, end 90 and 3 points give 0, 45 and 90 degrees.
            var count = Math.Max(pointsNumber, 2);
            for (int i = 0; i < count; i++)
            {
                var degree = fromAngle + (toAngle - fromAngle) * i / (count - 1);
                var radian = degree * Math.PI / 180;
                points.Add(ToPoint(centerX + (float)(radius * Math.Cos(radian)), centerY + (float)(radius * Math.Sin(radian))));
            }
        }

        private static Point ToPoint(float x, float y)
        {
            // Math.Round rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
            return new Point((int)Math.Round(x), (int)Math.Round(y));
        }
    }
}
