/*
 * Base for one region of interest stored as centre, size, angle and display name; only these are
 * serialized, every other member being derived and marked JsonIgnore. TopLeft and Rectangle place
 * an axis-aligned rectangle around the centre, and BoundingBox extends that to the smallest
 * axis-aligned box around the rotated rectangle. Width, Height, CenterX, CenterY, Rectangle and
 * BoundingBox are virtual, so a subclass overriding them changes each value derived from them.
 */
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.Linq;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 单个ROI数据
    /// </summary>
    public abstract class RoiData : IRoiData
    {
        /// <summary>
        /// 中心坐标
        /// </summary>
        public PointF Location { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        public virtual float Width { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        public virtual float Height { get; set; }

        /// <summary>
        /// 角度
        /// </summary>
        public float Angle { get; set; }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// 中心X坐标
        /// </summary>
        [JsonIgnore]
        public virtual float CenterX
        {
            get => Location.X;
            // Location is the centre; PointF is a struct, so the setter builds a new point instead
            // of changing one coordinate in place.
            set => Location = new PointF(value, Location.Y);
        }

        /// <summary>
        /// 中心Y坐标
        /// </summary>
        [JsonIgnore]
        public virtual float CenterY
        {
            get => Location.Y;
            set => Location = new PointF(Location.X, value);
        }

        /// <summary>
        /// 左上角坐标
        /// </summary>
        [JsonIgnore]
        public PointF TopLeft => new PointF(CenterX - Width / 2f, CenterY - Height / 2f);

        /// <summary>
        /// 矩形区域
        /// </summary>
        [JsonIgnore]
        public virtual RectangleF Rectangle => new RectangleF(CenterX - Width / 2f, CenterY - Height / 2f, Width, Height);

        /// <summary>
        /// 外接矩形区域
        /// </summary>
        [JsonIgnore]
        public virtual RectangleF BoundingBox
        {
            // Example: centre (10, 10), width 4, height 2 and angle 0 give Rectangle (8, 9, 4, 2),
            // returned unchanged; angles below 0.00001 in magnitude count as zero.
            get
            {
                //当角度小于一定值时, 直接使用区域作为外接矩形
                if (Math.Abs(Angle) < 0.00001) return Rectangle;

                //外接矩形计算困难, 主要是角度变化不一定会使矩形变小
                //0度时从左上角顺时针到左下角
                var pointsBeforeRotate = Rectangle;
                // Corners are taken as offsets from the centre so that rotateVector2D turns them
                // about the centre rather than the image origin.
                var leftTopX = -pointsBeforeRotate.Width / 2;
                var leftTopY = -pointsBeforeRotate.Height / 2;
                CommonFunc.Geometry.rotateVector2D(ref leftTopX, ref leftTopY, Angle);

                var rightTopX = pointsBeforeRotate.Width / 2;
                var rightTopY = -pointsBeforeRotate.Height / 2;
                CommonFunc.Geometry.rotateVector2D(ref rightTopX, ref rightTopY, Angle);

                var rightBottomX = pointsBeforeRotate.Width / 2;
                var rightBottomY = pointsBeforeRotate.Height / 2;
                CommonFunc.Geometry.rotateVector2D(ref rightBottomX, ref rightBottomY, Angle);

                var leftBottomX = -pointsBeforeRotate.Width / 2;
                var leftBottomY = pointsBeforeRotate.Height / 2;
                CommonFunc.Geometry.rotateVector2D(ref leftBottomX, ref leftBottomY, Angle);

                // The centre comes from Rectangle, which a subclass may override, rather than
                // straight from Location.
                var centerPoint = new PointF(pointsBeforeRotate.X + pointsBeforeRotate.Width / 2.0f,
                    pointsBeforeRotate.Y + pointsBeforeRotate.Height / 2.0f);
                var leftTopAfterRotate = new PointF(centerPoint.X + leftTopX, centerPoint.Y + leftTopY);
                var rightTopAfterRotate = new PointF(centerPoint.X + rightTopX, centerPoint.Y + rightTopY);
                var rightBottomAfterRotate = new PointF(centerPoint.X + rightBottomX, centerPoint.Y + rightBottomY);
                var leftBottomAfterRotate = new PointF(centerPoint.X + leftBottomX, centerPoint.Y + leftBottomY);

                var pointsAfterRotate = new[] { leftTopAfterRotate, rightTopAfterRotate, rightBottomAfterRotate, leftBottomAfterRotate };
                // Taking the minimum and maximum over all four rotated corners makes the box
                // enclose each of them exactly.
                var left = pointsAfterRotate.Select(p => p.X).Min();
                var right = pointsAfterRotate.Select(p => p.X).Max();
                var top = pointsAfterRotate.Select(p => p.Y).Min();
                var bottom = pointsAfterRotate.Select(p => p.Y).Max();
                var width = right - left;
                var height = bottom - top;
                return new RectangleF(left, top, width, height);
            }
        }
    }
}
