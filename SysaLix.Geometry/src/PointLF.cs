/*
 * Plain mutable pair of double coordinates with public fields.
 */
namespace SysaLix.Geometry
{
    /// <summary>
    /// 双精度二维点
    /// </summary>
    public struct PointLF
    {
        public double X;
        public double Y;

        public PointLF(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
