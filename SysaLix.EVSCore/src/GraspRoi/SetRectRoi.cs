/*
 * Sets default values for a plain rectangle: location (200,200), a 200 by 200 size, angle 0 and a
 * display name.
 */
using System.Drawing;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.GraspRoi
{
    [JsonSerializeFlag("e03c274c-7e6e-4596-8c40-7ebcb2c5d4e7")]
    public class SetRectRoi : RoiData
    {
        public SetRectRoi()
        {
            Location = new PointF(200, 200);
            Width = 200;
            Height = 200;
            Angle = 0;
            DisplayName = "矩形";
        }
    }
}
