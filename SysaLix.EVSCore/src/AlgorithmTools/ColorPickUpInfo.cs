/*
 * Serializable settings for picking a reference color: the sampled point and its color, a pixel
 * range around it, a process type and a sensitivity.
 */
using SysaLix.PluginCore.Json;
using System.Drawing;

namespace SysaLix.EVSCore.AlgorithmTools
{
    [JsonSerializeFlag("40a5c88b-6223-484a-a708-d50110d37736")]
    public class ColorPickUpInfo : IColorPickUpInfo
    {
        public int ProcessType { get; set; }
        public PointF PickUpPoint { get; set; }
        public Color PickUpPointRGB { get; set; }  // 0-255
        public int Range { get; set; }  // Pixel
        public float Sensitivity { get; set; } = 0.3f; //MarchiColor Sensitivity for shadow and highlight detection.
    }
}
