/*
 * Holds the editable parameters of a circular band: an angle span, outer and inner radii, a scan
 * line group count and a direction flag, with a default location and display name set on
 * construction.
 */
using System.Drawing;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.PluginCore.Json;
using Newtonsoft.Json;

namespace SysaLix.EVSCore.GraspRoi
{
    [JsonSerializeFlag("fe4c11d7-d595-4d7b-becb-b93f3b9fc497")]
    public class GraspCircleRoi : RoiData
    {
        public GraspCircleRoi()
        {
            Location = new PointF(200, 200);
            DisplayName = "圆";
        }
        
        public float StartAngle { get; set; } = 0;
        public float EndAngle { get; set; } = 359;
        public float OuterRadius { get; set; } = 100;
        public float InnerRadius { get; set; } = 50;

        public int ScanLineGroup { get; set; } = 20;

        public bool InnerToOuter { get; set; } = true;

        /// <summary>
        /// Width and Height follow OuterRadius, so the default radius of 100 gives a 200 by 200
        /// box.
        /// </summary>
        public override float Width => OuterRadius * 2;
        public override float Height => OuterRadius * 2;
    }
}
