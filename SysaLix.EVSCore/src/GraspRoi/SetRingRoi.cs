/*
 * Describes a ring bounded by an outer and an inner radius; Width and Height follow only the outer
 * radius, so the defaults of 100 and 50 give a 200 by 200 box.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.Geometry;
using SysaLix.PluginCore.Json;
using Newtonsoft.Json;

namespace SysaLix.EVSCore.GraspRoi
{
    [JsonSerializeFlag("eb3971a6-7ed7-4fc4-bedc-a4cdb9802bb6")]
    public class SetRingRoi : RoiData
    {
        public SetRingRoi()
        {

            Location = new PointF(200, 200);
            DisplayName = "圆环";
        }
        public float OuterRadius { get; set; } = 100;
        public float InnerRadius { get; set; } = 50;

        public override float Width => OuterRadius * 2;
        public override float Height => OuterRadius * 2;
    }
}
