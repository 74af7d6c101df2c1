/*
 * A static pass-through that reads ProjectManager.CurrentProject on every access. Each member
 * therefore follows whichever project is current at that moment rather than a cached copy.
 */
using System.Collections.Generic;
using SysaLix.EVSLib;
using SysaLix.EVSLib.Project;

namespace SysaLix.EasyVisionSystem.AppCode
{
    /// <summary>
    /// 界面访问当前项目的入口
    /// </summary>
    public static class UiInteractionMgr
    {
        /// <summary>
        /// 当前项目
        /// </summary>
        public static ProjectConfig CurrentProject => ProjectManager.CurrentProject;

        /// <summary>
        /// 当前项目的图像处理流程
        /// </summary>
        public static IReadOnlyList<ImageProcessFlowConfig> GetImageProcessFlows => CurrentProject.ImageProcessFlows;

        /// <summary>
        /// 当前项目中指定序号的图像处理流程，不存在时返回null
        /// </summary>
        public static ImageProcessFlowConfig GetImageProcessFlow(int index)
        {
            // The index lookup itself is left entirely to ProjectConfig.GetImageProcessFlow.
            return CurrentProject.GetImageProcessFlow(index);
        }
    }
}
