#region 文件说明
/*
 * 命名空间: SysaLix.EVSCore.Shape
 * 文 件 名: RenderLine.cs
 * 创建时间: 2021/1/31 下午 02:01
 * 功能描述: 直线显示信息
 *
*/
#endregion

using SysaLix.PluginCore.Json;
using System;
using System.Drawing;

namespace SysaLix.EVSCore.Shape
{
    [JsonSerializeFlag("5b022cf8-48be-49ce-a45e-31521c7b58b1")]
    public class RenderLine : OutputRoiData
    {

        public RenderLine(PointF startPoint, PointF endPoint)
        {
            // Location is the midpoint. For example, (0,0) to (10,4) gives (5,2).
            this.Location = new PointF((startPoint.X + endPoint.X) / 2,
                (startPoint.Y + endPoint.Y) / 2);
            this.StartPoint = startPoint;
            this.EndPoint = endPoint;

            // Width is the segment length. For example, (0,0) to (3,4) gives 5.
            this.Width = (float)(Math.Sqrt(Math.Pow(this.EndPoint.X - this.StartPoint.X, 2) + Math.Pow(this.EndPoint.Y - this.StartPoint.Y, 2)));
            this.Height = 1;
            // Signed deltas are used, so the angle keeps the direction of the line and lies between
            // -180 and 180 degrees. For example, (0,0) to (-3,3) gives 135.
            this.Angle = (float)(
                Math.Atan2(this.EndPoint.Y - this.StartPoint.Y, this.EndPoint.X - this.StartPoint.X)
                * 180.0f / Math.PI);
        }

        public RenderLine(string text, PointF startPoint, PointF endPoint) : this(startPoint, endPoint)
        {
            this.DisplayText = text;
        }
        

        public PointF StartPoint { get; set; }
        public PointF EndPoint { get; set; }

        public bool IsSegment { get; set; }
    }
}
