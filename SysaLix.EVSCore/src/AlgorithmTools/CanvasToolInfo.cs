/*
 * Describes one ROI drawn by a canvas tool, holding its region in the parameter view and, at
 * runtime only, in the main display view.
 */
using Newtonsoft.Json;
using System;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 画布工具信息
    /// </summary>
    public class CanvasToolInfo
    {
        /// <summary>
        /// Each new instance gets a 32-character hex GUID without dashes; deserialization replaces
        /// it with the stored Id.
        /// </summary>
        public string Id { get; set; } = Guid.NewGuid().ToString("N");

        /// <summary>
        /// Canvas工具类型
        /// </summary>
        public CanvasToolType CanvasToolType { get; set; }

        /// <summary>
        /// 工具ROI数据在工具参数视图中的相对位置
        /// </summary>
        public IRoiData RoiData { get; set; }

        /// <summary>
        /// 工具ROI数据在主显示视图中的相对位置
        /// </summary>
        [JsonIgnore]
        public IRoiData TransformedRoiData { get; set; }

        /// <summary>
        /// 获取实际图像画面坐标ROI
        /// </summary>
        [JsonIgnore]
        public IRoiData AutoRoiData => TransformedRoiData ?? RoiData;

        public string Name { get; set; }

        public CanvasToolMode RoiMode { get; set; }

        /// <summary>
        /// Not serialized, so it is false again after loading.
        /// </summary>
        [JsonIgnore]
        public bool IsSearchRegion { get; set; }

        public bool IsActived { get; set; } = true;
    }
}
