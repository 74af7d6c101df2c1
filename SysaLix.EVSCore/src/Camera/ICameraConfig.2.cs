using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Light;
using SysaLix.EVSCore.ZoomLens;
using System;

namespace SysaLix.EVSCore.Camera
{
    /// <summary>
    /// The typed Clone below hides ICloneable.Clone. Implementers must provide both, and the
    /// documented shallow copy shares members such as Preprocessors with the original.
    /// </summary>
    public interface ICameraConfig : ICloneable
    {
        /// <summary>
        /// 相机配置ID
        /// </summary>
        string Id { get; set; }

        /// <summary>
        /// 相机配置编号
        /// </summary>
        int Index { get; set; }

        /// <summary>
        /// 相机参数信息
        /// </summary>
        CameraParams CameraParamInfo { get; set; }

        /// <summary>
        /// 像素当量，1像素代表的值
        /// </summary>
        float LengthPerPixel { get; set; }

        /// <summary>
        /// 该相机的光源控制器设置
        /// </summary>
        LightSetting[] LightSettings { get; set; }

        /// <summary>
        /// 变焦镜头设置
        /// </summary>
        ZoomLensSetting ZoomLensSetting { get; set; }

        /// <summary>
        /// 触发参数
        /// </summary>
        Trigger TriggerInfo { get; set; }

        /// <summary>
        /// 预处理链 
        /// 每个相机拍摄到图像后将被迁移值算法里，因此对每个相机的图像预处理属性可属于相机配置。
        /// </summary>
        PreprocessorChain Preprocessors { get; set; }

        /// <summary>
        /// 将bayer图像转为灰度图的RGB系数
        /// </summary>
        Bayer2GrayConfig Bayer2GrayConfig { get; set; }


        /// <summary>
        /// 创建相机参数配置的浅拷贝
        /// </summary>
        /// <returns></returns>
        ICameraConfig Clone();
    }

}
