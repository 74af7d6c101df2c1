/*
 * Describes a polygon that keeps its own vertex list and recomputes its bounding box, size and
 * center from the vertices on every read; it starts as a six-point regular polygon.
 */
using System.Drawing;
using System.Linq;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.Geometry;
using SysaLix.PluginCore.Json;
using Newtonsoft.Json;

namespace SysaLix.EVSCore.GraspRoi
{
    [JsonSerializeFlag("309c9879-afb7-418d-a308-1b9af7c9d25f")]
    public class SetPolygonRoi : RoiData
    {
        public SetPolygonRoi()
        {
            DisplayName = "多边形";

            Points = PointUtility.GetRegularPolygonPoints(6, 80, new PointF(100, 100));
        }

        public int FocusedIndex { get; set; }
        public PointF[] Points { get; set; }

        /// <summary>
        /// Points must be non-null and non-empty, because Min and Max throw on an empty sequence;
        /// for (0,0), (40,10) and (20,30) this returns x 0, y 0, width 40, height 30.
        /// </summary>
        public override RectangleF Rectangle
        {

            get
            {
                var left = Points.Select(p => p.X).Min();
                var right = Points.Select(p => p.X).Max();
                var top = Points.Select(p => p.Y).Min();
                var bottom = Points.Select(p => p.Y).Max();
                var rect = new RectangleF(left, top, right - left, bottom - top);
                return rect;
            }
        }

        public override float Width => Rectangle.Width;
        public override float Height => Rectangle.Height;

        /// <summary>
        /// The center is taken from the recomputed box, so the example above gives CenterX 20 and
        /// CenterY 15.
        /// </summary>
        public override float CenterX => Rectangle.Left + Rectangle.Width / 2;

        public override float CenterY => Rectangle.Top + Rectangle.Height / 2;
    }
}
