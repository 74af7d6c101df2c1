namespace SysaLix.EVSLib.Project
{
    /// <summary>
    /// 基准图像：注册在某个相机的某个配置(复拍)上
    /// </summary>
    public class ReferenceImage
    {
        /// <summary>
        /// 基准图像编号
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 相机(图像处理流程)序号
        /// </summary>
        public int CameraIndex { get; set; }

        /// <summary>
        /// 相机配置(复拍)序号
        /// </summary>
        public int CameraConfigIndex { get; set; }
    }
}
