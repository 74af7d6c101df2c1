#region 文件说明
/*
 * 命名空间: SysaLix.EVSCore.Shape
 * 文 件 名: RenderRectangle
 * 创建时间: 2022/01/04 20:08:13
 *
*/
#endregion

using System.Drawing;

using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.Shape
{
    /// <summary>
    /// The center, size and angle go straight to the base class. This type adds no fields of its
    /// own.
    /// </summary>
    [JsonSerializeFlag("efca3cdf-a9b9-4d0b-9dbb-006bc6198ecd")]
    public class RenderRectangle : OutputRoiData
    {
        /// <summary>
        /// 构建一个矩形的输出
        /// </summary>
        /// <param name="x">中心x坐标</param>
        /// <param name="y">中心y坐标</param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="angle">中心点的角度</param>
        public RenderRectangle(float x, float y,float width,float height,float angle):base(x, y, width, height, angle)
        {
        }

        /// <summary>
        /// 构建一个矩形的输出
        /// </summary>
        /// <param name="centerPoint">中心点 </param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="angle">中心点的角度</param>
        public RenderRectangle(PointF centerPoint, float width, float height, float angle) : base(centerPoint, width, height, angle)
        {
        }
        
        /// <summary>
        /// 构建一个矩形的输出
        /// </summary>
        /// <param name="text">显示文字</param>
        /// <param name="startPoint">起始中心点 </param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="angle">中心点的角度</param>
        public RenderRectangle(string text,PointF startPoint, float width, float height, float angle):this(startPoint,width, height, angle)
        {
            this.DisplayText = text;
        }
    }
}
