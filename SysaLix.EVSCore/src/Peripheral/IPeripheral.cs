/*
 * Declares a device identified by a settable Id and model.
 */
namespace SysaLix.EVSCore.Peripheral
{
    public interface IPeripheral
    {
        IPeripheralModel Model { get; set; }

        string Id { get; set; }
    }
}
