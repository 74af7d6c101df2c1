namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// No explicit values, so each member's number is its position. Inserting or reordering members
    /// changes the number of any value already stored as an integer. ALL is kept last.
    /// </summary>
    public enum AlgorithmCategoryEnum
    {
        /// <summary>
        /// 存在鉴别
        /// </summary>
        PRESENCE_DISCRIMINATION,

        /// <summary>
        /// 污点瑕疵
        /// </summary>
        STAIN_FLAW,

        /// <summary>
        /// 位置角度
        /// </summary>
        POSITION_ANGLE,

        /// <summary>
        /// 几何测量
        /// </summary>
        GEOMETRIC_MEASUREMENT_DISTANCE,

        /// <summary>
        /// 几何测量
        /// </summary>
        GEOMETRIC_MEASUREMENT_WIDTH,

        /// <summary>
        /// 几何测量
        /// </summary>
        GEOMETRIC_MEASUREMENT_LINE_ANGLE,

        /// <summary>
        /// 几何测量
        /// </summary>
        GEOMETRIC_MEASUREMENT_INTERSECTION_CENTER,

        /// <summary>
        /// 几何测量
        /// </summary>
        GEOMETRIC_MEASUREMENT_CIRCLE,

        /// <summary>
        /// 几何测量
        /// </summary>
        GEOMETRIC_MEASUREMENT_POINT,

        /// <summary>
        /// 计数
        /// </summary>
        COUNT,

        /// <summary>
        /// 识别
        /// </summary>
        IDENTIFICATION,

        /// <summary>
        /// 图形显示
        /// </summary>
        DRAPHIC_DISPLAY,

        /// <summary>
        /// 数学运算
        /// </summary>
        MATHEMATICAL_OPERATIONS,

        /// <summary>
        /// 位置校正
        /// </summary>
        POSITION_ADJUSTMENT,

        /// <summary>
        /// 坐标系
        /// </summary>
        COORDINATE_SYSTEM,

        /// <summary>
        /// 其他类
        /// </summary>
        OTHERS,

        /// <summary>
        /// 3D测量
        /// </summary>
        MEASUREMENT_3D,

        /// <summary>
        /// 全部类
        /// </summary>
        ALL
    }
}
