/*
 * Groups fixed messages for algorithm runs that lack a required input: a 2D image, a reference
 * image, a reference image of 8 or 24 bits, a coordinate system, a datum plane or 3D data. Being
 * const, these strings are copied into calling assemblies at compile time, so changing one means
 * rebuilding those callers.
 */
namespace SysaLix.EVSCore.AlgorithmTools
{
    public static class DisplayMessage
    {
        public static class Algorithm
        {
            /// <summary>
            /// 2D图片缺失
            /// </summary>
            public const string LOCK_OF_IMAGE = "缺少图像";

            /// <summary>
            /// 缺少基准图
            /// </summary>
            public const string LOCK_OF_REFERENCE_IMAGE = "缺少基准图像";

            /// <summary>
            /// 缺少有效的基准图
            /// </summary>
            public const string LOCK_OF_VALID_REFERENCE_IMAGE = "基准图像不是8位或24位";

            /// <summary>
            /// 缺少坐标系
            /// </summary>
            public const string LOCK_OF_COORDINATE_SYSTEM = "缺少坐标系";

            /// <summary>
            /// 缺少基准平面
            /// </summary>
            public const string LOCK_OF_DATUM_PLANE = "缺少基准平面";

            /// <summary>
            /// 缺少3D图像
            /// </summary>
            public const string LOCK_OF_IMAGE_3D = "缺少3D数据";
        }
    }
}
