/*
 * Holds plain 2D and 3D coordinate structs and static vector helpers for the cross product, unit
 * length and counterclockwise rotation in degrees. The position and distance code calls these
 * helpers to build perpendiculars and side tests.
 */
using System;

namespace SysaLix.Geometry
{
    public struct Vector2D
    {
        public double X;
        public double Y;

        public Vector2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public Vector2D(Vector2D v)
        {
            X = v.X;
            Y = v.Y;
        }

        public Vector2D(System.Drawing.PointF point)
        {
            X = point.X;
            Y = point.Y;
        }

        /// <summary>
        /// Both components are narrowed from double to float.
        /// </summary>
        private System.Drawing.PointF ToPointF()
        {
            return new System.Drawing.PointF((float)X, (float)Y);
        }
    }
    public struct Vector3D
    {
        public double X;
        public double Y;
        public double Z;

        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vector3D(Vector3D v)
        {
            X = v.X;
            Y = v.Y;
            Z = v.Z;
        }

    }

    public class VectorUtility
    {
        /// <summary>
        /// 二维向量叉积，大于0表示第二个向量在第一个向量的逆时针方向
        /// </summary>
        public static double CrossProduct(double x1, double y1, double x2, double y2)
        {
            // This is the z component of the 3D cross product; for (1,0) then (0,1) it is 1.
            return x1 * y2 - y1 * x2;
        }

        /// <summary>
        /// 向量单位化，零向量保持不变
        /// </summary>
        public static void Normalize(ref double x, ref double y)
        {
            double mod = Math.Sqrt(x * x + y * y);
            // Vectors shorter than double.Epsilon are left unchanged to avoid dividing by zero;
            // (3,4) becomes (0.6,0.8).
            if (mod < double.Epsilon)
            {
                return;
            }
            x /= mod;
            y /= mod;
        }

        /// <summary>
        /// 向量逆时针旋转（角度制）
        /// </summary>
        public static void RotateVector(ref double x, ref double y, double angle)
        {
            // Math.Cos(Math.PI / 2) is about 6.1e-17 rather than 0, so a 90-degree turn of (1,0)
            // gives about (6.1e-17, 1), not an exact perpendicular.
            double radian = angle * Math.PI / 180;
            double cos = Math.Cos(radian);
            double sin = Math.Sin(radian);
            double newX = x * cos - y * sin;
            double newY = x * sin + y * cos;
            x = newX;
            y = newY;
        }
    }
}
