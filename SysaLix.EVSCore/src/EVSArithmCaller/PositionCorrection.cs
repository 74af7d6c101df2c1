namespace EVSArithmCaller
{
    /// <summary>
    /// 位置补正：用3x3变换矩阵变换坐标点
    /// </summary>
    public static class PositionCorrection
    {
        /// <summary>
        /// 按行存放的3x3矩阵，点为行向量 [x y 1]：旋转在前两行（m0=cos, m1=sin），平移在第三行（m6, m7）
        /// </summary>
        /// <param name="matrix">3x3变换矩阵</param>
        /// <param name="x">输入输出x坐标</param>
        /// <param name="y">输入输出y坐标</param>
        public static void transform(float[] matrix, ref float x, ref float y)
        {
            var newX = x * matrix[0] + y * matrix[3] + matrix[6];
            var newY = x * matrix[1] + y * matrix[4] + matrix[7];
            x = newX;
            y = newY;
        }
    }
}
