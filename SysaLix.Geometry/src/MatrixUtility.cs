/*
 * Inverts a 3x3 float matrix in place, stored as a flat nine-element array in row-major order.
 * GetInverseMatrix reads elements through MatrixElement, builds all nine cofactors, and takes the
 * determinant from getDet3. Only when that determinant is not near zero does it overwrite the
 * array with the adjugate divided by the determinant.
 */
using System;

namespace SysaLix.Geometry
{
    public class MatrixUtility
    {
        /// <summary>
        /// 按照第几行，第几列读取3x3矩阵中的元素
        /// </summary>
        /// <param name="row"> 行，从1开始 </param>
        /// <param name="col"> 列，从1开始 </param>
        /// <param name="m"> 3x3矩阵 </param>
        /// <returns> 矩阵中第row行第col列的值 </returns>
        private static float MatrixElement(int row, int col, float[] m) { return m[(row - 1) * 3 + (col - 1)]; }

        /// <summary>
        /// Computes the determinant by the rule of Sarrus: the three products along the down-right
        /// diagonals minus the three along the down-left diagonals. Each element is read through
        /// the 1-based index (row-1)*3+(col-1), so element (2,3) reads matrix[5].
        /// </summary>
        private static float getDet3(float[] matrix)
        {
            float det = 0;
            det += MatrixElement(1, 1, matrix) * MatrixElement(2, 2, matrix) * MatrixElement(3, 3, matrix)
                + MatrixElement(1, 2, matrix) * MatrixElement(2, 3, matrix) * MatrixElement(3, 1, matrix)
                + MatrixElement(1, 3, matrix) * MatrixElement(2, 1, matrix) * MatrixElement(3, 2, matrix)
                - MatrixElement(1, 1, matrix) * MatrixElement(2, 3, matrix) * MatrixElement(3, 2, matrix)
                - MatrixElement(1, 2, matrix) * MatrixElement(2, 1, matrix) * MatrixElement(3, 3, matrix)
                - MatrixElement(1, 3, matrix) * MatrixElement(2, 2, matrix) * MatrixElement(3, 1, matrix);
            return det;
        }

        /// <summary>
        /// Returns false and leaves the array untouched when it is null or when the determinant is
        /// within 0.000001 of zero; an array shorter than nine elements makes MatrixElement throw
        /// IndexOutOfRangeException.
        /// </summary>
        public static bool GetInverseMatrix(float[] matrix)
        {
            if (matrix == null)
            {
                return false;
            }

            float A11, A12, A13, A21, A22, A23, A31, A32, A33;
            float det3;

            // All nine cofactors are computed before anything is written, because the result
            // overwrites the same array the cofactors are read from.
            A11 = MatrixElement(2, 2, matrix) * MatrixElement(3, 3, matrix) - MatrixElement(2, 3, matrix) * MatrixElement(3, 2, matrix);
            A12 = -(MatrixElement(2, 1, matrix) * MatrixElement(3, 3, matrix) - MatrixElement(2, 3, matrix) * MatrixElement(3, 1, matrix));
            A13 = MatrixElement(2, 1, matrix) * MatrixElement(3, 2, matrix) - MatrixElement(2, 2, matrix) * MatrixElement(3, 1, matrix);
            A21 = -(MatrixElement(1, 2, matrix) * MatrixElement(3, 3, matrix) - MatrixElement(1, 3, matrix) * MatrixElement(3, 2, matrix));
            A22 = MatrixElement(1, 1, matrix) * MatrixElement(3, 3, matrix) - MatrixElement(1, 3, matrix) * MatrixElement(3, 1, matrix);
            A23 = -(MatrixElement(1, 1, matrix) * MatrixElement(3, 2, matrix) - MatrixElement(1, 2, matrix) * MatrixElement(3, 1, matrix));
            A31 = MatrixElement(1, 2, matrix) * MatrixElement(2, 3, matrix) - MatrixElement(1, 3, matrix) * MatrixElement(2, 2, matrix);
            A32 = -(MatrixElement(1, 1, matrix) * MatrixElement(2, 3, matrix) - MatrixElement(1, 3, matrix) * MatrixElement(2, 1, matrix));
            A33 = MatrixElement(1, 1, matrix) * MatrixElement(2, 2, matrix) - MatrixElement(1, 2, matrix) * MatrixElement(2, 1, matrix);
            det3 = getDet3(matrix);

            if (Math.Abs(det3) > 0.000001)
            {
                // Writes the transpose of the cofactors, so Aij goes to row j, column i and
                // matrix[1] takes A21. For diag(2,4,5), det is 40 and A11 is 4*5=20, giving
                // matrix[0]=0.5.
                matrix[0] = A11 / det3;
                matrix[1] = A21 / det3;
                matrix[2] = A31 / det3;
                matrix[3] = A12 / det3;
                matrix[4] = A22 / det3;
                matrix[5] = A32 / det3;
                matrix[6] = A13 / det3;
                matrix[7] = A23 / det3;
                matrix[8] = A33 / det3;
                return true;
            }

            return false;
        }
    }
}
