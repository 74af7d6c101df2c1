/*
 * Holds one camera setup: sensor parameters, light and zoom-lens settings, trigger, preprocessors
 * and Bayer-to-gray options. The defaults are a single LightSetting and a length per pixel of 1.0.
 */
using System;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Light;
using SysaLix.EVSCore.ZoomLens;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.Camera
{
    [JsonSerializeFlag("9e1b60e7-5a3b-424e-b3b4-685cae01ed5f")]
    public class CameraConfig : ICameraConfig
    {
        public int Index { get; set; }

        public ICameraConfig Clone()
        {
            // The copy from SerializingClone gets a fresh Guid, so a clone never shares its Id
            // with the source.
            var obj = this.SerializingClone();
            obj.Id = Guid.NewGuid().ToString();
            return obj;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Every new instance, including one built by deserialization before its Id is overwritten,
        /// starts with its own Guid string.
        /// </summary>
        public string Id { get; set; } = Guid.NewGuid().ToString();
        public CameraParams CameraParamInfo { get; set; } = new();
        public float        LengthPerPixel  { get; set; } = 1.0f;
        public LightSetting[] LightSettings { get; set; } =
            new[] {new LightSetting()}; //默认空光源;
        public ZoomLensSetting ZoomLensSetting { get; set; } = new ZoomLensSetting();
        public Trigger TriggerInfo { get; set; } = new Trigger();
        public PreprocessorChain Preprocessors { get; set; } = new();
        public Bayer2GrayConfig Bayer2GrayConfig { get; set; } = new Bayer2GrayConfig();
    }
}
