using System.Collections.Generic;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 画布绘制工具需求
    /// </summary>
    public interface ICanvasToolRequired
    {
        /// <summary>
        /// 是否可以改变感兴趣区域
        /// </summary>
        bool CanChangeRoi { get; }

        /// <summary>
        /// 画布绘制工具信息集合
        /// </summary>
        List<CanvasToolInfo> CanvasTools { get; }

        /// <summary>
        /// 感兴趣区域数据更新事件
        /// </summary>
        event System.EventHandler RoiDataUpdated;

        /// <summary>
        /// 输出的感兴趣区域数据
        /// </summary>
        [Newtonsoft.Json.JsonIgnoreAttribute]
        System.Collections.Generic.IReadOnlyList<IOutputRoiData> OutputRoiData { get; }
    }
}
