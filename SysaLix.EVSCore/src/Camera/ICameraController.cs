using SysaLix.EVSCore.Peripheral;

namespace SysaLix.EVSCore.Camera
{
    /// <summary>
    /// 相机控制器接口
    /// </summary>
    public interface ICameraController : IPeripheralController<ICamera>, IPeripheralController
    {
        /// <summary>
        /// 相机型号
        /// </summary>
        new ICameraModel Model { get; }

        /// <summary>
        /// 获取相机id列表
        /// </summary>
        /// <returns></returns>
        string[] GetCameraIdList();

        /// <summary>
        /// 获取已经连接的相机
        /// </summary>
        /// <returns></returns>
        ICamera[] GetConnectedCameras();

        /// <summary>
        /// 释放已经连接的相机
        /// </summary>
        void DisposeConnectedCameras();
    }
}
