namespace SysaLix.EVSLib.Output
{
    /// <summary>
    /// 图像保存队列
    /// </summary>
    public static class ImageSaveQueue
    {
        /// <summary>
        /// 支持保存的图像格式(SystemExtension.ToImageFormat可识别的扩展名)
        /// </summary>
        public static string[] SaveImageFormats { get; } = { "bmp", "jpg", "png" };
    }
}
