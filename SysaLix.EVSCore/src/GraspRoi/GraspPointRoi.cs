/*
 * Holds point-grasp region data: a rectangle at (200,200), 100 by 60 at angle 0, with a scan line
 * group count that defaults to 3.
 */
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.PluginCore.Json;
using System.Drawing;

namespace SysaLix.EVSCore.GraspRoi
{
    [JsonSerializeFlag("b24fdec1-8dff-47d3-bd04-fd5e048c0363")]
    public class GraspPointRoi : RoiData
    {
        public int ScanLineGroup { get; set; } = 3;

        public GraspPointRoi()
        {
            Location = new PointF(200, 200);
            Width = 100;
            Height = 60;
            Angle = 0;
            DisplayName = "抓点";
        }
    }
}
