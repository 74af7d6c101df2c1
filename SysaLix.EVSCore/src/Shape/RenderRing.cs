#region 文件说明
/*
 * 命名空间: SysaLix.EVSCore.Shape
 * 文 件 名: RenderRing
 * 创建时间: 2021/1/2 上午 10:30
 *
*/
#endregion

using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.PluginCore.Json;
using System.Drawing;

namespace SysaLix.EVSCore.Shape
{
    /// <summary>
    /// Width and Height are given separately from the radii. The constructors do not check that
    /// they agree with OuterRadius.
    /// </summary>
    [JsonSerializeFlag("d43019a5-edd1-4c45-9198-b6edc3988e4a")]
    public class RenderRing : OutputRoiData
    {
        public float OuterRadius
        {
            get;
            set;
        } = 100;

        public float InnerRadius
        {
            get;
            set;
        } = 50;

        /// <summary>
        /// 构建一个环的输出
        /// </summary>
        /// <param name="centerPoint">中心点 </param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="outRadius">外半径</param>
        /// <param name="inRadius">内半径</param>
        public RenderRing(PointF centerPoint, float width, float height, float outRadius, float inRadius) : base(centerPoint,
            width, height, 0)
        {
            // These overwrite the defaults of 100 and 50. The inner radius is not checked against
            // the outer one.
            this.OuterRadius = outRadius;
            this.InnerRadius = inRadius;
        }

        /// <summary>
        /// 构建一个环的输出
        /// </summary>
        /// <param name="text">显示文字</param>
        /// <param name="centerPoint">起始中心点 </param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="outRadius">外半径</param>
        /// <param name="inRadius">内半径</param>
        public RenderRing(string text, PointF centerPoint, float width, float height, float outRadius, float inRadius) :
            this(centerPoint, width, height, outRadius, inRadius)
        {
            DisplayText = text;
        }
    }
}
