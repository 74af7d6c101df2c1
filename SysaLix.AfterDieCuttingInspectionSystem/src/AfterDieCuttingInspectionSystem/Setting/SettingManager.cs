/*
 * Loads the device setting from a Settings folder beside the executable, and the project setting
 * from the current project's directory, both through JsonStorage under fixed keys. Each load
 * replaces the static property with a new object, or with defaults when nothing is loaded, so
 * neither property is ever null.
 */
using System;
using System.IO;
using SysaLix.EVSCore.Storage;
using SysaLix.EVSLib;

namespace SysaLix.AfterDieCuttingInspectionSystem.Setting
{
    /// <summary>
    /// 设置管理：设备设置在程序目录下的 Settings 中，项目设置在当前项目目录中。
    /// 文件不存在时使用默认设置。
    /// </summary>
    public static class SettingManager
    {
        private const string DeviceSettingKey = "DeviceSetting";
        private const string ProjectSettingKey = "ProjectSetting";

        private static readonly JsonStorage Storage =
            new JsonStorage(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings"));

        /// <summary>
        /// 设备设置
        /// </summary>
        public static DeviceSetting DeviceSetting { get; private set; } = new DeviceSetting();

        /// <summary>
        /// 当前项目的设置
        /// </summary>
        public static ProjectSetting ProjectSetting { get; private set; } = new ProjectSetting();

        /// <summary>
        /// 读取设备设置
        /// </summary>
        public static void LoadDeviceSetting()
        {
            DeviceSetting = Storage.Load<DeviceSetting>(DeviceSettingKey) ?? new DeviceSetting();
        }

        /// <summary>
        /// 读取当前项目的设置，须在ProjectManager.Load之后调用
        /// </summary>
        public static void LoadProjectSetting()
        {
            // With no current project the default ProjectSetting is used, so readers get empty
            // lists instead of the previous project's positions.
            var projectDir = ProjectManager.CurrentProject?.ProjectDir;
            ProjectSetting = (projectDir == null ? null : new JsonStorage(projectDir).Load<ProjectSetting>(ProjectSettingKey))
                             ?? new ProjectSetting();
        }
    }
}
