using SysaLix.EVSCore.Peripheral;

namespace SysaLix.EVSCore.Light
{
    /// <summary>
    /// 光源控制器工厂类
    /// </summary>
    public class LightingControllerFactory : PeripheralControllerFactory<ILightController>, ILightControllerFactory
    {
    }
}
