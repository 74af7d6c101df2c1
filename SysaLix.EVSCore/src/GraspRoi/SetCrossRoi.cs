/*
 * Describes a cross marker with a line width and a radius, both defaulting to 3, placed at
 * (200,200) in a 30 by 30 box at angle 0.
 */
using System.Drawing;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.GraspRoi
{
    [JsonSerializeFlag("55a513ca-d1b3-485c-8457-d6a7c00bb19c")]
    public class SetCrossRoi : RoiData
    {
        public float LineWidth { get; set; } = 3f;
        public float Radius { get; set; } = 3;

        public SetCrossRoi()
        {
            Location = new PointF(200, 200);
            Width = 30;
            Height = 30;
            Angle = 0;
            DisplayName = "点";
        }
    }
}
