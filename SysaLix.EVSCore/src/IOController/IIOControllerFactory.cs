using SysaLix.EVSCore.Peripheral;

namespace SysaLix.EVSCore.IOController
{
    /// <summary>
    /// IO控制器工厂
    /// </summary>
    public interface IIOControllerFactory : IPeripheralControllerFactory<IIOController>
    {
    }
}
