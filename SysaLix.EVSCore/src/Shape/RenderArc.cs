#region 文件说明
/*
 * 命名空间:SysaLix.EVSCore.Shape
 * 文 件 名:RenderArc
 * 创建时间:2023/5/16 19:13:07
 *
*/
#endregion

using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.PluginCore.Json;
using System.Drawing;

namespace SysaLix.EVSCore.Shape
{
    /// <summary>
    /// 渲染圆弧
    /// </summary>
    [JsonSerializeFlag("a608a204-7f1a-449c-bde8-cc0b4f37139e")]
    public class RenderArc : OutputRoiData
    {
        /// <summary>
        /// The defaults of 90 for EndAngle and 100 for Radius are overwritten by both constructors.
        /// </summary>
        public float EndAngle
        {
            get;
            set;
        } = 90;

        /// <summary>
        /// 半径
        /// </summary>
        public float Radius
        {
            get;
            set;
        } = 100;

        /// <summary>
        /// Width and Height are set to the diameter and Angle to 0, e.g. radius 25 gives a 50 by 50
        /// box. Radius is stored separately, so changing it later does not resize Width or Height.
        /// </summary>
        public RenderArc(PointF centerPoint, float radius, float startAngle, float endAngle) : base(centerPoint,
            radius * 2, radius * 2, 0f)
        {
            this.StartAngle = startAngle;
            this.EndAngle = endAngle;
            this.Radius = radius;
        }

        public RenderArc(string text, PointF centerPoint, float radius, float startAngle,
            float endAngle) : this(centerPoint, radius, startAngle, endAngle)
        {
            this.DisplayText = text;
        }

        /// <summary>
        /// StartAngle has no default and is set only by the constructors.
        /// </summary>
        public float StartAngle
        {
            get;
            set;
        }
    }
}
