#region 文件说明
/*
 * 命名空间: SysaLix.EVSCore.Shape
 * 文 件 名: RenderPoint.cs
 * 创建时间: 2021/1/31 下午 01:35
 * 功能描述: 显示点的信息
 *
*/
#endregion

using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.PluginCore.Json;
using System.Drawing;

namespace SysaLix.EVSCore.Shape
{
    [JsonSerializeFlag("591be994-56dd-4f15-89e6-f39203c1d104")]
    public class RenderPoint : OutputRoiData
    {
        /// <summary>
        /// 点的半径
        /// </summary>
        public float Radius { get; set; } = 5;

        public RenderPoint()
        {
        }

        /// <summary>
        /// Only Location is set. Width and Height stay 0, and the drawn size comes from Radius.
        /// </summary>
        public RenderPoint(PointF point)
        {
            this.Location = point;
        }

        /// <summary>
        /// 构建一个点的输出
        /// </summary>
        /// <param name="text">显示文字</param>
        /// <param name="point">点的位置</param>
        public RenderPoint(string text,PointF point) : this(point)
        {
            this.DisplayText = text;
        }

    }
}
