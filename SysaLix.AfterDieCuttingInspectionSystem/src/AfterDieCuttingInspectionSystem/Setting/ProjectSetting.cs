using System.Collections.Generic;
using static AnalyseArea.Environment;

namespace SysaLix.AfterDieCuttingInspectionSystem.Setting
{
    /// <summary>
    /// 本程序的项目设置，保存在当前项目目录下的 ProjectSetting.json
    /// </summary>
    public class ProjectSetting
    {
        /// <summary>
        /// 工件位置(大图坐标)，序号与检测结果WorkpieceNgResult的键一致
        /// </summary>
        public List<AreaInfo> WorkpiecePositions { get; set; } = new List<AreaInfo>();

        /// <summary>
        /// 各图像处理流程(相机)的标定字符串(StitchArithm)，序号与流程序号一致，拼图时用于把各相机图像放入大图
        /// </summary>
        public List<string> CalibrationStrings { get; set; } = new List<string>();
    }
}
