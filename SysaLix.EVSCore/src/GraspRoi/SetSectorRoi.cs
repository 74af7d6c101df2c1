/*
 * Describes a sector: an angle span from StartAngle to EndAngle (0 and 90 by default) between an
 * inner and an outer radius, with Width and Height both twice OuterRadius, 200 by default.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.Geometry;
using SysaLix.PluginCore.Json;
using Newtonsoft.Json;

namespace SysaLix.EVSCore.GraspRoi
{
    [JsonSerializeFlag("52bf88f2-3b23-4299-968f-397850dacf86")]
    public class SetSectorRoi : RoiData
    {
        public SetSectorRoi()
        {
            Location = new PointF(200, 200);
            DisplayName = "扇形";
        }
        public float StartAngle { get; set; } = 0;
        public float EndAngle { get; set; } = 90;
        public float OuterRadius { get; set; } = 100;
        public float InnerRadius { get; set; } = 50;

        public override float Width => OuterRadius * 2;
        public override float Height => OuterRadius * 2;
    }
}
