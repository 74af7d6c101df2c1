#region 文件说明

/*
 * 命名空间:SysaLix.EVSCore.ZoomLens
 * 文 件 名:ZoomLensControllerFactory
 * 创建时间:2021/1/13 10:33:02
 *
 * 功能:变焦镜头工厂
*/

#endregion

#region 引用

using SysaLix.EVSCore.Peripheral;

#endregion

namespace SysaLix.EVSCore.ZoomLens
{
    /// <summary>
    /// 变焦镜头控制器工厂
    /// </summary>
    public class ZoomLensControllerFactory : PeripheralControllerFactory<IZoomLensController, IZoomLens>, IZoomLensControllerFactory
    {
    }
}
