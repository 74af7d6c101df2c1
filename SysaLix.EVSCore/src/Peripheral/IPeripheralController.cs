/*
 * Declares a peripheral controller's lifecycle: driver check, init and uninit, connect and
 * disconnect, configuration and state flags.
 */
namespace SysaLix.EVSCore.Peripheral
{
    public interface IPeripheralController 
    {
        IPeripheralModel Model { get; }
        IPeripheralSetting Setting { get; set; }

        bool DriverInstalled();

        bool Init();

        bool Uninit();

        bool Connect();

        bool Disconnect();

        bool Initialized { get; }

        void Config(IPeripheralSetting setting);

        bool Connected { get; }
    }
}
