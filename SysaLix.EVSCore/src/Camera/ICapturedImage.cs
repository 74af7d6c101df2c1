using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Common;
using System.Drawing;

namespace SysaLix.EVSCore.Camera
{
    /// <summary>
    /// 拍摄的图片
    /// </summary>
    public interface ICapturedImage : IImage
    {
        /// <summary>
        /// 创建该拍摄图像的IO端口信息
        /// 例如此图像由进料端口捕获，此处则是进料端口的编号
        /// </summary>
        int FeedIo { get; set; }

        /// <summary>
        /// 预处理链 
        /// 每个相机拍摄到图像后将被迁移至算法里，因此对每个相机的图像预处理属性可属于相机配置。
        /// </summary>
        PreprocessorChain Preprocessors { get; set; }

        /// <summary>
        /// 图像处理后的执行结果
        /// </summary>
        AlgorithmTools.IImageResult Result { get; set; }

        /// <summary>
        /// 执行预处理
        /// </summary>
        /// <returns></returns>
        OperationResult<System.Drawing.Bitmap> RunPreprocess();

        /// <summary>
        /// 是否为子图像显示
        /// </summary>
        bool IsSubImage { get; set; }
    }
}
