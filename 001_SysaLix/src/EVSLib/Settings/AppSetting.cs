using System;
using System.Drawing;
using System.IO;
using SysaLix.EVSCore.Storage;

namespace SysaLix.EVSLib.Settings
{
    /// <summary>
    /// 程序设置，保存在程序目录下的 Settings\AppSetting.json
    /// </summary>
    public class AppSetting
    {
        private const string StorageKey = "AppSetting";

        private static readonly JsonStorage Storage =
            new JsonStorage(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings"));

        /// <summary>
        /// 文件不存在或读取失败时使用默认设置
        /// </summary>
        public static AppSetting Instance { get; } = Storage.Load<AppSetting>(StorageKey) ?? new AppSetting();

        /// <summary>
        /// 保存设置
        /// </summary>
        public static void Save()
        {
            Storage.Save(StorageKey, Instance);
        }

        /// <summary>
        /// OK的显示颜色
        /// </summary>
        public Color Color4OK { get; set; } = Color.Green;

        /// <summary>
        /// NG的显示颜色
        /// </summary>
        public Color Color4NG { get; set; } = Color.Red;

        /// <summary>
        /// 工作线程数，0表示按CPU核数计算
        /// </summary>
        public int WorkerThreadCount { get; set; }

        /// <summary>
        /// 最后打开的项目名称
        /// </summary>
        public string LastProjectName { get; set; } = ProjectManager.DefaultProjectName;

        /// <summary>
        /// 快捷键设置
        /// </summary>
        public ShortCutSetting[] ShortCutSettings { get; set; } = new ShortCutSetting[0];
    }
}
