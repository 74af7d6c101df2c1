/*
 * Tags the data type of a property value; Custom covers values the listed primitive and point
 * types do not fit.
 */
namespace SysaLix.EVSCore.Common.Property
{
    /// <summary>
    /// 属性值数据类型
    /// </summary>
    public enum PropertyValueType
    {
        /// <summary>
        /// 自定义数据类型
        /// </summary>
        Custom,
        Int,
        String,
        Double,
        Boolean,
        Enum,
        Float,
        Point,
        PointF,
    }
}
