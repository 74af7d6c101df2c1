#region 文件说明
/*
 * 命名空间: SysaLix.EVSCore.Shape
 * 文 件 名: RenderCoordinateSystem.cs
 * 创建时间: 2021/1/2 上午 11:19
 *
*/
#endregion

using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.PluginCore.Json;
using System.Drawing;

namespace SysaLix.EVSCore.Shape
{

    /// <summary>
    /// Carries the axes as a CoordinateSystemInfo; none of its constructors set the inherited
    /// Location, size or angle, which keep their defaults.
    /// </summary>
    [JsonSerializeFlag("a662ac23-9eb3-46a8-9cc9-49f579850904")]
    public class RenderCoordinateSystem : OutputRoiData
    {
        public RenderCoordinateSystem()
        {
        }

        /// <summary>
        /// Copies the origin and the two axis points into a new CoordinateSystemInfo instead of
        /// storing cs itself; a null cs throws NullReferenceException.
        /// </summary>
        public RenderCoordinateSystem(CoordinateSystemInfo cs)
        {
            this.CoordinateSystemInfo = new CoordinateSystemInfo(cs.Origin, cs.XAxisPoint, cs.YAxisPoint);
        }

        public RenderCoordinateSystem(PointF originPoint,PointF pointOnXAxis,PointF pointOnYAxis,int length)
        {
            this.CoordinateSystemInfo =
                new CoordinateSystemInfo(originPoint, pointOnXAxis, pointOnYAxis, length);
        }

        public CoordinateSystemInfo CoordinateSystemInfo{get;set;}
    }
}
