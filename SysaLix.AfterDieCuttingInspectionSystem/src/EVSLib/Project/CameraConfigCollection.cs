/*
 * Dictionary of one camera's configurations keyed by index, with an implicit conversion from a
 * list that keys item i as i, so a list of three gives keys 0, 1 and 2.
 */
using System.Collections.Generic;
using SysaLix.EVSCore.Camera;

namespace SysaLix.EVSLib.Project
{
    /// <summary>
    /// 一个相机的配置(复拍)集合，键为配置序号(0起)
    /// </summary>
    public class CameraConfigCollection : Dictionary<int, ICameraConfig>
    {
        /// <summary>
        /// 按列表顺序编号：第i个配置的键为i
        /// </summary>
        public static implicit operator CameraConfigCollection(List<ICameraConfig> configs)
        {
            var collection = new CameraConfigCollection();
            for (int i = 0; i < configs.Count; i++)
            {
                collection[i] = configs[i];
            }
            return collection;
        }
    }
}
