/*
 * Declares per-channel strobe settings (pulse width, trigger source, delay, ratio and internal
 * period) on top of the general light and peripheral controller contracts.
 */
using SysaLix.EVSCore.Peripheral;

namespace SysaLix.EVSCore.Light
{
    public interface IStroboscopicLightController: ILightController, IPeripheralController
    {
        int GetPlusWidth(int channel);
        bool SetPlusWidth(int channel, int width);

        /// <summary>
        /// SetExternalTrigger takes the flag that IsExternalTrigger reads back for the same
        /// channel.
        /// </summary>
        bool IsExternalTrigger(int channel);
        bool SetExternalTrigger(int channel, bool externalTigger);

        int GetTriggerDelay(int channel);
        bool SetTriggerDelay(int channel, int delay);

        int GetTriggerRatio(int channel);
        bool SetTriggerRatio(int channel, int ratio);

        int GetInternalTriggerPeriod(int channel);
        bool SetInternalTriggerPeriod(int channel, int period);
    }
}
