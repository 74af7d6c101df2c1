namespace SysaLix.EVSCore.Light
{
    /// <summary>
    /// 光源配置类
    /// </summary>
    public class LightSetting
    {
        /// <summary>
        /// 通道序号
        /// </summary>
        public int Channel { get; set; }

        /// <summary>
        /// 亮度
        /// </summary>
        public int Brightness { get; set; } = 128;

        /// <summary>
        /// 延时
        /// </summary>
        public int Delay { get; set; }

        /// <summary>
        /// 持续时间
        /// </summary>
        public int Duration { get; set; }

        /// <summary>
        /// 常亮
        /// </summary>
        public bool KeepOnLighting { get; set; }
    }
}
