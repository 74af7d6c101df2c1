/*
 * Base for light controllers that switch their lights through an IO controller. It forces
 * ControlByIO on at construction and again on every Config, and on Config it looks up the IO
 * controller named by the setting's IOModel through the plugin manager's factory.
 */
using SysaLix.EVSCore.IOController;
using SysaLix.EVSCore.Peripheral;
using SysaLix.PluginCore.Json;
using SysaLix.PluginCore.Plugin;

namespace SysaLix.EVSCore.Light
{
    public abstract class BaseIOLightController : AbstractLightController
    {
        /// <summary>
        /// IO控制器
        /// </summary>
        public IIOController IOController { get; set; }

        protected BaseIOLightController()
        {
            SettingObject = new LightControllerSetting();
            Setting.ControlByIO = true;
        }

        public LightControllerSetting Setting
        {
            get => (LightControllerSetting) SettingObject;
            set => Config(value);
        }

        public override int GetBrightness(int channel)
        {
            return 0;
        }

        public override void Config(IPeripheralSetting setting)
        {
            SettingObject = setting.SerializingClone();
            Setting.ControlByIO = true;
            // ControlByIO was just set, so this lookup runs on each Config, and IOController is
            // replaced by whatever the factory returns for IOModel.Id.
            if (Setting.ControlByIO)
            {
                IOController = PluginManager.Instance.GetFactory<IIOControllerFactory>()
                    .GetController(Setting.IOModel.Id);
            }
        }
    }
}
