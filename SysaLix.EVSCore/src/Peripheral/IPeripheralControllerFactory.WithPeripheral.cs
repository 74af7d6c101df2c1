/*
 * Declares an IInitiable factory that lists supported brands and models, hands out controllers by
 * id, and builds typed peripherals from a model and an id.
 */
using SysaLix.PluginCore.Plugin;

namespace SysaLix.EVSCore.Peripheral
{
    public interface IPeripheralControllerFactory<TController, TPeripheral> : IInitiable where TController : IPeripheralController
                                                                                  where TPeripheral : IPeripheral
    {
        string[] SupportedBrands { get; }

        string[] GetSupportedModels(string brand);

        string[] SupportedBrandModels { get; }

        TController GetController(string id);

        TPeripheral GetPeripheral(IPeripheralModel model, string id);   
    }
}
