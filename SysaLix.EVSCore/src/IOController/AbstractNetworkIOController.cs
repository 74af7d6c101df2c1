/*
 * Base class for IO controllers reached over a network, whose settings are held as
 * NetworkIOControlSetting; plain IO settings passed to Config are converted to that type by
 * rewriting their JSON.
 */
using System;
using System.Reflection;
using SysaLix.EVSCore.Peripheral;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.IOController
{
    public abstract class AbstractNetworkIOController : AbstractIOController
    {
        protected AbstractNetworkIOController()
        {
            SettingObject = new NetworkIOControlSetting();
        }
        public new IOControlSetting Setting
        {
            get { return (NetworkIOControlSetting)SettingObject; }
            set { Config(value); }
        }

        /// <summary>
        /// Settings of any other type leave SettingObject unchanged, and the base Config is never
        /// called.
        /// </summary>
        public override void Config(IPeripheralSetting setting)
        {
            if (setting is NetworkIOControlSetting)
            {
                SettingObject = setting.SerializingClone();
            }
            else if (setting is IOControlSetting)
            {
                var sFlag = typeof(IOControlSetting).GetCustomAttribute<JsonSerializeFlagAttribute>();
                var nFlag = typeof(NetworkIOControlSetting).GetCustomAttribute<JsonSerializeFlagAttribute>();
                string json = setting.Serialize();
                // Swapping the class id in the JSON text makes the deserializer build the network
                // type from the plain settings' values.
                json = json.Replace(sFlag.ClassId.ToString(), nFlag.ClassId.ToString());
                SettingObject = json.Deserialize<NetworkIOControlSetting>();
            }

        }
    }
}
