using SysaLix.EVSCore.Peripheral;

namespace SysaLix.EVSCore.ZoomLens
{
    /// <summary>
    /// 变焦镜头控制器工厂
    /// </summary>
    public interface IZoomLensControllerFactory : IPeripheralControllerFactory<IZoomLensController, IZoomLens>
    {
    }
}
