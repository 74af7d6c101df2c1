/*
 * Runs AnalyseArea's white-background area search on the tool's image, with the grey difference
 * and minimum area taken from the inputs. The image is first converted to 8-bit grey when it is
 * not already 8-bit. The tool publishes two values for judging. One is the number of areas found,
 * which must be exactly one. The other is a fill ratio, judged against the minimum fill ratio
 * input. A failed search returns the library's LastError as the message.
 */
using System;
using System.Linq;
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.Common.Property;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 面积分析：在亮背景(背光)的工件图像中用AnalyseArea查找暗区域(工件)，
    /// 工件应为一个完整的暗区域，其面积占最小外接矩形的比例不低于设定值(有缺口、破洞时比例变小)
    /// </summary>
    [AlgorithmTool("Analysis", "AreaAnalysis", "面积分析")]
    [JsonSerializeFlag("5b0c2f7e-3d41-4a8e-9f6b-2c7d8e1a4b90")]
    public class AreaAnalysisAlgorithmTool : AbstractAlgorithmTool
    {
        /// <summary>
        /// These codes are the keys into InputProperties and OutputProperties, so each must match
        /// the Code given in the property arrays below.
        /// </summary>
        public const string BrightErr = "BrightErr";
        public const string MinArea = "MinArea";
        public const string MinFillRatio = "MinFillRatio";
        public const string AreaCount = "AreaCount";
        public const string FillRatio = "FillRatio";

        public override InputProperty[] GetInputProperties()
        {
            return new[]
            {
                new InputProperty { Code = BrightErr, Name = "灰度差", ValueType = PropertyValueType.Int, DefaultValue = 40, MinValue = 1, MaxValue = 255 },
                new InputProperty { Code = MinArea, Name = "最小面积(像素)", ValueType = PropertyValueType.Int, DefaultValue = 100, MinValue = 1 },
                new InputProperty { Code = MinFillRatio, Name = "最小填充率", ValueType = PropertyValueType.Double, DefaultValue = 0.98, MinValue = 0.0, MaxValue = 1.0 },
            };
        }

        public override OutputProperty[] GetOutputProperties()
        {
            return new[]
            {
                new OutputProperty { Code = AreaCount, Name = "区域个数", ValueType = PropertyValueType.Int, IsJudgeCondition = true },
                new OutputProperty { Code = FillRatio, Name = "填充率", ValueType = PropertyValueType.Double, IsJudgeCondition = true },
            };
        }

        protected override OperationResult DoRun(bool editMode = false)
        {
            if (Image == null)
            {
                return new OperationResult { Success = false, Message = "没有图像" };
            }

            // gray is null when the image is already 8-bit, so the using block disposes only a
            // converted copy and never the tool's Image.
            using (var gray = Image.Is8Bitmap() ? null : Image.CloneAsGray8Bitmap())
            {
                var found = AnalyseArea.Environment.Instance.analyseAreaWithWhiteBack(gray ?? Image,
                    InputProperties[BrightErr].Value.ParseInt(), InputProperties[MinArea].Value.ParseInt(),
                    out var maxArea, out _, 0, 0, 0, 0, 0, out var areas, null);
                if (!found)
                {
                    return new OperationResult { Success = false, Message = AnalyseArea.Environment.LastError };
                }

                // One whole workpiece is expected; its pixel count over its bounding rectangle drops
                // below the limit when a notch or hole lets the back light through.
                var largest = areas.OrderByDescending(x => x.width * x.height).FirstOrDefault();
                var rectArea = largest.width * largest.height;
                // Equal lower and high limits of 1 mean the judge passes only when exactly one
                // area is found; any extra dark region fails it.
                OutputProperties[AreaCount].LowerLimit = 1;
                OutputProperties[AreaCount].HighLimit = 1;
                OutputProperties[AreaCount].Value = areas.Length;
                // Only the lower limit is set, so the fill ratio passes at or above the configured
                // minimum.
                OutputProperties[FillRatio].LowerLimit = InputProperties[MinFillRatio].Value.ParseDouble();
                // Capped at 1.0. A box of zero size gives 0 instead of dividing by zero.
                OutputProperties[FillRatio].Value = rectArea > 0 ? Math.Min(1.0, maxArea / rectArea) : 0.0;
                return new OperationResult { Success = true };
            }
        }
    }
}
