/*
 * Computes distances from a point to another point, to a line segment and to an infinite line, and
 * can also return the foot of the perpendicular. The segment and line versions rotate the line
 * direction by 90 degrees with VectorUtility.RotateVector and add it to the point to get a second
 * point. PointUtility.GetIntersection4Lines then finds where that perpendicular crosses the line.
 * The segment version also asks PositionUtility.IsPointAtLineSegment whether the foot lies between
 * the ends. The PointF and PointLF overloads copy coordinates into new 2-element arrays and
 * forward to the double[] versions, and no state is kept between calls.
 */
using System;

namespace SysaLix.Geometry
{
    public class DistanceUtility
    {
        /// <summary>
        /// Euclidean distance between two 2-element points.
        /// </summary>
        public static double GetDistance4Point2Point(double[] Point2F1, double[] Point2F2)
        {
            // Only indexes 0 and 1 are read, so longer arrays are accepted and shorter ones throw
            // IndexOutOfRangeException; for (0,0) and (3,4), x is -3, y is -4 and the result is 5.
            double x = Point2F1[0] - Point2F2[0];
            double y = Point2F1[1] - Point2F2[1];

            return Math.Sqrt(x * x + y * y);
        }
        public static double GetDistance4Point2Point(System.Drawing.PointF p1, System.Drawing.PointF p2)
        {
            // PointF components are float and are widened to double here, so the arithmetic runs
            // in double on float-precision input.
            return GetDistance4Point2Point(new double[] { p1.X, p1.Y }, new double[] { p2.X, p2.Y });
        }
        public static double GetDistance4Point2Point(PointLF p1, PointLF p2)
        {
            // Each PointLF call allocates two fresh arrays before forwarding.
            return GetDistance4Point2Point(new double[] { p1.X, p1.Y }, new double[] { p2.X, p2.Y });
        }

        /// <summary>
        /// Distance to the segment: the perpendicular distance when the foot lands on the segment,
        /// otherwise the distance to the nearer endpoint.
        /// </summary>
        public static double GetDistance4Point2LineSegment(double[] LineStart2F, double[] LineEnd2F, double[] Point2F)
        {
            // The segment direction is turned into a perpendicular and added to the point, so
            // Point2F and PointEnd span the perpendicular through the point; for segment
            // (0,0)-(10,0) and point (5,3), (10,0) rotates to roughly (0,10), PointEnd is about
            // (5,13) and the foot is (5,0).
            var newX = LineEnd2F[0] - LineStart2F[0];
            var newY = LineEnd2F[1] - LineStart2F[1];
            VectorUtility.RotateVector(ref newX, ref newY, 90);

            var PointEnd = new double[2] { Point2F[0] + newX, Point2F[1] + newY };

            var InterSec = new double[2];
            if (PointUtility.GetIntersection4Lines(LineStart2F, LineEnd2F, Point2F, PointEnd, InterSec))
            {
                // The foot is tested against the segment with a fixed tolerance of 0.0001.
                if (PositionUtility.IsPointAtLineSegment(LineStart2F, LineEnd2F, InterSec, .0001f))
                {
                    // The foot lies on the segment, so the answer is the point-to-foot length, 3
                    // in the (5,3) example.
                    var V2 = new double[2] { Point2F[0] - InterSec[0], Point2F[1] - InterSec[1] };
                    return Math.Sqrt(V2[0] * V2[0] + V2[1] * V2[1]);
                }
                else
                {
                    // The foot is outside the segment, so the nearer endpoint is the closest
                    // point; for point (13,4) against (0,0)-(10,0), DPS is about 13.6 and DPE is
                    // 5, so 5 is returned.
                    var VPS = new double[2] { Point2F[0] - LineStart2F[0], Point2F[1] - LineStart2F[1] };
                    var DPS = Math.Sqrt(VPS[0] * VPS[0] + VPS[1] * VPS[1]);
                    var VPE = new double[2] { Point2F[0] - LineEnd2F[0], Point2F[1] - LineEnd2F[1] };
                    var DPE = Math.Sqrt(VPE[0] * VPE[0] + VPE[1] * VPE[1]);

                    // On a tie the end point's distance is returned, which has the same value.
                    if (DPS < DPE)
                    {
                        return DPS;
                    }
                    else
                    {
                        return DPE;
                    }
                }
            }
            // Returns double.MaxValue when no perpendicular intersection is found.
            return double.MaxValue;
        }

        public static double GetDistance4Point2LineSegment(System.Drawing.PointF point, System.Drawing.PointF lineStart, System.Drawing.PointF lineEnd)
        {
            // This overload takes the point first while the array version takes it last, so the
            // call reorders the arguments to start, end, point.
            return GetDistance4Point2LineSegment
            (
                new double[] { lineStart.X, lineStart.Y },
                new double[] { lineEnd.X, lineEnd.Y },
                new double[] { point.X, point.Y }
            );
        }
        public static double GetDistance4Point2LineSegment(PointLF point, PointLF lineStart, PointLF lineEnd)
        {
            return GetDistance4Point2LineSegment
            (
                new double[] { lineStart.X, lineStart.Y },
                new double[] { lineEnd.X, lineEnd.Y },
                new double[] { point.X, point.Y }
            );
        }

        /// <summary>
        /// Perpendicular distance to the infinite line, found as the distance to the foot of the
        /// perpendicular.
        /// </summary>
        public static double GetDistance4Point2Line(double[] afLineStart, double[] afLineEnd, double[] afPoint)
        {
            // Same perpendicular construction as the segment version, but the foot is never
            // checked against the endpoints, so points beyond either end still get their
            // perpendicular distance; line (0,0)-(10,0) and point (13,4) give 4, not 5.
            double x = afLineEnd[0] - afLineStart[0];
            double y = afLineEnd[1] - afLineStart[1];
            VectorUtility.RotateVector(ref x, ref y, 90);

            var PointEnd = new double[2] { afPoint[0] + x, afPoint[1] + y };

            var InterSec = new double[2];
            if (PointUtility.GetIntersection4Lines(afLineStart, afLineEnd, afPoint, PointEnd, InterSec))
            {
                var V1 = new double[2] { afPoint[0] - InterSec[0], afPoint[1] - InterSec[1] };
                return Math.Sqrt(V1[0] * V1[0] + V1[1] * V1[1]);
            }

            // Returns 0 when no intersection is found, which callers cannot tell apart from a
            // point lying on the line.
            return 0;
        }

        public static double GetDistance4Point2Line(System.Drawing.PointF point, System.Drawing.PointF startPoint, System.Drawing.PointF endPoint)
        {
            return GetDistance4Point2Line(new double[] { startPoint.X, startPoint.Y }, new double[] { endPoint.X, endPoint.Y }, new double[] { point.X, point.Y });
        }
        public static double GetDistance4Point2Line(PointLF point, PointLF startPoint, PointLF endPoint)
        {
            return GetDistance4Point2Line(new double[] { startPoint.X, startPoint.Y }, new double[] { endPoint.X, endPoint.Y }, new double[] { point.X, point.Y });
        }

        /// <summary>
        /// Like GetDistance4Point2Line, but the foot is written into the caller's 2-element pedal
        /// array.
        /// </summary>
        public static double GetDistanceAndPedal4Point2Line(double[] afLineStart, double[] afLineEnd, double[] afPoint, double[] pedal)
        {
            // pedal must hold at least two elements; it is passed straight to
            // GetIntersection4Lines as the intersection output, so the foot measured below is left
            // in the caller's array with no temporary copy.
            double x = afLineEnd[0] - afLineStart[0];
            double y = afLineEnd[1] - afLineStart[1];
            VectorUtility.RotateVector(ref x, ref y, 90);

            var PointEnd = new double[2] { afPoint[0] + x, afPoint[1] + y };

            if (PointUtility.GetIntersection4Lines(afLineStart, afLineEnd, afPoint, PointEnd, pedal))
            {
                var V1 = new double[2] { afPoint[0] - pedal[0], afPoint[1] - pedal[1] };
                return Math.Sqrt(V1[0] * V1[0] + V1[1] * V1[1]);
            }
            // Zero is returned when no intersection is reported, the same value a point on the
            // line gives.
            return 0;
        }

        public static double GetDistanceAndPedal4Point2Line(System.Drawing.PointF point, System.Drawing.PointF startPoint, System.Drawing.PointF endPoint, out System.Drawing.PointF pedal)
        {
            // A new zero-filled buffer receives the foot from the array overload before it is
            // turned into the out parameter.
            var pedalArray = new double[2];
            var distance = GetDistanceAndPedal4Point2Line
            (
                new double[] { startPoint.X, startPoint.Y },
                new double[] { endPoint.X, endPoint.Y },
                new double[] { point.X, point.Y },
                pedalArray
            );
            // The foot is narrowed from double to float for PointF.
            pedal = new System.Drawing.PointF((float)pedalArray[0], (float)pedalArray[1]);
            return distance;
        }
        public static double GetDistanceAndPedal4Point2Line(PointLF point, PointLF startPoint, PointLF endPoint, out PointLF pedal)
        {
            var pedalArray = new double[2];
            var distance = GetDistanceAndPedal4Point2Line
            (
                new double[] { startPoint.X, startPoint.Y },
                new double[] { endPoint.X, endPoint.Y },
                new double[] { point.X, point.Y },
                pedalArray
            );
            pedal = new PointLF(pedalArray[0], pedalArray[1]);
            return distance;
        }
    }
}
