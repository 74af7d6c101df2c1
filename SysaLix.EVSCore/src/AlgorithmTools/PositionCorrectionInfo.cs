/*
 * Holds a 3x3 position-correction matrix and exposes the rotation angle and translation read from
 * it, refreshed each time the matrix is assigned.
 */
using System;
using System.Drawing;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 位置校正结构信息
    /// </summary>
    public class PositionCorrectionInfo
    {
        /// <summary>
        /// 3x3变换矩阵，设置后更新旋转角度和偏移量
        /// </summary>
        public float[] TransformMatrix
        {
            get => Matrix;
            set
            {
                // The array is kept by reference, so later edits to its elements leave Angle and
                // the offsets unchanged until the property is set again.
                Matrix = value;

                UpdateInfoByMatrix();
            }
        }

        /// <summary>
        /// 基准点
        /// </summary>
        public PointF ReferencePoint { get; set; }

        /// <summary>
        /// 角度检测值
        /// </summary>
        public float Angle { get; private set; }

        /// <summary>
        /// X偏置量
        /// </summary>
        public float OffsetX { get; private set; }

        /// <summary>
        /// Y偏置量
        /// </summary>
        public float OffsetY { get; private set; }

        protected float[] Matrix = { 1, 0, 0,
                                    0, 1, 0,
                                    0, 0, 1 };

        protected void UpdateInfoByMatrix()
        {
            // Example: m[0]=0.866 and m[1]=-0.5 give 30°, negated to -30° by the sign of m[1]; an
            // m[0] outside [-1,1] gives NaN.
            Angle = (float)(Math.Acos(TransformMatrix[0]) * 180 / Math.PI);
            if (Math.Asin(TransformMatrix[1]) < 0)
            {
                Angle = -Angle;
            }
            // Translation comes from indices 6 and 7, the third row of the flat array.
            OffsetX = TransformMatrix[6];
            OffsetY = TransformMatrix[7];
        }
    }
}
