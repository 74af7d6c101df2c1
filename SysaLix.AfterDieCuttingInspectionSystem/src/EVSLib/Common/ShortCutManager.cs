/*
 * Process-wide singleton that holds the shortcut settings passed to Init and answers lookups by
 * action and target strings, both matched exactly and case-sensitively. Until Init runs, every
 * lookup returns 0.
 */
using System.Linq;
using SysaLix.EVSLib.Settings;

namespace SysaLix.EVSLib.Common
{
    /// <summary>
    /// 快捷键管理：按操作和对象查找配置的快捷键
    /// </summary>
    public class ShortCutManager
    {
        public const string ACTION_EDIT = "Edit";
        public const string ACTION_DELETE = "Delete";
        public const string ACTION_COPY = "Copy";
        public const string ACTION_PASTE = "Paste";

        public const string ALGORITHM_TOOL = "AlgorithmTool";

        public static ShortCutManager Instance { get; } = new ShortCutManager();

        private ShortCutSetting[] _settings = new ShortCutSetting[0];

        private ShortCutManager()
        {
        }

        /// <summary>
        /// 初始化快捷键配置
        /// </summary>
        public void Init(ShortCutSetting[] settings)
        {
            // A null array is replaced by an empty one, so GetKey never has to check for null.
            _settings = settings ?? new ShortCutSetting[0];
        }

        /// <summary>
        /// 获取快捷键(System.Windows.Forms.Keys的值)，未配置时返回0(Keys.None)
        /// </summary>
        /// <param name="action">操作，如ACTION_EDIT</param>
        /// <param name="target">对象，如ALGORITHM_TOOL</param>
        public int GetKey(string action, string target)
        {
            // The first matching setting wins, so later duplicates are ignored, and null entries
            // in the array are skipped.
            var setting = _settings.FirstOrDefault(x => x != null && x.Action == action && x.Target == target);
            return setting?.Key ?? 0;
        }
    }
}
