using System;

namespace SysaLix.Geometry
{
    public class AngleUtility
    {
        /// <summary>
        /// 向量与坐标轴的“夹角”
        /// </summary>
        public static void GetAngle4Vector(double X, double Y, double Z, out double AngleH, out double AngleV)
        {
            double mod = Math.Sqrt(X * X + Y * Y + Z * Z);
            // A zero vector gets elevation 0 instead of dividing by zero.
            if (mod < double.Epsilon)
            {
                AngleV = 0;
            }
            else
            {
                AngleV = Math.Asin(Y / mod) * (180 / Math.PI);
            }

            // With Z near 0, atan(X/Z) is undefined, so the heading is set directly to 90 or 270
            // degrees.
            if (Math.Abs(Z) < double.Epsilon)
            {
                if (X >= 0)
                    AngleH = Math.PI / 2;
                else
                    AngleH = 3 * Math.PI / 2;
            }
            else
            {
                AngleH = Math.Atan(X / Z);
                // Atan covers only (-90,90) degrees, so Z<0 is moved to the opposite half-plane.
                if (Z < 0)
                {
                    AngleH += Math.PI;
                }
            }
            AngleH = AngleH * (180 / Math.PI);
            while (AngleH < 0)
            {
                AngleH += 360;
            }
            while (AngleH >= 360)
            {
                AngleH -= 360;
            }
        }
        /// <summary>
        /// 两个二维向量的有向夹角，逆时针为正
        /// </summary>
        /// <param name="x1"> FIRST VECTOR X VALUE </param>
        /// <param name="y1"> FIRST VECTOR Y VALUE </param>
        /// <param name="x2"> SECOND VECTOR X VALUE </param>
        /// <param name="y2"> SECOND VECTOR Y VALUE </param>
        /// <returns> ANGLE IN DEGREES </returns>
        public static double GetAngle4Vector(double x1, double y1, double x2, double y2)
        {
            // The unsigned angle lies in 0..180 degrees, and the sign of the cross product turns
            // it into -180..180. For example, (1,0) to (0,1) gives 90 and (1,0) to (0,-1) gives
            // -90.
            double cos = GetAngle4Vector(x1, y1, 0, x2, y2, 0);

            if (VectorUtility.CrossProduct(x1, y1, x2, y2) < 0)
            {
                cos = -cos;
            }

            return cos;
        }

        public static double GetAngle4Vector(Vector2D v1, Vector2D v2)
        {
            return GetAngle4Vector(v1.X, v1.Y, v2.X, v2.Y);
        }

        /// <summary>
        /// CALC ANGLE OF TWO VECTOR
        /// 由两个向量的点积求夹角（角度制）
        /// </summary>
        public static double GetAngle4Vector(double x1, double y1, double z1, double x2, double y2, double z2)
        {
            double dot = x1 * x2 + y1 * y2 + z1 * z2;
            double mod1 = Math.Sqrt(x1 * x1 + y1 * y1 + z1 * z1);
            double mod2 = Math.Sqrt(x2 * x2 + y2 * y2 + z2 * z2);
            // If either vector has zero length, the angle is reported as 0 rather than NaN.
            if (Math.Abs(mod1) < double.Epsilon || Math.Abs(mod2) < double.Epsilon)
            {
                return 0;
            }
            double cos = dot / (mod1 * mod2);
            // Rounding can push the ratio slightly outside [-1,1], where Math.Acos would return
            // NaN.
            if (cos > 1)
            {
                cos = 1;
            }
            if (cos < -1)
            {
                cos = -1;
            }
            return Math.Acos(cos) * 180 / Math.PI;
        }

        public static double GetAngle4Vector(Vector3D v1, Vector3D v2)
        {
            return GetAngle4Vector(v1.X, v1.Y, v1.Z, v2.X, v2.Y, v2.Z);
        }

        /// <summary>
        /// 求夹角，注意微度float的计算不是很准确
        /// </summary>
        /// <param name="x1"> 第一条线的x轴 </param>
        /// <param name="y1"> 第一条线的y轴 </param>
        /// <param name="x2"> 第二条线的x轴 </param>
        /// <param name="y2"> 第二条线的y轴 </param>
        /// <returns> 两条线的夹角 </returns>
        public static double GetAngle4Lines(double x1, double y1, double x2, double y2)
        {
            var x1Norm = x1;
            var y1Norm = y1;
            var x2Norm = x2;
            var y2Norm = y2;
            // Normalizing does not change the angle. Acos is scale-independent, so this step only
            // conditions the inputs.
            VectorUtility.Normalize(ref x1Norm, ref y1Norm);

            VectorUtility.Normalize(ref x2Norm, ref y2Norm);

            var angle = GetAngle4Vector(x1Norm, y1Norm, x2Norm, y2Norm);
            return angle;
        }
        /// <summary>
        /// 求夹角，注意微度float的计算不是很准确
        /// </summary>
        /// <param name="lineStart"> 第一条线的方向 </param>
        /// <param name="lineEnd"> 第二条线的方向 </param>
        /// <returns> 两条线的夹角 </returns>
        public static double GetAngle4Lines(System.Drawing.PointF lineStart, System.Drawing.PointF lineEnd)
        {
            return GetAngle4Lines(lineStart.X, lineStart.Y, lineEnd.X, lineEnd.Y);

        }
        /// <summary>
        /// 求夹角，注意微度float的计算不是很准确
        /// </summary>
        /// <param name="lineStart"> 第一条线的方向 </param>
        /// <param name="lineEnd"> 第二条线的方向 </param>
        /// <returns> 两条线的夹角 </returns>
        public static double GetAngle4Lines(PointLF lineStart, PointLF lineEnd)
        {
            return GetAngle4Lines(lineStart.X, lineStart.Y, lineEnd.X, lineEnd.Y);
        }


    }
}
