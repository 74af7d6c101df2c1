using SysaLix.EVSCore.Peripheral;

namespace SysaLix.EVSCore.Camera
{
    /// <summary>
    /// 相机控制器工厂
    /// </summary>
    public interface ICameraControllerFactory : IPeripheralControllerFactory<ICameraController, ICamera>
    {
    }
}
