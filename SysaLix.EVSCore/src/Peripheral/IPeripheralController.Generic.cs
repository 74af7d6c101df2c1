/*
 * Extends the controller contract with a lookup that returns a typed peripheral by id.
 */
namespace SysaLix.EVSCore.Peripheral
{
    public interface IPeripheralController<T> : IPeripheralController where T : IPeripheral  
    {
        T GetPeripheral(string id);
    }
}
