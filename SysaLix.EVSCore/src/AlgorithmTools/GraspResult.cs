/*
 * Plain result holders for a grasped point, a line with a distance, and a circle with radius,
 * center and distance; each array property starts empty, not null.
 */
using System.Drawing;

namespace SysaLix.EVSCore.AlgorithmTools
{
    public class GraspPointResult
    {
        public PointF Point { get; set; }

        public PointF[] Points { get; set; } = new PointF[0];
    }
    public class GraspLineResult
    {
        public float Distance { get; set; }
        public PointF[] Line { get; set; } = new PointF[0];
        public PointF[] Points { get; set; } = new PointF[0];
    }

    public class GraspCircleResult
    {
        public float Radius { get; set; }
        /// <summary>
        /// Point.Empty converts implicitly to a PointF at (0,0), so an unset center reads as the
        /// origin.
        /// </summary>
        public PointF Center { get; set; } = Point.Empty;
        public float Distance { get; set; }
        public PointF[] Points { get; set; } = new PointF[0];
    }
}
