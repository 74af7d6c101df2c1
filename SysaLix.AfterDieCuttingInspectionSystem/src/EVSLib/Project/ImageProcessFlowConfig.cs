/*
 * Holds the settings of one image process flow: which camera it uses, that camera's configs,
 * reference images, algorithm tools in detection order, the monitored IO port, detection thread
 * count and neglected signal count. The live camera object is not serialized. Assigning it copies
 * the camera's model id and camera id into two plain string properties, and only those strings are
 * written with the project. A loader can later use them to find the camera again.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SysaLix.EVSCore;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Camera;

namespace SysaLix.EVSLib.Project
{
    /// <summary>
    /// 图像处理流程(工位/CCD)配置：一个相机及其配置(复拍)
    /// </summary>
    public class ImageProcessFlowConfig
    {
        /// <summary>
        /// Backs the Camera property; it is the only place the live camera object is held.
        /// </summary>
        private ICamera _camera;

        /// <summary>
        /// 流程序号(0起)
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 流程名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 是否允许增删相机配置(复拍)
        /// </summary>
        public bool AllowModifyCameraConfigNumber { get; set; }

        /// <summary>
        /// 相机控制器型号ID(Brand - Model)
        /// </summary>
        public string CameraModelId { get; set; }

        /// <summary>
        /// 相机ID
        /// </summary>
        public string CameraId { get; set; }

        /// <summary>
        /// 相机。只保存CameraModelId和CameraId，加载项目时由ProjectManager从相机控制器取得相机对象。
        /// </summary>
        [JsonIgnore]
        public ICamera Camera
        {
            // Returns the object last assigned, or null if none was assigned since the config was
            // created or deserialized, even when CameraModelId and CameraId are filled.
            get => _camera;
            set
            {
                _camera = value;
                // Assigning null clears only the object and leaves CameraModelId and CameraId as
                // they were, so a saved flow still names the last camera set.
                if (value != null)
                {
                    // A camera without a Model sets CameraModelId to null.
                    CameraModelId = value.Model?.Id;
                    CameraId = value.Id;
                }
            }
        }

        /// <summary>
        /// 相机配置(复拍)
        /// </summary>
        public CameraConfigCollection CameraConfigs { get; set; } = new CameraConfigCollection();

        /// <summary>
        /// 基准图像，键为基准图像编号
        /// </summary>
        public Dictionary<string, ReferenceImage> ReferenceImages { get; set; } = new Dictionary<string, ReferenceImage>();

        /// <summary>
        /// 算法工具，按检测顺序排列
        /// </summary>
        public List<IAlgorithmTool> AlgorithmTools { get; set; } = new List<IAlgorithmTool>();

        /// <summary>
        /// 来料监控IO口
        /// </summary>
        public int MonitorPort { get; set; }

        /// <summary>
        /// 检测线程数
        /// </summary>
        public int DetectThreadCount { get; set; } = 1;

        /// <summary>
        /// 忽略的信号个数
        /// </summary>
        public int SingalNeglectCount { get; set; }
    }
}
