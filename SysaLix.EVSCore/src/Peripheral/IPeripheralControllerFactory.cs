/*
 * Declares an IInitiable factory that lists supported brands and models and returns controllers by
 * id.
 */
using SysaLix.PluginCore.Plugin;

namespace SysaLix.EVSCore.Peripheral
{
    public interface IPeripheralControllerFactory<T> : IInitiable where T : IPeripheralController
    {
        string[] SupportedBrands { get; }

        string[] GetSupportedModels(string brand);

        string[] SupportedBrandModels { get; }

        T GetController(string id);
    }
}
