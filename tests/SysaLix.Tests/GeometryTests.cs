/*
 * Pins down the geometry helpers with hand-computed cases: signed vector angles, point-to-segment
 * distance and perpendicular foot, point and polygon relations, in-place 3x3 inversion, and
 * mapping a point between two coordinate frames.
 */
using System.Drawing;
using SysaLix.Geometry;
using Xunit;

namespace SysaLix.Tests
{
    public class GeometryTests
    {
        [Fact]
        public void SignedAngleBetweenVectorsIsCounterClockwisePositive()
        {
            // A quarter turn from (1,0) to (0,1) is counter-clockwise and gives +90; the turn to
            // (0,-1) is clockwise and gives -90.
            Assert.Equal(90, AngleUtility.GetAngle4Vector(1, 0, 0, 1), 6);
            Assert.Equal(-90, AngleUtility.GetAngle4Vector(1, 0, 0, -1), 6);
            Assert.Equal(45, AngleUtility.GetAngle4Lines(new PointF(2, 0), new PointF(1, 1)), 4);
        }

        [Fact]
        public void DistanceToSegmentUsesFootOrNearerEnd()
        {
            // The foot of (1,2) on the x-axis is (1,0), inside the segment, so the distance is the
            // height 2.
            Assert.Equal(2, DistanceUtility.GetDistance4Point2LineSegment(new PointLF(1, 2), new PointLF(0, 0), new PointLF(4, 0)), 6);
            // The foot of (7,4) is (7,0), past the end (4,0), so the nearer end is used: sqrt(3*3
            // + 4*4) = 5.
            Assert.Equal(5, DistanceUtility.GetDistance4Point2LineSegment(new PointLF(7, 4), new PointLF(0, 0), new PointLF(4, 0)), 6);
            DistanceUtility.GetDistanceAndPedal4Point2Line(new PointLF(3, 5), new PointLF(0, 0), new PointLF(10, 0), out var pedal);
            Assert.Equal(3, pedal.X, 6);
            Assert.Equal(0, pedal.Y, 6);
        }

        [Fact]
        public void PointAndPolygonRelations()
        {
            var square = new[] { new PointF(0, 0), new PointF(10, 0), new PointF(10, 10), new PointF(0, 10) };
            Assert.True(PositionUtility.IsPointInPolygon(new PointF(5, 5), square));
            Assert.False(PositionUtility.IsPointInPolygon(new PointF(15, 5), square));
            // With y pointing up, the listed corners turn counter-clockwise; the reversed order on
            // the next line turns clockwise.
            Assert.True(PositionUtility.IsPolygonCountClockwise(square));
            Assert.False(PositionUtility.IsPolygonCountClockwise(new[] { square[0], square[3], square[2], square[1] }));
            // The two diagonals of the 4x4 box cross at (2,2), while the short segment (0,0)-(1,1)
            // ends before reaching the line x + y = 4.
            Assert.True(PositionUtility.IsLineSegmentsIntersected(new PointLF(0, 0), new PointLF(4, 4), new PointLF(0, 4), new PointLF(4, 0)));
            Assert.False(PositionUtility.IsLineSegmentsIntersected(new PointLF(0, 0), new PointLF(1, 1), new PointLF(0, 4), new PointLF(4, 0)));
            // (6,0) lies on the segment's line but beyond the end (4,0), so within a 0.01
            // tolerance it is not on the segment.
            Assert.True(PositionUtility.IsPointAtLineSegment(new PointLF(2, 0), new PointLF(0, 0), new PointLF(4, 0), 0.01));
            Assert.False(PositionUtility.IsPointAtLineSegment(new PointLF(6, 0), new PointLF(0, 0), new PointLF(4, 0), 0.01));
        }

        [Fact]
        public void InverseMatrixTimesMatrixIsIdentity()
        {
            // Row-major 3x3 matrix with determinant 2*1 - 1*1 = 1, so it is invertible;
            // GetInverseMatrix overwrites its argument, hence the clone.
            var m = new float[] { 2, 0, 1, 0, 1, 0, 1, 0, 1 };
            var inverse = (float[])m.Clone();
            Assert.True(MatrixUtility.GetInverseMatrix(inverse));
            for (int r = 0; r < 3; r++)
            {
                for (int c = 0; c < 3; c++)
                {
                    float sum = 0;
                    for (int k = 0; k < 3; k++)
                    {
                        // Row-major product m * inverse; every entry must match the identity to
                        // four decimals.
                        sum += m[r * 3 + k] * inverse[k * 3 + c];
                    }
                    Assert.Equal(r == c ? 1 : 0, sum, 4);
                }
            }
            // The second row is twice the first, so the matrix is singular and inversion reports
            // false.
            Assert.False(MatrixUtility.GetInverseMatrix(new float[] { 1, 2, 3, 2, 4, 6, 0, 0, 1 }));
        }

        [Fact]
        public void PointMovesFromOneFrameToAnother()
        {
            // Frame B is frame A shifted by (10, 0) and turned 90 degrees.
            var a = new SpaceChange.SpaceCoordInfo(new PointLF(0, 0), new PointLF(1, 0), new PointLF(0, 1));
            // Taking each frame as origin, x-axis point and y-axis point, B's x-axis points along
            // +y and its y-axis along -x.
            var b = new SpaceChange.SpaceCoordInfo(new PointLF(10, 0), new PointLF(10, 1), new PointLF(9, 0));
            var m = SpaceChange.SpaceA2SpaceB(a, b);
            var p = new PointLF(2, 3);
            SpaceChange.transformPoint(ref p, m);
            // The point keeps its local coordinates (2,3) in frame B: (10,0) + 2*(0,1) + 3*(-1,0)
            // = (7,2).
            Assert.Equal(7, p.X, 4);
            Assert.Equal(2, p.Y, 4);
        }
    }
}
