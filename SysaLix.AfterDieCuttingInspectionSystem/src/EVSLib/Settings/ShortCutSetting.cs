namespace SysaLix.EVSLib.Settings
{
    /// <summary>
    /// 快捷键设置
    /// </summary>
    public class ShortCutSetting
    {
        /// <summary>
        /// 操作(见ShortCutManager.ACTION_*)
        /// </summary>
        public string Action { get; set; }

        /// <summary>
        /// 对象(见ShortCutManager.ALGORITHM_TOOL)
        /// </summary>
        public string Target { get; set; }

        /// <summary>
        /// 快捷键，System.Windows.Forms.Keys的值
        /// </summary>
        public int Key { get; set; }
    }
}
