/*
 * Describes a circle by a single radius; Width and Height are both twice Radius, so the default of
 * 50 gives a 100 by 100 box.
 */
using System.Drawing;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.GraspRoi
{
    [JsonSerializeFlag("d4f86690-bb1e-4455-917b-ef6e9bf8561f")]
    public class SetCircleRoi : RoiData
    {
        public SetCircleRoi()
        {

            Location = new PointF(200, 200);
            DisplayName = "圆";
        }
        public float Radius { get; set; } = 50;

        public override float Width => Radius * 2;
        public override float Height => Radius * 2;
    }
}
