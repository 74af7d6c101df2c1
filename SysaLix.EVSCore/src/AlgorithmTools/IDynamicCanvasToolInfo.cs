namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 对画布绘制工具信息集合的操作
    /// </summary>
    public interface IDynamicCanvasToolInfo
    {
        /// <summary>
        /// 添加画布工具信息
        /// </summary>
        /// <param name="toolInfo"></param>
        void AddCanvasToolInfo(CanvasToolInfo toolInfo);

        /// <summary>
        /// 移除画布工具信息
        /// </summary>
        /// <param name="toolInfo"></param>
        /// <returns></returns>
        bool RemoveCanvasToolInfo(CanvasToolInfo toolInfo);
    }
}
