using System.Drawing;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 输出的感兴趣区域数据
    /// </summary>
    public interface IOutputRoiData
    {
        /// <summary>
        /// 编码
        /// 是其算法工具下实例中唯一的一个值
        /// </summary>
        string Id { get; }

        /// <summary>
        /// 中心坐标
        /// </summary>
        PointF Location { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        float Width { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        float Height { get; set; }

        /// <summary>
        /// 角度
        /// </summary>
        float Angle { get; set; }

        /// <summary>
        /// 显示字符
        /// </summary>
        string DisplayText { get; set; }

        /// <summary>
        /// 左上角的y
        /// </summary>
        float Top { get; }
        /// <summary>
        /// 左上角的x
        /// </summary>
        float Left { get; }
        /// <summary>
        /// 中心的x
        /// </summary>
        float CenterX { get; }
        /// <summary>
        /// 中心的y
        /// </summary>
        float CenterY { get; }

        /// <summary>
        /// 颜色
        /// </summary>
        Color Color { get; }

        /// <summary>
        /// 线宽
        /// </summary>
        int StrokeWidth { get; }
    }
}
