#region 文件说明
/*
 * 命名空间:SysaLix.EVSCore.Shape
 * 文 件 名:OutputRoiData
 *
 * 功能: 输出渲染形状的基类
*/
#endregion

using SysaLix.EVSCore.AlgorithmTools;
using Newtonsoft.Json;
using System;
using System.Drawing;

namespace SysaLix.EVSCore.Shape
{
    /// <summary>
    /// 输出渲染形状
    /// </summary>
    public abstract class OutputRoiData : IOutputRoiData
    {
        /// <summary>
        /// 中心点
        /// </summary>
        public PointF Location { get; set; }

        /// <summary>
        /// Width and Height are full extents around Location, not half sizes; Top and Left below
        /// subtract half of them.
        /// </summary>
        public float Width { get; set; }

        public float Height { get; set; }

        /// <summary>
        /// 角度
        /// </summary>
        public float Angle { get; set; }

        /// <summary>
        /// 显示文字
        /// </summary>
        public string DisplayText { get; set; }

        public Color Color { get; set; }

        /// <summary>
        /// A new GUID of 32 hex digits without hyphens is generated for every instance; the
        /// property has no setter.
        /// </summary>
        public string Id { get; } = Guid.NewGuid().ToString("N");

        /// <summary>
        /// 线宽
        /// </summary>
        public int StrokeWidth { get; set; } = 1;

        /// <summary>
        /// Leaves Location, size and angle at their defaults; RenderPolygon and
        /// RenderCoordinateSystem use this constructor and set only their own data.
        /// </summary>
        protected OutputRoiData()
        {
        }

        /// <summary>
        /// Builds the centre point from x and y and delegates to the PointF constructor.
        /// </summary>
        protected OutputRoiData(float x, float y, float width, float height, float angle)
            : this(new PointF(x, y), width, height, angle)
        {
        }

        protected OutputRoiData(PointF center, float width, float height, float angle)
        {
            this.Location = center;
            this.Width = width;
            this.Height = height;
            this.Angle = angle;
        }

        [JsonIgnore]
        public virtual float CenterX => Location.X;

        [JsonIgnore]
        public virtual float CenterY => Location.Y;

        /// <summary>
        /// Top is computed from the X side and Left from the Y side, e.g. Location (100,50), Width
        /// 40, Height 20 gives Top 80 and Left 40, so TopLeft is (80,40). The int casts in TopLeft
        /// truncate toward zero.
        /// </summary>
        [JsonIgnore]
        public virtual float Top => CenterX - Width / 2;

        [JsonIgnore]
        public virtual float Left => CenterY - Height / 2;

        public virtual Point TopLeft => new Point((int)Top, (int)Left);
    }
}
