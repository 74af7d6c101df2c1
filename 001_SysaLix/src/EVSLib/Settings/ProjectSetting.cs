namespace SysaLix.EVSLib.Settings
{
    /// <summary>
    /// 项目的通用设置(图像保存等)，保存在项目目录下的 Default.json
    /// </summary>
    public class ProjectSetting
    {
        /// <summary>
        /// 是否保存NG图片
        /// </summary>
        public bool SaveNGImage { get; set; } = true;

        /// <summary>
        /// NG图片格式(文件扩展名)
        /// </summary>
        public string SaveNGImageFormat { get; set; } = "png";

        /// <summary>
        /// NG图片缩小级别n：保存后的图像宽高各为原图的1/2^n
        /// </summary>
        public int SaveNGImageResolution { get; set; }
    }
}
