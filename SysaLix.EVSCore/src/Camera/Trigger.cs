using Newtonsoft.Json;

namespace SysaLix.EVSCore.Camera
{
    public class Trigger
    {
        private static string SOFTWARE          = "Software";
        private static string softwareLowerCase = "software";

        /// <summary>
        /// 是否是硬触发
        /// </summary>
        [JsonIgnore]
        public bool IsHardTrigger => TriggerSource.ToLower() != softwareLowerCase && IsTriggerMode;

        [JsonIgnore]
        public bool IsSoftwareTrigger => TriggerSource.ToLower() == softwareLowerCase && IsTriggerMode;

        /// <summary>
        /// 延时触发
        /// </summary>
        public int TriggerDelayInUs { get; set; } = 0;

        /// <summary>
        /// 开启触发模式
        /// </summary>
        public bool IsTriggerMode { get; set; } = true;

        /// <summary>
        /// 触发源
        /// </summary>
        public string TriggerSource { get; set; } = SOFTWARE;

        /// <summary>
        /// 硬触发是否是高电平
        /// </summary>
        public bool IsHighVolt4HardTrigger { get; set; } = true;

        /// <summary>
        /// 硬触发通道
        /// </summary>
        public int InputChannel { get; set; } = -1;

        /// <summary>
        /// 触发无信号几次之后不采图
        /// </summary>
        public int IgnoreSingalCount { get; set; } = 0;

        /// <summary>
        /// 取完图后设置输出
        /// </summary>
        public int OutputChannelAfterFetchingImage { get; set; } = -1;

        /// <summary>
        /// 取图前输出
        /// </summary>
        public int OutputChannelBeforeFetchingImage { get; set; } = -1;

        /// <summary>
        /// 两种模式下取图的超时时间；
        /// 连续取图的超时时间可设为(1/fps)*1000 +(1/fps)*1000 * Error, Error表示允许的误差率
        /// </summary>
        public int FetchTimeoutInMs { get; set; } = 1000;

        /// <summary>
        /// 相机就绪后输出
        /// </summary>
        public int OutputChannelAfterCameraReady { get; set; } = -1;
    }
}
