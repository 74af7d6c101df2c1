/*
 * Closes the generic peripheral factory over IIOController and adds no members of its own.
 */
using SysaLix.EVSCore.Peripheral;
using SysaLix.PluginCore.Json;
using SysaLix.PluginCore.Plugin;

namespace SysaLix.EVSCore.IOController
{
    public class IOControllerFactory : PeripheralControllerFactory<IIOController>, IIOControllerFactory
    {

    }
}
