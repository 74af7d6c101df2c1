/*
 * Holds line-grasp region data: a rotated rectangle starting at (200,200), 30 wide and 200 tall at
 * angle 0, plus a scan line group count that defaults to 20.
 */
using System.Drawing;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.GraspRoi
{
    /// <summary>
    /// 抓线
    /// </summary>
    [JsonSerializeFlag("4aad45e9-6c58-4790-9d09-86fa037a57af")]
    public class GraspLineRoi : RoiData
    {

        public int ScanLineGroup { get; set; } = 20;
        public GraspLineRoi()
        {
            Location = new PointF(200,200);
            Width = 30;
            Height = 200;
            Angle = 0;
            DisplayName = "线";
        }
    }
}
