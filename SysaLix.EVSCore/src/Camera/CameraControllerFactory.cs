/*
 * Camera controller factory; all of its behaviour comes from the generic peripheral factory base.
 */
using SysaLix.EVSCore.Peripheral;

namespace SysaLix.EVSCore.Camera
{
    public class CameraControllerFactory :
        PeripheralControllerFactory<ICameraController, ICamera>, ICameraControllerFactory
    {
    }
}
