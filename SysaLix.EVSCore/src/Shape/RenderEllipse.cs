#region 文件说明
/*
 * 命名空间: SysaLix.EVSCore.Shape
 * 文 件 名: RenderEllipse
 * 创建时间: 2022/01/04 20:08:13
 *
*/
#endregion


using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.Shape
{
    /// <summary>
    /// Radius1 and Radius2 hold no state of their own: they read and write half of the inherited
    /// Width and Height.
    /// </summary>
    [JsonSerializeFlag("8d1d6ca2-d53f-4462-b450-1a717353c7b9")]
    public class RenderEllipse : OutputRoiData
    {
        /// <summary>
        /// 构建一个椭圆的形状
        /// </summary>
        /// <param name="x">中心横坐标</param>
        /// <param name="y">中心纵坐标</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        public RenderEllipse(float x, float y, float width, float height, float angle)
            : base(x, y, width, height, angle)
        {
            // These assignments write back the same extents the base constructor stored, e.g.
            // width 30 gives Radius1 15 and Width stays 30.
            this.Radius1=width /2;
            this.Radius2=height / 2;
        }

        public float Radius1
        {
            get => Width / 2;
            set
            {
                Width = value * 2;
            }
        }

        public float Radius2
        {
            get => Height / 2;
            set
            {
                Height = value * 2;
            }
        }
    }
}
