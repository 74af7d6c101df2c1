/*
 * Two interchangeable value types for a pair of points: a LineSegment with start and end, and a
 * Line with two points. Each has a constructor from the other that copies the two points across in
 * order.
 */
namespace SysaLix.Geometry
{
    public struct LineSegment
    {
        public PointLF StartPoint;
        public PointLF EndPoint;

        public LineSegment(PointLF p1, PointLF p2)
        {
            this.StartPoint = p1;
            this.EndPoint = p2;
        }

        public LineSegment(Line line)
        {
            this.StartPoint = line.Point1;
            this.EndPoint = line.Point2;
        }
    }
    public struct Line
    {
        public PointLF Point1;
        public PointLF Point2;

        public Line(PointLF p1, PointLF p2)
        {
            this.Point1 = p1;
            this.Point2 = p2;
        }

        public Line(LineSegment lineSegment)
        {
            this.Point1 = lineSegment.StartPoint;
            this.Point2 = lineSegment.EndPoint;
        }

    }
}
