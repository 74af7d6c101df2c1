/*
 * Carries the images loaded from local files to the load event's subscribers. The constructor
 * stores the caller's array reference as given; it does not copy it.
 */
using System;
using SysaLix.EVSCore.Camera;

namespace SysaLix.EasyCanvas
{
    /// <summary>
    /// 加载本地图片的事件参数
    /// </summary>
    public class LoadLocalImageEventArgs : EventArgs
    {
        public LoadLocalImageEventArgs(IImage[] images)
        {
            Images = images;
        }

        /// <summary>
        /// 加载成功的图像，按选择的文件顺序排列
        /// </summary>
        public IImage[] Images { get; }
    }
}
