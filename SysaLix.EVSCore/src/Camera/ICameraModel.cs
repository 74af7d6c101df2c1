using SysaLix.EVSCore.Peripheral;
using System.Collections.Generic;

namespace SysaLix.EVSCore.Camera
{
    /// <summary>
    /// 相机型号接口
    /// 目前仅包含基本的判断相等性的代码, 后期可能会有更多的功能
    /// </summary>
    public interface ICameraModel : IEqualityComparer<ICameraModel>, IPeripheralModel
    {
        /// <summary>
        /// 是否是3D相机
        /// </summary>
        bool Is3DCamera { get; }
    }
}
