using System.Drawing;

namespace SysaLix.EasyCanvas
{
    /// <summary>
    /// 画布视口：图像坐标乘以 Scale 再加上 Offset 即为屏幕（宿主控件客户区）坐标
    /// </summary>
    public class ViewPort
    {
        public float Scale { get; internal set; } = 1f;

        /// <summary>
        /// 图像原点在屏幕上的位置
        /// </summary>
        public PointF Offset { get; internal set; }

        /// <summary>
        /// 屏幕坐标转换为图像坐标
        /// </summary>
        public PointF ToRealPoint(Point point)
        {
            return new PointF((point.X - Offset.X) / Scale, (point.Y - Offset.Y) / Scale);
        }
    }
}
