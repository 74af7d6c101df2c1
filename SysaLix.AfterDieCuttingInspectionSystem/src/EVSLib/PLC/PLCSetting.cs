namespace SysaLix.EVSLib.PLC
{
    /// <summary>
    /// PLC设置
    /// </summary>
    public class PLCSetting
    {
        /// <summary>
        /// PLC品牌
        /// </summary>
        public string Brand { get; set; } = string.Empty;

        /// <summary>
        /// 通讯超时(毫秒)
        /// </summary>
        public int TimeOutInMs { get; set; } = 1000;
    }
}
