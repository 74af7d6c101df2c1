/*
 * Decides where a point lies relative to a line, ray, segment, triangle or polygon, whether two
 * segments cross, and whether a polygon's vertex list has positive area. The line test is the
 * base: it drops a perpendicular built with VectorUtility.RotateVector and
 * PointUtility.GetIntersection4Lines. The ray test adds a direction check on top of it, and the
 * segment test is two ray tests from opposite ends. Segment crossing and triangle containment use
 * VectorUtility.CrossProduct signs, polygon containment sums angles from
 * AngleUtility.GetAngle4Vector, and orientation reads ShapeUtility.GetArea. The PointF and PointLF
 * overloads copy coordinates into arrays and forward, and nothing is stored between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SysaLix.Geometry
{
    public class PositionUtility
    {
        #region 点与直线的位置关系

        /// <summary>
        /// True when the point lies within Err of the line and is at the start or on the end's side
        /// of it.
        /// </summary>
        public static bool IsPointAtRay(double[] LineStart2F, double[] LineEnd2F, double[] Point2F, double Err)
        {
            // Err acts as a distance from the line here and as a per-axis box around the start
            // below; an Err of 0 makes this always false, because IsPointAtLine compares a
            // non-negative squared length with a strict less-than.
            if (IsPointAtLine(LineStart2F, LineEnd2F, Point2F, Err))
            {
                // A point within Err of the start in both axes counts as on the ray, even though
                // its direction is undefined there.
                if ((Math.Abs(Point2F[0] - LineStart2F[0]) < Err &&
                    Math.Abs(Point2F[1] - LineStart2F[1]) < Err))
                {
                    return true;
                }

                // v1 is the ray direction and v2 runs from the start to the point; for ray
                // (0,0)->(1,0) and point (-2,0) the dot product is -2, so a point behind the start
                // on the same line returns false.
                var v1 = new double[] { LineEnd2F[0] - LineStart2F[0], LineEnd2F[1] - LineStart2F[1] };
                var v2 = new double[] { Point2F[0] - LineStart2F[0], Point2F[1] - LineStart2F[1] };
                // A positive dot product means the point lies ahead of the start along the ray
                // direction.
                if ((v1[0] * v2[0] + v1[1] * v2[1]) > 0)
                {
                    return true;
                }

                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Arguments arrive point first and are forwarded as start, end, point, the order the array
        /// overload expects.
        /// </summary>
        public static bool IsPointAtRay(System.Drawing.PointF point, System.Drawing.PointF rayStart, System.Drawing.PointF rayEnd, double tolerance)
        {
            return IsPointAtRay
            (
                new double[] { rayStart.X, rayStart.Y },
                new double[] { rayEnd.X, rayEnd.Y },
                new double[] { point.X, point.Y },
                tolerance
            );
        }
        public static bool IsPointAtRay(PointLF point, PointLF rayStart, PointLF rayEnd, double tolerance)
        {
            return IsPointAtRay
            (
                new double[] { rayStart.X, rayStart.Y },
                new double[] { rayEnd.X, rayEnd.Y },
                new double[] { point.X, point.Y },
                tolerance
            );
        }

        /// <summary>
        /// A segment is the overlap of the ray from each end toward the other.
        /// </summary>
        public static bool IsPointAtLineSegment(double[] LineStart2F, double[] LineEnd2F, double[] Point2F, double Err)
        {
            // Each ray keeps points at or ahead of its own start, so the conjunction keeps points
            // between the ends plus the Err boxes at both endpoints; for (0,0)-(10,0) and point
            // (12,0), the reversed ray has v1 (-10,0) and v2 (2,0), a dot product of -20, so the
            // result is false.
            return IsPointAtRay(LineStart2F, LineEnd2F, Point2F, Err) && IsPointAtRay(LineEnd2F, LineStart2F, Point2F, Err);
        }

        public static bool IsPointAtLineSegment(System.Drawing.PointF point, System.Drawing.PointF lineStart, System.Drawing.PointF lineEnd, double tolerance)
        {
            return IsPointAtRay
            (
                new double[] { lineStart.X, lineStart.Y },
                new double[] { lineEnd.X, lineEnd.Y },
                new double[] { point.X, point.Y },
                tolerance
            )
            &&
            IsPointAtRay
            (
                new double[] { lineEnd.X, lineEnd.Y },
                new double[] { lineStart.X, lineStart.Y },
                new double[] { point.X, point.Y },
                tolerance
            );
        }

        public static bool IsPointAtLineSegment(PointLF point, PointLF lineStart, PointLF lineEnd, double tolerance)
        {
            return IsPointAtRay
            (
                new double[] { lineStart.X, lineStart.Y },
                new double[] { lineEnd.X, lineEnd.Y },
                new double[] { point.X, point.Y },
                tolerance
            )
            &&
            IsPointAtRay
            (
                new double[] { lineEnd.X, lineEnd.Y },
                new double[] { lineStart.X, lineStart.Y },
                new double[] { point.X, point.Y },
                tolerance
            );
        }

        /// <summary>
        /// Drops a perpendicular from the point to the line and compares squared lengths, which
        /// avoids a square root.
        /// </summary>
        public static bool IsPointAtLine(double[] LineStart2F, double[] LineEnd2F, double[] Point2F, double Err)
        {
            // Only the direction of this vector matters, since it is used to build the
            // perpendicular through the point.
            var newX = LineEnd2F[0] - LineStart2F[0];
            var newY = LineEnd2F[1] - LineStart2F[1];
            // Turns the line direction 90 degrees, so that Point2F to PointEnd crosses the line at
            // right angles.
            VectorUtility.RotateVector(ref newX, ref newY, 90);

            var PointEnd = new double[2] { Point2F[0] + newX, Point2F[1] + newY };

            var InterSec = new double[2];
            // If GetIntersection4Lines finds no intersection, the point is reported as not on the
            // line.
            if (PointUtility.GetIntersection4Lines(LineStart2F, LineEnd2F, Point2F, PointEnd, InterSec))
            {
                // This is the vector from the foot back to the point; for line (0,0)-(10,0), point
                // (5,0.5) and Err 1, the foot is (5,0), Len is 0.25 and 0.25 < 1, so the result is
                // true.
                var V1 = new double[2] { Point2F[0] - InterSec[0], Point2F[1] - InterSec[1] };
                var Len = V1[0] * V1[0] + V1[1] * V1[1];
                if (Len < Err * Err)
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        public static bool IsPointAtLine(System.Drawing.PointF point, System.Drawing.PointF lineStart, System.Drawing.PointF lineEnd, double tolerance)
        {
            return IsPointAtLine
            (
                new double[] { lineStart.X, lineStart.Y },
                new double[] { lineEnd.X, lineEnd.Y },
                new double[] { point.X, point.Y },
                tolerance
            );
        }
        public static bool IsPointAtLine(PointLF point, PointLF lineStart, PointLF lineEnd, double tolerance)
        {
            return IsPointAtLine
            (
                new double[] { lineStart.X, lineStart.Y },
                new double[] { lineEnd.X, lineEnd.Y },
                new double[] { point.X, point.Y },
                tolerance
            );
        }

        #endregion

        #region 线段与直线的位置关系

        //快速排斥 + 跨立实验
        public static bool IsLineSegmentsIntersected(double[] LineStart2F1, double[] LineEnd2F1, double[] LineStart2F2, double[] LineEnd2F2)
        {
            double ax = LineStart2F1[0], ay = LineStart2F1[1];
            double bx = LineEnd2F1[0], by = LineEnd2F1[1];
            double cx = LineStart2F2[0], cy = LineStart2F2[1];
            double dx = LineEnd2F2[0], dy = LineEnd2F2[1];
            // The first four conditions reject pairs whose bounding boxes miss each other on x or
            // y. The last two require C and D to straddle or touch line AB, and A and B to
            // straddle or touch line CD. With >= 0, touching endpoints count, and for collinear
            // segments every cross product is 0, so the boxes alone decide. For (0,0)-(2,2) and
            // (0,2)-(2,0) both products are 16, so the result is true.
            return ((Math.Max(ax, bx) >= Math.Min(cx, dx)) &&
                (Math.Max(cx, dx) >= Math.Min(ax, bx)) &&
                (Math.Max(ay, by) >= Math.Min(cy, dy)) &&
                (Math.Max(cy, dy) >= Math.Min(ay, by)) &&
                (VectorUtility.CrossProduct(cx - ax, cy - ay, bx - ax, by - ay) * VectorUtility.CrossProduct(bx - ax, by - ay, dx - ax, dy - ay) >= 0) &&
                (VectorUtility.CrossProduct(ax - cx, ay - cy, dx - cx, dy - cy) * VectorUtility.CrossProduct(dx - cx, dy - cy, bx - cx, by - cy) >= 0));
        }

        public static bool IsLineSegmentsIntersected(System.Drawing.PointF LineStart1, System.Drawing.PointF LineEnd1, System.Drawing.PointF LineStart2, System.Drawing.PointF LineEnd2)
        {
            // Float coordinates widen to double before the shared test.
            var newlineStart1 = new double[] { LineStart1.X, LineStart1.Y };
            var newlineEnd1 = new double[] { LineEnd1.X, LineEnd1.Y };
            var newlineStart2 = new double[] { LineStart2.X, LineStart2.Y };
            var newlineEnd2 = new double[] { LineEnd2.X, LineEnd2.Y };

            return IsLineSegmentsIntersected(newlineStart1, newlineEnd1, newlineStart2, newlineEnd2);
        }

        public static bool IsLineSegmentsIntersected(PointLF LineStart1, PointLF LineEnd1, PointLF LineStart2, PointLF LineEnd2)
        {
            var newlineStart1 = new double[] { LineStart1.X, LineStart1.Y };
            var newlineEnd1 = new double[] { LineEnd1.X, LineEnd1.Y };
            var newlineStart2 = new double[] { LineStart2.X, LineStart2.Y };
            var newlineEnd2 = new double[] { LineEnd2.X, LineEnd2.Y };

            return IsLineSegmentsIntersected(newlineStart1, newlineEnd1, newlineStart2, newlineEnd2);
        }

        #endregion

        #region 点与三角形的位置关系
        /// <summary>
        /// The point is inside when all three edge cross products share a sign. Checking both signs
        /// accepts either vertex order, and a zero lets points on an edge count.
        /// </summary>
        public static bool IsPointInTriangle(double[] Point2F, double[] Vert2F1, double[] Vert2F2, double[] Vert2F3)
        {
            // Each value crosses an edge with the vector from that edge's first vertex to the
            // point, so its sign tells the side of that edge; triangle (0,0),(4,0),(0,4) with
            // point (1,1) gives 4, 8 and 4.
            double v13 = VectorUtility.CrossProduct(Vert2F2[0] - Vert2F1[0], Vert2F2[1] - Vert2F1[1], Point2F[0] - Vert2F1[0], Point2F[1] - Vert2F1[1]);
            double v23 = VectorUtility.CrossProduct(Vert2F3[0] - Vert2F2[0], Vert2F3[1] - Vert2F2[1], Point2F[0] - Vert2F2[0], Point2F[1] - Vert2F2[1]);
            double v31 = VectorUtility.CrossProduct(Vert2F1[0] - Vert2F3[0], Vert2F1[1] - Vert2F3[1], Point2F[0] - Vert2F3[0], Point2F[1] - Vert2F3[1]);

            if (v13 >= 0 && v23 >= 0 && v31 >= 0)
            {
                return true;
            }

            if (v13 <= 0 && v23 <= 0 && v31 <= 0)
            {
                return true;
            }

            // Mixed signs put the point outside at least one edge; if all three vertices coincide,
            // every value is 0 and any point returns true.
            return false;
        }

        public static bool IsPointInTriangle(System.Drawing.PointF point, System.Drawing.PointF p1, System.Drawing.PointF p2, System.Drawing.PointF p3)
        {
            return IsPointInTriangle
            (
                new double[] { point.X, point.Y },
                new double[] { p1.X, p1.Y },
                new double[] { p2.X, p2.Y },
                new double[] { p3.X, p3.Y }
            );
        }

        public static bool IsPointInTriangle(PointLF point, PointLF p1, PointLF p2, PointLF p3)
        {
            return IsPointInTriangle
            (
                new double[] { point.X, point.Y },
                new double[] { p1.X, p1.Y },
                new double[] { p2.X, p2.Y },
                new double[] { p3.X, p3.Y }
            );
        }
        #endregion

        #region 点与多边形的位置关系
        /// <summary>
        /// Vert2Fs holds interleaved x,y pairs, and VertNum is the number of pairs. Fewer than 3
        /// vertices returns false.
        /// </summary>
        public static bool IsPointInPolygon(double[] Point2F, double[] Vert2Fs, int VertNum)
        {
            // VertNum alone sets the loop bound, so Vert2Fs must hold at least 2 * VertNum values
            // or an IndexOutOfRangeException is thrown.
            if (VertNum < 3)
            {
                return false;
            }

            double AngleSum = 0.0;

            for (int i = 0; i < VertNum; i++)
            {
                int PreVertIndex = i;
                // The modulo closes the polygon by pairing the last vertex with the first.
                int NexVertIndex = (i + 1) % VertNum;

                // v1,v2 is the vector from the point to the current vertex and v3,v4 the vector to
                // the next one.
                double v1 = Vert2Fs[PreVertIndex * 2] - Point2F[0];
                double v2 = Vert2Fs[PreVertIndex * 2 + 1] - Point2F[1];
                double v3 = Vert2Fs[NexVertIndex * 2] - Point2F[0];
                double v4 = Vert2Fs[NexVertIndex * 2 + 1] - Point2F[1];

                // Adds up the signed angle each edge subtends at the point.
                AngleSum += AngleUtility.GetAngle4Vector(v1, v2, v3, v4);
            }

            //夹角之和（角度制）明显不为0时，点在多边形内
            if (Math.Abs(AngleSum) > 360 - 0.01)
            {
                // Math.Abs lets both vertex orders pass, and the 0.01 margin below 360 allows for
                // rounding in the summed angles.
                return true;
            }

            return false;
        }

        public static bool IsPointInPolygon(System.Drawing.PointF point, System.Drawing.PointF[] points)
        {
            // A null array returns false instead of throwing, and an empty one reaches the array
            // overload with VertNum 0, which also returns false.
            if (points == null)
            {
                return false;
            }
            // Flattens the points into the interleaved x,y layout the array overload expects.
            List<double> vert2Fs = new List<double>();
            foreach (var item in points)
            {
                vert2Fs.Add(item.X);
                vert2Fs.Add(item.Y);
            }
            // points.Length becomes VertNum, which matches the number of x,y pairs in the
            // flattened list.
            return IsPointInPolygon
            (
                new double[] { point.X, point.Y },
                vert2Fs.ToArray(),
                points.Length
            );
        }

        public static bool IsPointInPolygon(PointLF point, PointLF[] points)
        {
            if (points == null)
            {
                return false;
            }
            List<double> vert2Fs = new List<double>();
            foreach (var item in points)
            {
                vert2Fs.Add(item.X);
                vert2Fs.Add(item.Y);
            }
            return IsPointInPolygon
            (
                new double[] { point.X, point.Y },
                vert2Fs.ToArray(),
                points.Length
            );
        }
        #endregion

        #region 多边形的顶点是否逆时针

        /// <summary>
        /// Uses the sign of ShapeUtility.GetArea. A zero or negative area returns false.
        /// </summary>
        public static bool IsPolygonCountClockwise(double[] Vert2Fs, int VertNum)
        {
            // The answer rests wholly on GetArea's sign; double.Epsilon is the smallest positive
            // double, so in practice any positive area gives true.
            if (ShapeUtility.GetArea(Vert2Fs, VertNum) > double.Epsilon)
            {
                return true;
            }

            return false;
        }


        public static bool IsPolygonCountClockwise(System.Drawing.PointF[] points)
        {
            // Null handling and flattening match IsPointInPolygon, with points.Length supplying
            // VertNum.
            if (points == null)
            {
                return false;
            }
            List<double> vert2Fs = new List<double>();
            foreach (var item in points)
            {
                vert2Fs.Add(item.X);
                vert2Fs.Add(item.Y);
            }
            return IsPolygonCountClockwise
            (
                vert2Fs.ToArray(),
                points.Length
            );
        }

        public static bool IsPolygonCountClockwise(PointLF[] points)
        {
            if (points == null)
            {
                return false;
            }
            List<double> vert2Fs = new List<double>();
            foreach (var item in points)
            {
                vert2Fs.Add(item.X);
                vert2Fs.Add(item.Y);
            }
            return IsPolygonCountClockwise
            (
                vert2Fs.ToArray(),
                points.Length
            );
        }

        #endregion
    }
}
