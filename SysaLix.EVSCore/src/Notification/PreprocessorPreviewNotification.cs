/*
 * Notification data carrying a list of preprocessors, delivered only to subscribers of this exact
 * type.
 */
using SysaLix.EVSCore.Preprocessor;
using System.Collections.Generic;

namespace SysaLix.EVSCore.Notification
{
    /// <summary>
    /// 预处理器预览通知
    /// </summary>
    public class PreprocessorPreviewNotification : INotificationData
    {
        public List<IPreprocessor> Preprocessors { get; set; }
    }
}
