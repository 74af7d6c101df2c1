/*
 * Abstract base that joins the canvas algorithm tool base with the 3D tool interface and adds no
 * members beyond a protected constructor.
 */
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.PluginCore.Json;
using Newtonsoft.Json;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 3D算法工具抽象类
    /// </summary>
    public abstract class Abstract3DAlgorithmTool : AbstractAlgorithmCanvasTool, I3DAlgorithmTool
    {
        protected Abstract3DAlgorithmTool()
		{}
    }
}
