/*
 * Base for algorithm tools that carry regions drawn on a canvas. It gets the search area from the
 * first active canvas tool marked as a search region that holds a rectangle ROI.
 */
using SysaLix.EVSCore.GraspRoi;
using System.Collections.Generic;
using System.Linq;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 带画布绘制工具（ROI、掩膜、搜索区域）的算法工具抽象类
    /// </summary>
    public abstract class AbstractAlgorithmCanvasTool : AbstractAlgorithmTool
    {
        /// <summary>
        /// 画布绘制工具信息集合
        /// </summary>
        public List<CanvasToolInfo> CanvasTools { get; set; } = new List<CanvasToolInfo>();

        /// <summary>
        /// 获取搜索区域：启用的搜索矩形（位置补正后的实际坐标），没有时返回null
        /// </summary>
        /// <returns></returns>
        public virtual DetectionRegion GetSearchRoiRegion()
        {
            // With several matches, list order decides; a search tool whose ROI is not a rectangle
            // is passed over.
            var searchTool = CanvasTools.FirstOrDefault(x => x.IsActived
                && (x.RoiMode == CanvasToolMode.Search || x.IsSearchRegion)
                && x.AutoRoiData is SetRectRoi);
            if (searchTool == null)
            {
                return null;
            }

            var searchRoi = (SetRectRoi)searchTool.AutoRoiData;
            // Region and Search refer to the same rectangle, so detection covers exactly the
            // search area.
            return new DetectionRegion { Region = searchRoi, Search = searchRoi };
        }
    }
}
