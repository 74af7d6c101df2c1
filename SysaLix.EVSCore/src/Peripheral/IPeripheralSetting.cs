/*
 * Declares a setting that carries the peripheral model it applies to.
 */
using SysaLix.EVSCore.Project;

namespace SysaLix.EVSCore.Peripheral
{
    public interface IPeripheralSetting : ISetting
    {
        IPeripheralModel Model { get; set; }
    }
}
