/*
 * Holds one project: its name, description, switch port and list of image process flows, plus a
 * cache of per-type project settings. A new flow comes from CreateProcessFlow and joins the list
 * only through AddProcessFlow. SaveProcessFlows writes this whole object as Project into
 * ProjectDir. LoadSetting and SaveSetting read and write one file per ProjectSettingType in that
 * same directory. Both share the cache under one lock, and ProjectDir must be set before any of
 * these calls.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SysaLix.EVSCore.Camera;
using SysaLix.EVSCore.Project;
using SysaLix.EVSCore.Storage;
using SysaLix.PluginCore.Plugin;

namespace SysaLix.EVSLib.Project
{
    /// <summary>
    /// 项目配置，保存在 Projects\项目名\Project.json；项目的各类设置保存在同一目录下的 设置类型名.json
    /// </summary>
    public class ProjectConfig
    {
        /// <summary>
        /// Setting objects already loaded or saved, keyed by setting type.
        /// </summary>
        private readonly Dictionary<ProjectSettingType, object> _settings = new Dictionary<ProjectSettingType, object>();

        /// <summary>
        /// 项目名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 项目描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 切换到此项目(物料)的IO输入口，-1为无
        /// </summary>
        public int ChangeSettingPort { get; set; } = -1;

        /// <summary>
        /// 是否允许增删图像处理流程(CCD)
        /// </summary>
        public bool AllowModifyImageProcessFlowConfigNumber { get; set; }

        /// <summary>
        /// 图像处理流程
        /// </summary>
        public List<ImageProcessFlowConfig> ImageProcessFlows { get; set; } = new List<ImageProcessFlowConfig>();

        /// <summary>
        /// 项目目录
        /// </summary>
        [JsonIgnore]
        public string ProjectDir { get; set; }

        /// <summary>
        /// 获取指定序号的图像处理流程，不存在时返回null
        /// </summary>
        public ImageProcessFlowConfig GetImageProcessFlow(int index)
        {
            // Flows are matched by their Index property, not by list position; if two flows share
            // an index the first in the list wins.
            return ImageProcessFlows.FirstOrDefault(x => x.Index == index);
        }

        /// <summary>
        /// 新建一个图像处理流程(未加入项目)：序号接在最大序号之后，带一个默认相机配置
        /// </summary>
        public ImageProcessFlowConfig CreateProcessFlow()
        {
            // Gaps are not reused: with flows indexed 0 and 2 the new index is 3; an empty list
            // gives 0.
            var index = ImageProcessFlows.Count == 0 ? 0 : ImageProcessFlows.Max(x => x.Index) + 1;
            // The default name is one-based, so index 3 gives "CCD4".
            var flow = new ImageProcessFlowConfig
            {
                Index = index,
                Name = $"CCD{index + 1}",
            };
            // Every new flow starts with one default camera config at key 0.
            flow.CameraConfigs[0] = new CameraConfig();
            // The camera starts as the first connected camera of the model the last flow uses, and
            // can be changed in the camera setup.
            var modelId = ImageProcessFlows.LastOrDefault()?.CameraModelId;
            // If there is no factory, no controller for the model, or no connected camera, Camera
            // stays null. With no earlier flows, modelId is null.
            flow.Camera = PluginManager.Instance.GetFactory<ICameraControllerFactory>()?.GetController(modelId)?.GetConnectedCameras().FirstOrDefault();
            return flow;
        }

        /// <summary>
        /// 把图像处理流程加入项目
        /// </summary>
        public void AddProcessFlow(ImageProcessFlowConfig flow)
        {
            // No index check is made, so adding a flow twice or one with an existing index leaves
            // duplicates.
            ImageProcessFlows.Add(flow);
        }

        /// <summary>
        /// 从项目中删除指定序号的图像处理流程
        /// </summary>
        public void DeleteProcessFlow(int index)
        {
            // Removes every flow with that index and does nothing if none matches; the remaining
            // indices are not renumbered.
            ImageProcessFlows.RemoveAll(x => x.Index == index);
        }

        /// <summary>
        /// 保存图像处理流程(写入项目文件 Project.json)
        /// </summary>
        public void SaveProcessFlows()
        {
            // Saves the whole project object, not only the flow list.
            new JsonStorage(ProjectDir).Save("Project", this);
        }

        /// <summary>
        /// 读取项目设置，文件不存在时返回默认设置
        /// </summary>
        /// <typeparam name="T">设置类型</typeparam>
        /// <param name="type">设置分类，决定文件名</param>
        /// <param name="reload">false时返回已读取过的设置对象，true时重新读取文件</param>
        public T LoadSetting<T>(ProjectSettingType type, bool reload) where T : class, new()
        {
            // The lock keeps a concurrent load and save from racing on the cache or the file.
            lock (_settings)
            {
                // A cached object of a different type than T is not returned; the file is read
                // again and replaces it in the cache.
                if (!reload && _settings.TryGetValue(type, out var cached) && cached is T cachedSetting)
                {
                    return cachedSetting;
                }

                // The file name is the enum name; a missing file gives a new T with its defaults.
                var setting = new JsonStorage(ProjectDir).Load<T>(type.ToString()) ?? new T();
                // A reload replaces the cached object, while callers still hold the old instance.
                _settings[type] = setting;
                return setting;
            }
        }

        /// <summary>
        /// 保存项目设置到 设置类型名.json，并作为已读取的设置
        /// </summary>
        public void SaveSetting<T>(ProjectSettingType type, T setting) where T : class, new()
        {
            lock (_settings)
            {
                // If the save throws, the cache keeps its previous object.
                new JsonStorage(ProjectDir).Save(type.ToString(), setting);
                // The caller's own instance is cached, so later changes to it are returned by
                // LoadSetting without a reload.
                _settings[type] = setting;
            }
        }
    }
}
