/*
 * Sets default values for a grasp rectangle: location (200,200), a 200 by 200 size, angle 0 and a
 * display name.
 */
using System.Drawing;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.GraspRoi
{
    [JsonSerializeFlag("9ce2291e-ce03-4269-9aba-e99434c251a0")]
    public class GraspRectRoi : RoiData
    {
        public GraspRectRoi()
        {
            Location = new PointF(200, 200);
            Width = 200;
            Height = 200;
            Angle = 0;
            DisplayName = "矩形";
        }
    }
}
