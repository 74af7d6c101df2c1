#region 文件说明
/*
 * 命名空间: SysaLix.EVSCore.Shape
 * 文 件 名: RenderCircle
 * 创建时间: 2022/01/04 20:08:13
 *
*/
#endregion

using System.Drawing;

using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.Shape
{
    [JsonSerializeFlag("9c22bbe1-2d8f-4542-bcc2-eaf856d887c5")]
    public class RenderCircle : OutputRoiData
    {
        /// <summary>
        /// 渲染圆
        /// </summary>
        /// <param name="center">中心点</param>
        /// <param name="radius">半径</param>
        public RenderCircle(PointF center, float radius) : base(center, radius * 2, radius * 2, 0)
        {
            // Radius is stored separately from the width and height the base constructor sets.
            this.Radius = radius;
        }

        /// <summary>
        /// 渲染圆
        /// </summary>
        /// <param name="text">显示文字</param>
        /// <param name="center">中心点</param>
        /// <param name="radius">半径</param>
        public RenderCircle(string text, PointF center, float radius) : this(center, radius)
        {
            this.DisplayText = text;
        }

        public float Radius { get; set; }
    }
}
