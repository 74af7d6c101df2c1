#region 文件说明
/*
 * 命名空间:SysaLix.EVSCore.ZoomLens
 * 文 件 名:ZoomLensSetting
 * 创建时间:2021/1/13 10:53:58
 *
*/
#endregion
using SysaLix.EVSCore.Peripheral;
using SysaLix.PluginCore.Json;
using System.IO.Ports;

namespace SysaLix.EVSCore.ZoomLens
{
    /// <summary>
    /// Adds a lens position and a timeout to the inherited communication settings;
    /// AbstractZoomLens.Config stores the result of SerializingClone on it, not the passed
    /// instance.
    /// </summary>
    [JsonSerializeFlag("a44503b7-9127-4cf3-a7c7-54806810b134")]
    public class ZoomLensSetting:PeripheralComSetting
    {
        public int Position
        {
            get;
            set;
        }

        /// <summary>
        /// 超时时间1000ms
        /// </summary>
        public int TimeoutInMs { get; set; } = 1000;
    }
}
