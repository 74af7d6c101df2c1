/*
 * Computes polygon area from a flat x,y array.
 */
namespace SysaLix.Geometry
{
    public class ShapeUtility
    {
        /// <summary>
        /// 多边形的有向面积（鞋带公式），顶点逆时针时为正
        /// </summary>
        /// <param name="Vert2Fs"> 交替存放的x,y </param>
        /// <param name="VertNum"> 顶点数 </param>
        public static double GetArea(double[] Vert2Fs, int VertNum)
        {
            double sum = 0;
            for (int i = 0; i < VertNum; i++)
            {
                // The modulo wraps the last vertex back to the first to close the polygon; VertNum
                // 0 returns 0.
                int next = (i + 1) % VertNum;
                sum += VectorUtility.CrossProduct(Vert2Fs[i * 2], Vert2Fs[i * 2 + 1], Vert2Fs[next * 2], Vert2Fs[next * 2 + 1]);
            }
            return sum / 2;
        }
    }
}
