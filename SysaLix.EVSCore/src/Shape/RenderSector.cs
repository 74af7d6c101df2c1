#region 文件说明
/*
 * 命名空间: SysaLix.EVSCore.Shape
 * 文 件 名: RenderSector
 * 创建时间: 2022/01/04 20:08:13
 *
*/
#endregion

using System.Drawing;

using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.Shape
{
    /// <summary>
    /// StartAngle defaults to 0 and EndAngle to 90, so an instance left at its defaults describes a
    /// quarter sector.
    /// </summary>
    [JsonSerializeFlag("808a7e3a-edfb-4c47-93f9-09739438a53d")]
    public class RenderSector : OutputRoiData
    {
        public float EndAngle
        {
            get;
            set;
        } = 90;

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
        /// 构建一个扇形的输出
        /// </summary>
        /// <param name="centerPoint">中心点 </param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="startAngle">起始角度</param>
        /// <param name="endAngle">结束角度</param>
        /// <param name="outRadius">外半径</param>
        /// <param name="inRadius">内半径</param>
        public RenderSector(PointF centerPoint, float width, float height, float startAngle,float endAngle, float outRadius, float inRadius) 
            : base(centerPoint,width, height, 0)
        {
            // The angles and radii are stored as given, with no ordering or range checks. The base
            // rotation is always 0.
            this.StartAngle = startAngle;
            this.EndAngle = endAngle;
            this.OuterRadius = outRadius;
            this.InnerRadius = inRadius;
        }

        /// <summary>
        /// 构建一个扇形的输出
        /// </summary>
        /// <param name="text">显示文字</param>
        /// <param name="centerPoint">起始中心点 </param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="startAngle">起始角度</param>
        /// <param name="endAngle">结束角度</param>
        /// <param name="outRadius">外半径</param>
        /// <param name="inRadius">内半径</param>
        public RenderSector(string text, PointF centerPoint, float width, float height,float startAngle, float endAngle, float outRadius,
            float inRadius) :
            this(centerPoint, width, height, startAngle,endAngle, outRadius, inRadius)
        {
            DisplayText = text;
        }
        public float StartAngle
        {
            get;
            set;
        }
    }
}
