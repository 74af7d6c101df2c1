using System;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Light;
using SysaLix.EVSCore.ZoomLens;

namespace SysaLix.EVSCore.Camera
{
    public interface ICameraConfig : ICloneable
    {
        /// <summary>
        /// 作用于QList中的序号
        /// </summary>
        int Index { get; set; }

        /// <summary>
        /// id
        /// </summary>
        string Id { get; set; }

        CameraParams CameraParamInfo { get; set; }

        /// <summary>
        /// 光源
        /// </summary>
        LightSetting[] LightSettings { get; set; }

        /// <summary>
        /// 镜头
        /// </summary>
        ZoomLensSetting ZoomLensSetting { get; set; }

        /// <summary>
        /// 像素长度系数（单位：unit/pixel）
        ///     乘以此系数得到的值，单位为：精度单位（即：精度为0.001mm，则该值乘以1000以后得到的结果的单位是mm)。
        ///     （此值当相机跟随镜头时，镜头库中的这个值应覆盖相机配置的此值）（不再使用，之后迁移到Properties）
        /// </summary>
        float LengthPerPixel { get; set; }

        /// <summary>
        /// 触发信号
        /// </summary>
        Trigger TriggerInfo { get; set; }

        /// <summary>
        /// 预处理
        /// </summary>
        PreprocessorChain Preprocessors { get; set; }

        /// <summary>
        /// 彩色参数。
        /// </summary>
        Bayer2GrayConfig Bayer2GrayConfig { get; set; }

        /// <summary>
        /// Typed clone; implementations are expected to give the copy a new Id.
        /// </summary>
        new ICameraConfig Clone();
    }
}
