#region 文件说明
/*
 * 命名空间: SysaLix.EVSCore.Shape
 * 文 件 名: RenderPolygon
 * 创建时间：2022/1/6 16:16:39
 * 功　　能: 输出多边形渲染 
 *
*/
#endregion

using SysaLix.EVSCore.AlgorithmTools;
using System.Drawing;
using System.Security.Policy;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.Shape
{
    /// <summary>
    /// Only the vertex array is set; Location, Width, Height and Angle stay at their defaults, so
    /// the inherited Top and Left do not describe the polygon.
    /// </summary>
    [JsonSerializeFlag("d0bc176d-d8b5-4836-842a-2760a1973168")]
    public class RenderPolygon : OutputRoiData
    {
        public RenderPolygon(PointF[] points)
        {
            this.Points = points;
        }

        public PointF[] Points { get; set; }
    }
}
