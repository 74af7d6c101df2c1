/*
 * Manages projects stored as folders under Projects next to the program, each holding Project.json
 * plus other json configuration files. Read loads a folder's Project.json through JsonStorage and
 * forces Name and ProjectDir to that folder. Load falls back to the Default project, or to a blank
 * one, and binds each flow's camera from the plugin camera controllers before making the project
 * current and, if asked, recording it in AppSetting. Create copies the current project's json
 * files into a new folder and saves the copy under the new name.
 */
using System;
using System.IO;
using System.Linq;
using SysaLix.EVSCore.Camera;
using SysaLix.EVSCore.Storage;
using SysaLix.EVSLib.Project;
using SysaLix.EVSLib.Settings;
using SysaLix.Log;
using SysaLix.PluginCore.Plugin;

namespace SysaLix.EVSLib
{
    /// <summary>
    /// 项目管理：项目保存在程序目录下的 Projects\项目名\ 中
    /// </summary>
    public static class ProjectManager
    {
        /// <summary>
        /// 默认项目名称。要加载的项目不存在时加载默认项目。
        /// </summary>
        public const string DefaultProjectName = "Default";

        /// <summary>
        /// Storage key of the project file. Exists looks for this key plus .json, which has to
        /// match the file JsonStorage writes for the key.
        /// </summary>
        private const string ProjectFileKey = "Project";

        /// <summary>
        /// 项目根目录
        /// </summary>
        public static string ProjectsDir { get; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Projects");

        /// <summary>
        /// 当前项目
        /// </summary>
        public static ProjectConfig CurrentProject { get; private set; }

        /// <summary>
        /// 初始化：确保项目根目录存在
        /// </summary>
        public static void Init()
        {
            if (!Directory.Exists(ProjectsDir))
            {
                Directory.CreateDirectory(ProjectsDir);
            }
        }

        /// <summary>
        /// 加载项目并设为当前项目，并从相机控制器取得各流程的相机。项目不存在时加载默认项目。
        /// </summary>
        /// <param name="name">项目名称</param>
        /// <param name="setAsLastProject">是否记为最后打开的项目(保存到AppSetting)</param>
        /// <returns>指定的项目是否加载成功(false表示加载的是默认项目)</returns>
        public static bool Load(string name, bool setAsLastProject)
        {
            var project = Read(name);
            var loaded = project != null;
            if (!loaded)
            {
                LoggerHelper.Warn($"项目({name})不存在，加载默认项目");
                // When both the named project and Default are missing, a blank, unsaved project is
                // used, so CurrentProject is never null after Load.
                project = Read(DefaultProjectName) ?? new ProjectConfig
                {
                    Name = DefaultProjectName,
                    ProjectDir = Path.Combine(ProjectsDir, DefaultProjectName),
                };
            }

            // Binding finishes before the swap, so CurrentProject only ever refers to a project
            // whose flow cameras have already been looked up.
            BindCameras(project);
            CurrentProject = project;
            LoggerHelper.Info($"加载项目:{project.Name}");

            // AppSetting is written only when the name really changes. After a fallback the
            // recorded name is Default, not the requested one.
            if (setAsLastProject && AppSetting.Instance.LastProjectName != project.Name)
            {
                AppSetting.Instance.LastProjectName = project.Name;
                AppSetting.Save();
            }

            // Returns false on fallback even though a project was loaded and made current.
            return loaded;
        }

        /// <summary>
        /// 项目是否存在
        /// </summary>
        public static bool Exists(string name)
        {
            // Only a folder containing Project.json counts as a project; an empty or whitespace
            // name returns false without touching the disk.
            return !string.IsNullOrWhiteSpace(name) && File.Exists(Path.Combine(ProjectsDir, name, ProjectFileKey + ".json"));
        }

        /// <summary>
        /// 以当前项目为模板新建项目：复制当前项目目录中的配置文件(图像处理流程、IO等)，名称为新名称。
        /// 新项目不会被设为当前项目。
        /// </summary>
        /// <param name="name">新项目名称(即目录名)</param>
        /// <returns>新项目</returns>
        public static ProjectConfig Create(string name)
        {
            // Exists checks only Project.json, so an existing folder without that file is reused
            // and its json files are overwritten by the template copy.
            if (Exists(name))
            {
                throw new InvalidOperationException($"项目({name})已存在");
            }

            var dir = Path.Combine(ProjectsDir, name);
            Directory.CreateDirectory(dir);
            // With no current project, or a missing template folder, nothing is copied; Read then
            // returns null and a fresh ProjectConfig is used.
            var templateDir = CurrentProject?.ProjectDir;
            if (templateDir != null && Directory.Exists(templateDir))
            {
                foreach (var file in Directory.GetFiles(templateDir, "*.json"))
                {
                    File.Copy(file, Path.Combine(dir, Path.GetFileName(file)), true);
                }
            }

            // Read picks up the Project.json copied from the template, so the new project inherits
            // the current project's settings under its own name and folder.
            var project = Read(name) ?? new ProjectConfig();
            project.Name = name;
            project.ProjectDir = dir;
            Save(project);
            LoggerHelper.Info($"新建项目:{name}");
            return project;
        }

        /// <summary>
        /// 保存项目配置(Project.json)
        /// </summary>
        public static void Save(ProjectConfig project)
        {
            // A JsonStorage is created per call on the project's folder, so ProjectDir must
            // already be set, as Read and Create both do.
            new JsonStorage(project.ProjectDir).Save(ProjectFileKey, project);
        }

        private static ProjectConfig Read(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }

            var dir = Path.Combine(ProjectsDir, name);
            // A null from Load is treated as the project not existing.
            var project = new JsonStorage(dir).Load<ProjectConfig>(ProjectFileKey);
            if (project == null)
            {
                return null;
            }

            // The folder name is the project name.
            project.Name = name;
            // Values stored in the file are overwritten, so a copied or renamed folder always
            // points to its own location.
            project.ProjectDir = dir;
            return project;
        }

        /// <summary>
        /// Each flow gets the camera object of its controller, so the flows and the controllers share
        /// one camera per id.
        /// </summary>
        private static void BindCameras(ProjectConfig project)
        {
            var factory = PluginManager.Instance.GetFactory<ICameraControllerFactory>();
            // Flows are grouped by CameraModelId so that each controller is looked up and
            // refreshed once, however many flows use it.
            foreach (var group in project.ImageProcessFlows.GroupBy(x => x.CameraModelId))
            {
                // With no factory every group is logged and skipped, and the Camera of those flows
                // is left as it was.
                var controller = factory?.GetController(group.Key);
                if (controller == null)
                {
                    LoggerHelper.Warn($"相机控制器({group.Key})不存在");
                    continue;
                }

                // 刷新相机列表(本地文件相机按子文件夹编号)
                controller.GetConnectedCameras();
                foreach (var flow in group)
                {
                    // Flows without a CameraId keep whatever Camera they already had.
                    if (!string.IsNullOrWhiteSpace(flow.CameraId))
                    {
                        flow.Camera = controller.GetPeripheral(flow.CameraId);
                    }
                }
            }
        }
    }
}
