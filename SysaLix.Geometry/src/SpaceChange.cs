/*
 * Maps points from one 2D affine frame to another, where each frame is given by an origin and the
 * endpoints of its two axis vectors. SpaceA2SpaceB packs both frames into a Matrix, and
 * transformPoint applies it. It expresses the point as coefficients on A's axis vectors, then
 * rebuilds it from the same coefficients on B's axis vectors and B's origin.
 */
using System;

namespace SysaLix.Geometry
{
    public class SpaceChange
    {
        public struct SpaceCoordInfo
        {
            public PointLF BasePoint;

            public PointLF PointX;

            public PointLF PointY;

            public SpaceCoordInfo(PointLF BasePoint, PointLF PointX, PointLF PointY)
            {
                this.BasePoint = BasePoint;
                this.PointX = PointX;
                this.PointY = PointY;
            }
        }

        #region Power Point坐标系部分

        /// <summary>
        /// a,b hold A's origin; c,d,e,f hold the inverse of the 2x2 matrix whose columns are A's
        /// axis vectors; g,h and i,j hold B's X and Y axis vectors; k,l hold B's origin.
        /// </summary>
        public struct Matrix
        {
            public double a; public double b;

            public double c; public double d;
            public double e; public double f;

            public double g; public double h;
            public double i; public double j;

            public double k; public double l;
        }

        public static Matrix SpaceA2SpaceB(SpaceCoordInfo A, SpaceCoordInfo B)
        {
            Matrix m;

            m = new Matrix();

            double[] v1, v2, v3;
            //v1：A X
            v1 = new double[] { A.PointX.X - A.BasePoint.X, A.PointX.Y - A.BasePoint.Y };

            //v2：A Y
            v2 = new double[] { A.PointY.X - A.BasePoint.X, A.PointY.Y - A.BasePoint.Y };

            //v3：B X
            v3 = new double[] { B.PointX.X - B.BasePoint.X, B.PointX.Y - B.BasePoint.Y };

            //v4：B Y
            double[] v4;
            v4 = new double[] { B.PointY.X - B.BasePoint.X, B.PointY.Y - B.BasePoint.Y };

            // Calc Mar01A矩阵
            double x1, x2, y1, y2;
            double yz, no0x1, no1x0, no1x1;

            x1 = v1[0]; y1 = v1[1];
            x2 = v2[0]; y2 = v2[1];

            // When A's axis vectors are parallel the determinant is 0; in double arithmetic yz
            // then becomes infinity instead of throwing, so transformed points come out infinite
            // or NaN.
            yz = 1 / (x1 * y2 - x2 * y1);//逆

            no0x1 = y2 * yz;
            no1x0 = -x2 * yz;
            no1x1 = -y1 * yz;

            m.a = A.BasePoint.X; m.b = A.BasePoint.Y;
            m.c = no0x1; m.d = no1x0;
            m.e = no1x1; m.f = x1 * yz;
            m.g = v3[0]; m.h = v3[1];
            m.i = v4[0]; m.j = v4[1];

            m.k = B.BasePoint.X; m.l = B.BasePoint.Y;

            return m;
        }

        /// <summary>
        /// Convert pointA in current coordinate space to pointB in another coordinate space
        /// </summary>
        public static void transformPoint(ref PointLF p, Matrix M)
        {
            double[] v1, v2;
            double temp1, temp2;

            // Example: A has origin (0,0) with axes to (2,0) and (0,2), and B has origin (10,10)
            // with axes to (11,10) and (10,11). Point (2,2) gives coefficients 1 and 1, then
            // (1,0)+(0,1)+(10,10) = (11,11).
            v1 = new double[] { p.X - M.a, p.Y - M.b };
            temp1 = M.c * v1[0] + M.d * v1[1];
            temp2 = M.e * v1[0] + M.f * v1[1];
            v2 = new double[] { M.g * temp1 + M.i * temp2, M.h * temp1 + M.j * temp2 };

            p.X = v2[0] + M.k; p.Y = v2[1] + M.l;
        }
        #endregion
    }
}
