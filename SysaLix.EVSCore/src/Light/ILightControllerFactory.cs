using SysaLix.EVSCore.Peripheral;

namespace SysaLix.EVSCore.Light
{
    /// <summary>
    /// 光源控制器工厂
    /// </summary>
    public interface ILightControllerFactory : IPeripheralControllerFactory<ILightController>
    {
    }
}
