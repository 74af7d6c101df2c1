namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 3D算法工具
    /// </summary>
    public interface I3DAlgorithmTool : IAlgorithmTool
    {
    }
}
