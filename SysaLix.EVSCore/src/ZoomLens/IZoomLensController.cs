/*
 * Declares a zoom-lens controller that lists the connected lenses and disposes them.
 */
using SysaLix.EVSCore.Peripheral;

namespace SysaLix.EVSCore.ZoomLens
{
    public interface IZoomLensController : IPeripheralController<IZoomLens>
    {
        IZoomLens[] GetConnectedZoomLens();

        void DisposeConnectedZoomLens();
    }
}
